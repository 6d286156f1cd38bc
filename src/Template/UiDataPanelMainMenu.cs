/*
 * Holds references to the main menu's UI storage nodes: the start button, scores and currency, the
 * navigation bar, store shortcuts, streak and reward entries, and the settings menu. Many entries
 * come in parallel sets, with one field per button for its text, its backing image and its bounce.
 * A new navigation button therefore usually needs a field in each set and a matching ButtonId bit.
 */
using UnityEngine;
using DallaVo.Ui;

namespace Template
{
	public class UiDataPanelMainMenu : UiDataStorageNodePanel
	{
		public UiDataStorageNodeCanvas rootCanvas;
		public UiDataStorageNodeButton startButton;
		public UiDataStorageNodeImage logo;
		public UiDataStorageNodeNumberText highScore;
		public UiDataStorageNodeNumberText previousScore;
		public UiDataStorageNodeNumberText currency;
		/// <summary>
		/// Driven by UiDataStorageNodeSelectorNavigationBarBitmask.ButtonId flags, so several
		/// navigation buttons can be enabled at once by OR-ing their bits.
		/// </summary>
		public UiDataStorageNodeSelectorNavigationBarBitmask navigationButtonMask;
		public UiDataStorageNodeButton shareButton;
		public UiDataStorageNodeButton uploadButton;
		public UiDataStorageNodeButton leaderboardButton;
		public UiDataStorageNodeButton rateButton;
		public UiDataStorageNodeButton noAdsButton;
		public UiDataStorageNodeButton streakButton;
		/// <summary>
		/// Streak has one toggle for the entry itself and another for its notification, whose count
		/// appears in streakNoticationCount.
		/// </summary>
		public UiDataStorageNodeSelectorToggle streakSelector;
		public UiDataStorageNodeSelectorToggle streakNotificationSelector;
		public UiDataStorageNodeNumberText streakNoticationCount;
		/// <summary>
		/// Chooses among TemplateGameManager.MenuState values. bannerSelector below does the same
		/// with RuntimeConfiguration.BannerSetting.
		/// </summary>
		public UiDataStorageNodeSelectorMenu stateSelector;
		public UiDataStorageNodeSelectorBannerSetting bannerSelector;
		public UiDataStorageNodeSelectorToggle extraLifeSelector;
		public UiDataStorageNodeButton extraLifeButton;
		public UiDataStorageNodeSelectorToggle startButtonSelector;
		public UiDataStorageNodeSelectorToggle scoreSelector;
		public UiDataStorageNodeSelectorToggle currencySelector;
		public UiDataStorageNodeButton storeBasicButton;
		public UiDataStorageNodeButton storePremiumButton;
		public UiDataStorageNodeButton storeSpecialButton;
		public UiDataStorageNodeButton storeEnvironmentButton;
		public UiDataStorageNodeButton storeCombinedButton;
		/// <summary>
		/// Badge toggles and badge counts follow the same five-store order as the buttons above:
		/// basic, premium, special, environment, combined.
		/// </summary>
		public UiDataStorageNodeSelectorToggle storeBasicButtonBadgeSelector;
		public UiDataStorageNodeSelectorToggle storePremiumButtonBadgeSelector;
		public UiDataStorageNodeSelectorToggle storeSpecialButtonBadgeSelector;
		public UiDataStorageNodeSelectorToggle storeEnvironmentButtonBadgeSelector;
		public UiDataStorageNodeSelectorToggle storeCombinedButtonBadgeSelector;
		public UiDataStorageNodeNumberText storeBasicBadgeText;
		public UiDataStorageNodeNumberText storePremiumBadgeText;
		public UiDataStorageNodeNumberText storeSpecialBadgeText;
		public UiDataStorageNodeNumberText storeEnvironmentBadgeText;
		public UiDataStorageNodeNumberText storeCombinedBadgeText;
		public UiDataStorageNodeButton rewardButton;
		public UiDataStorageNodeNumberText rewardAmountText;
		/// <summary>
		/// Label texts, their backing images and the bounce nodes below are kept per button in the
		/// same order. The bounce set also includes reward and no-ads.
		/// </summary>
		public UiDataStorageNodeText likeText;
		public UiDataStorageNodeText uploadText;
		public UiDataStorageNodeText leaderboardText;
		public UiDataStorageNodeText rateText;
		public UiDataStorageNodeText storeBasicText;
		public UiDataStorageNodeText storePremiumText;
		public UiDataStorageNodeText storeSpecialText;
		public UiDataStorageNodeText storeEnvironmentText;
		public UiDataStorageNodeText storeCombinedText;
		public UiDataStorageNodeImage likeTextBackingImage;
		public UiDataStorageNodeImage uploadTextBackingImage;
		public UiDataStorageNodeImage leaderboardTextBackingImage;
		public UiDataStorageNodeImage rateTextBackingImage;
		public UiDataStorageNodeImage storeBasicTextBackingImage;
		public UiDataStorageNodeImage storePremiumTextBackingImage;
		public UiDataStorageNodeImage storeSpecialTextBackingImage;
		public UiDataStorageNodeImage storeEnvironmentTextBackingImage;
		public UiDataStorageNodeImage storeCombinedTextBackingImage;
		public UiDataStorageNodeBounce likeBounce;
		public UiDataStorageNodeBounce uploadBounce;
		public UiDataStorageNodeBounce leaderboardBounce;
		public UiDataStorageNodeBounce rateBounce;
		public UiDataStorageNodeBounce storeBasicBounce;
		public UiDataStorageNodeBounce storePremiumBounce;
		public UiDataStorageNodeBounce storeSpecialBounce;
		public UiDataStorageNodeBounce storeEnvironmentBounce;
		public UiDataStorageNodeBounce storeCombinedBounce;
		public UiDataStorageNodeBounce rewardBounce;
		public UiDataStorageNodeBounce noAdsBounce;
		public UiDataStorageNodeButton settingsButton;
		/// <summary>
		/// Closing settings uses an anti-button node rather than the regular button node that every
		/// other button here uses.
		/// </summary>
		public UiDataStorageNodeAntiButton settingsCloseButton;
		public UiDataStorageNodeSelectorToggle settingsMenuSelector;
		/// <summary>
		/// Sound, music and haptics each pair a button with a toggle named for its enabled state.
		/// </summary>
		public UiDataStorageNodeButton soundButton;
		public UiDataStorageNodeSelectorToggle soundEnabledSelector;
		public UiDataStorageNodeButton musicButton;
		public UiDataStorageNodeSelectorToggle musicEnabledSelector;
		public UiDataStorageNodeButton hapticButton;
		public UiDataStorageNodeSelectorToggle hapticEnabledSelector;
		public UiDataStorageNodeButton nameButton;
		public UiDataStorageNodeButton restoreButton;
		public UiDataStorageNodeRawText nameText;
		public UiDataStorageNodeAnimate settingsMenuAnimate;
		/// <summary>
		/// Bitmask selector over TemplateGameManager.SettingsAvailability, so any combination of
		/// settings entries can be flagged at once.
		/// </summary>
		public UiDataStorageNodeSelectorSettingsAvailability settingsAvailability;
	}
}
