/*
 * Holds references to the UI storage nodes of the incremental game panel, grouped by area:
 * first-time-user hints, the top bar, current and best score, the level-up popup, the collect
 * popup, the level info readout and three upgrade slots. It declares only fields and has no logic,
 * so any code that sets or reads these values does so from outside the class.
 */
using UnityEngine;
using DallaVo.Ui;

namespace Template
{
	public class UiDataPanelIncremental : UiDataStorageNodePanel
	{
		public UiDataStorageNodeCanvas rootCanvas;
		public UiDataStorageNodeText ftueText;
		public UiDataStorageNodeSelectorIncrementalFTUE ftueSelector;
		public UiDataStorageNodeStringValue topBarCurrency;
		public UiDataStorageNodeImageSequence topBarIcon;
		public UiDataStorageNodeNumberText topBarLevel;
		public UiDataStorageNodeNumberText topBarStartScore;
		public UiDataStorageNodeNumberText topBarTargetScore;
		public UiDataStorageNodeNumberText currentScore;
		public UiDataStorageNodeNumberText bestScore;
		public UiDataStorageNodeCanvasGroup levelUpCanvas;
		public UiDataStorageNodeText levelUpTitle;
		public UiDataStorageNodeText levelUpBadgeLevelText;
		public UiDataStorageNodeStringValue levelUpUpgradeBonusValue;
		public UiDataStorageNodeStringValue levelUpCurrencyBonusValue;
		public UiDataStorageNodeCanvasGroup collectCanvas;
		public UiDataStorageNodeText collectTitle;
		public UiDataStorageNodeText collectDescription;
		/// <summary>
		/// The collect popup keeps the base amount and the multiplied amount as separate strings,
		/// next to the base multiplier and the extra multiplier, so each can be shown on its own.
		/// </summary>
		public UiDataStorageNodeStringValue collectCurrencyValue;
		public UiDataStorageNodeStringValue collectCurrencyMultipliedValue;
		public UiDataStorageNodeStringValue collectBaseMultiplierValue;
		public UiDataStorageNodeStringValue collectMultiplierValue;
		public UiDataStorageNodeButton collectDoubleButton;
		public UiDataStorageNodeSelectorToggle collectDoubleToggle;
		/// <summary>
		/// Level info shows the current and next level side by side, with two bonus kinds at each
		/// level.
		/// </summary>
		public UiDataStorageNodeNumberText levelInfoCurrentLevel;
		public UiDataStorageNodeNumberText levelInfoNextLevel;
		public UiDataStorageNodeStringValue levelInfoCurrentUpgradeBonus;
		public UiDataStorageNodeStringValue levelInfoCurrentEarningsBonus;
		public UiDataStorageNodeStringValue levelInfoNextUpgradeBonus;
		public UiDataStorageNodeStringValue levelInfoNextEarningsBonus;
		public UiDataStorageNodeCanvasGroup upgradeCanvas;
		/// <summary>
		/// Upgrade slots are numbered 0 to 2, and each pairs a cost string with a level number, so
		/// adding a slot means adding both fields.
		/// </summary>
		public UiDataStorageNodeStringValue upgrade0Cost;
		public UiDataStorageNodeNumberText upgrade0Level;
		public UiDataStorageNodeStringValue upgrade1Cost;
		public UiDataStorageNodeNumberText upgrade1Level;
		public UiDataStorageNodeStringValue upgrade2Cost;
		public UiDataStorageNodeNumberText upgrade2Level;
	}
}
