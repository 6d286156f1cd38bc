/*
 * Drives the game's on-screen interface: level banners with sub-level pips, a moves counter and
 * out-of-moves popup, completion banners, a tutorial prompt, a cross-promo and settings overlay
 * with purchase, haptic and leaderboard buttons, a rewarded-ad hint button and star collection
 * effects. Game code calls the static methods, which resolve the scene's single instance. Setup,
 * given the game manager, stores the localisation converter and game manager, creates the purchase
 * helper and pips, and translates every child text in place. Timed steps use Invoke by method
 * name, so renaming ShowMovesDisplayDelayed, HideLevelDisplayDelayed or ShowHintButton silently
 * stops them. A shared star counter, cleared by ResetStars, picks which slot each collected star
 * fills.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DallaVo;
using System.Collections;
using TMPro;
using Game;
using DallaVo.Localisation;
using DallaVo.Utilities.Adverts;

/// <summary>
/// Static facade over the one scene instance. Every static member goes through `instance`, so the
/// methods that use the localisation converter, game manager or pips need Setup to have run first;
/// without the converter SetLevel and ShowCompleteBanner show "LEVEL {0}", and the banner lights no pips.
/// </summary>
public class UIController : MonoBehaviour
{
	// Singleton
	private static UIController m_Instance;
    /// <summary>
    /// Chooses between the animated level display and the plain one; SetLevel, ShowLevelDisplay and
    /// HideLevelDisplay all branch on it.
    /// </summary>
    [SerializeField] public bool m_FancyUI;
    /// <summary>
    /// Seconds after HideCrossPromo before the hint button is offered.
    /// </summary>
    [SerializeField] float m_HintTime  = 15;
    [SerializeField] Canvas m_Canvas;
    [SerializeField] Sprite m_StarSprite;
    [SerializeField] Animator m_StarsAnimator;
    [SerializeField] Transform[] m_UIStars;
    [SerializeField] GameObject[] m_UICompleteStars;
    [SerializeField] GameObject m_LevelDisplayStars;
    [SerializeField] TextMeshProUGUI m_LevelCompleteText;
    [SerializeField] TextMeshProUGUI m_StarsCompleteText;
    [SerializeField] TextMeshProUGUI m_FTUEText;
    [SerializeField] TextMeshProUGUI m_MovesText;
    [SerializeField] TextMeshProUGUI m_MovesNumberText;
    [SerializeField] TextMeshProUGUI m_OutOfMovesText;
    [SerializeField] Animator m_CompleteAnimator;
    [SerializeField] Animator m_PerfectAnimator;
    [SerializeField] Animator m_LevelDisplayAnimator;
    [SerializeField] Animator m_FTUEAnimator;
    [SerializeField] Animator m_CongratulationsAnimator;
    [SerializeField] Animator m_StuckButtonAnimator;
    [SerializeField] Animator m_IapPopupAnimatorAnimator;
    [SerializeField] Animator m_MovesDisplayAnimator;
    [SerializeField] Animator m_OutOfMovesAnimator;
    [SerializeField] Animator m_FancyLevelDisplayAnimator;
    [SerializeField] UnityEngine.UI.Image m_FancyContinueBG;
    [SerializeField] UnityEngine.UI.Image m_DarkBG;
    [SerializeField] UnityEngine.UI.Image[] m_UIMenuButtons;
    [SerializeField] UnityEngine.UI.Image[] m_PaintLines;
    [SerializeField] UnityEngine.UI.Image[] m_PaintSplats;
    [SerializeField] Button m_StuckButton;
    [SerializeField] Color m_LevelTextColor = Color.grey.Mix(Color.black);
    [SerializeField] Color m_FTUETextColor = Color.grey.Mix(Color.white);
    GameManager m_GameManager = null;
    ILocalisationConverter m_LocalisationConverter = null;

    [Header("Level")]
    [SerializeField] CanvasGroup m_LevelPipsCanvasGroup;
    [SerializeField] GameObject m_PipsPanel;
    [SerializeField] Animator m_BasePip;
    [SerializeField] TextMeshProUGUI m_CurrentLevelText;
    [SerializeField] TextMeshProUGUI m_NextLevelText;
    [SerializeField] TextMeshProUGUI m_LevelDisplayText;
    [SerializeField] TextMeshProUGUI m_LevelCongratulationsTitle;
    [SerializeField] TextMeshProUGUI m_LevelCongratulationsMessage;
    [SerializeField] GameObject m_Confetti;
    [SerializeField] TextMeshProUGUI m_FancyLevelDisplayText;
    /// <summary>
    /// Null until Setup fills it, so SetLevel with boss or bonus levels on and TurnPipsOff need
    /// Setup first.
    /// </summary>
    Animator[] m_Pips; 

    [Header("Cross Promo")]
    [SerializeField] CanvasGroup m_CrossPromoGroup;
    [SerializeField] HorizontalLayoutGroup m_CrossPromoLayout;
    [SerializeField] HorizontalLayoutGroup m_SettingsButtonsLayout;
    [SerializeField] Button m_NoAdsButton;
    [SerializeField] Button m_RestorePurchasesButton;
    [SerializeField] Button m_LeaderboardButton;
    [SerializeField] Button m_SkinsButton;
    [SerializeField] Toggle m_HapticToggle;
    InAppPurchaseHelper m_IAPHelper;
    /// <summary>
    /// Set by SetLevel and read by HideCrossPromo to show a congratulations message on every
    /// hundredth level.
    /// </summary>
    int m_CurrentLevel = 0;
    /// <summary>
    /// After the first cross-promo dismissal this stays true, so each later dismissal goes through
    /// an interstitial first.
    /// </summary>
    bool m_CrossPromoDismissed = false;
    /// <summary>
    /// Index of the next star slot; CollectStarSilent and SlingStar both use it, then increment it.
    /// </summary>
    int m_StarsCollected = 0;
    private static UIController instance
	{
		get
		{
			// Uses Unity's overloaded bool test, so a destroyed instance also counts as missing
			// and is looked up again; with no controller in the scene the lookup gives null and
			// the caller throws.
			if (!m_Instance)
			{
				m_Instance = FindObjectOfType<UIController>();
			}
			return m_Instance;
		}
	}

    /// <summary>
    /// Set by ShowCrossPromo and run at the end of HideCrossPromo; null on the first run, so
    /// nothing extra happens then.
    /// </summary>
    System.Action dismissAction;

    public static float HintTime{get{return instance.m_HintTime;}set{instance.m_HintTime = value;}}

    public void Setup(GameManager gameManager, bool greyText)
	{
        m_GameManager = gameManager;
        // The initialiser must be a GameTemplateInitialiser; any other type makes the cast null
        // and this line throws.
        m_LocalisationConverter = (gameManager.Initialiser as Template.GameTemplateInitialiser).UiManager.LocalisationConverter;
        m_IAPHelper = new InAppPurchaseHelper(gameManager, this);
        if(greyText)
        {
            m_LevelDisplayText.color = Color.grey;
            m_FTUEText.color = Color.grey;
        }
        // The overlay starts hidden and ignores input until ShowCrossPromo turns it on.
        m_CrossPromoGroup.alpha = 0;
        m_CrossPromoGroup.interactable = m_CrossPromoGroup.blocksRaycasts = false;

        // create the pips
        int pipCount = LevelController.NUM_SUB_LEVELS;
        m_Pips = new Animator[pipCount];
        // Takes the panel's first five children. A panel with fewer than five children throws
        // here. A pip moved to another parent leaves the panel, so the next one is then its first
        // child.
        for (int i = 0; i < pipCount; i++)
		{
            m_Pips[i] = m_PipsPanel.transform.GetChild(m_BasePip.transform.parent == m_PipsPanel.transform ? i : 0).GetComponent<Animator>();
            m_Pips[i].transform.SetParent(m_BasePip.transform.parent, false);
            m_Pips[i].transform.localScale = Vector3.one;
        }
        (m_PipsPanel.transform as RectTransform).sizeDelta = new Vector2(600, 100);
        m_LevelPipsCanvasGroup.alpha = 0;

        // translate all the ui text
        bool noStyle = (Locale.Language == "zh" || Locale.Language == "ja" || Locale.Language == "ru");
        foreach (var text in GetComponentsInChildren<TextMeshProUGUI>(true))
        {
            // Each text's prefab content, trimmed and lowercased, is the lookup key and is
            // overwritten with the result, so a second Setup would look up already translated
            // text.
            text.text = m_LocalisationConverter.ConvertLocalisationText(text.text.Trim().ToLower());
            if(noStyle)
            {
                text.fontStyle = FontStyles.Normal;
            }
        }
    }
    
    public static void ShowCompleteBanner(int level, Color color, bool perfect)
    {
        // Clears the in-level displays and cancels any pending hint before the banner plays.
        instance.m_LevelDisplayAnimator.gameObject.SetActive(false);
        HideMovesDisplay();
        HideHintButton();
        
        string levelText = instance.m_LocalisationConverter != null ? instance.m_LocalisationConverter.ConvertLocalisationText("loc_game_level") : "LEVEL {0}";
        // With boss or bonus levels on, the banner shows the group number: with five sub-levels,
        // level 7 gives 7 / 5 = 1.4, rounded up to 2; otherwise the raw level shows.
        instance.m_LevelCompleteText.text = string.Format(levelText, GameManager.BossOrBonusEnabled ? Mathf.CeilToInt(level / (float)LevelController.NUM_SUB_LEVELS) : level);
		instance.m_StarsCompleteText.text = string.Format(levelText, GameManager.BossOrBonusEnabled ? Mathf.CeilToInt(level / (float)LevelController.NUM_SUB_LEVELS) : level);

        for (int i = 0; i < instance.m_PaintLines.Length; i++)
        {
            instance.m_PaintLines[i].color = color;
        }
        for (int i = 0; i < instance.m_PaintSplats.Length; i++)
        {
            instance.m_PaintSplats[i].color = color;
        }
        HideLevelDisplay();
        // With boss or bonus levels on, sub-level indices 0 to 3 get confetti instead of a
        // complete animation; the confetti is switched off then on so it restarts even if it is
        // already active.
        if(GameManager.BossOrBonusEnabled && (instance.m_GameManager.LevelController.LevelIndex < 4))
        {
            instance.m_Confetti.SetActive(false);
            instance.m_Confetti.SetActive(true);
        }
        else
        {
            // The stars trigger skips the perfect animation; only the plain completion can add it.
            if (LevelController.UseStars)
            {
                instance.m_CompleteAnimator.SetTrigger("Complete_Stars");
            }
            else
            {
                instance.m_CompleteAnimator.SetTrigger("Complete");
                if (perfect)
                {
                    instance.m_PerfectAnimator.SetTrigger("Perfect");
                }
            }
        }
        // Lights pips 0 through LevelIndex, e.g. LevelIndex 2 lights three pips. Assumes exactly
        // five pips exist once Setup has made them.
        for (int i = 0; instance.m_Pips != null && i < LevelController.NUM_SUB_LEVELS; i++)
        {
            instance.m_Pips[i].SetBool("on", instance.m_GameManager.LevelController.LevelIndex + 1 > i);
        }
    }

	// Level Banner
    public static void SetLevel(int level)
    {
        if(instance.m_LocalisationConverter != null)
        {
            instance.m_LevelDisplayText.text = string.Format(instance.m_LocalisationConverter.ConvertLocalisationText("loc_game_level"), level);
            instance.m_FancyLevelDisplayText.text = string.Format(instance.m_LocalisationConverter.ConvertLocalisationText("loc_game_level"), level);
        }
        else
        {
            instance.m_LevelDisplayText.text = string.Format("LEVEL {0}", level);
            instance.m_FancyLevelDisplayText.text = string.Format("LEVEL {0}", level);
        }
        instance.ShowLevelDisplay();
        // Stored after the display is shown; HideCrossPromo reads it later for the hundredth-level
        // check.
        instance.m_CurrentLevel = level;

        for (int i = 0; i < instance.m_PaintLines.Length; i++)
        {
            // LevelController.CurrentLevel must already point at the new level, since its paint
            // colour tints these images.
            instance.m_PaintLines[i].color = LevelController.CurrentLevel.PaintColor;
        }
        for (int i = 0; i < instance.m_PaintSplats.Length; i++)
        {
            instance.m_PaintSplats[i].color = LevelController.CurrentLevel.PaintColor;
        }
        for (int i = 0; i < instance.m_UIMenuButtons.Length; i++)
        {
            // Outside the fancy UI the menu buttons turn transparent rather than being disabled.
            instance.m_UIMenuButtons[i].color = instance.m_FancyUI? LevelController.CurrentLevel.PaintColor : Color.clear;
        }
        // The fancy UI swaps the dark background and plain display for the fancy continue
        // background.
        instance.m_DarkBG.gameObject.SetActive(!instance.m_FancyUI);
        instance.m_LevelDisplayAnimator.gameObject.SetActive(!instance.m_FancyUI);
        instance.m_FancyContinueBG.gameObject.SetActive(instance.m_FancyUI);
        

        
        // Unlike the pip loop below, this guard checks the game manager but not the pips, which
        // Setup creates.
        if(instance.m_GameManager != null && GameManager.BossOrBonusEnabled)
        {
            instance.m_LevelDisplayText.gameObject.SetActive(false);
            instance.m_LevelPipsCanvasGroup.alpha = 1;

            // Integer division groups levels: with five sub-levels, level 7 gives (7 - 1) / 5 = 1,
            // so the current group reads 2 and the next 3; level 5 gives 0, so 1 and 2.
            instance.m_CurrentLevelText.text = string.Empty + (Mathf.FloorToInt((level - 1)/LevelController.NUM_SUB_LEVELS)+1);
            instance.m_NextLevelText.text = string.Empty + (Mathf.FloorToInt((level - 1)/LevelController.NUM_SUB_LEVELS)+2);

            for (int i = 0; i < LevelController.NUM_SUB_LEVELS; i++)
            {
                // Lights only finished sub-levels: LevelIndex 2 lights pips 0 and 1, one fewer
                // than the completion banner lights.
                instance.m_Pips[i].SetBool("on", (instance.m_GameManager.LevelController.LevelIndex > i));
            }
            
            // At the first sub-level every pip gets the level_complete trigger, playing the
            // animated reset.
            if(instance.m_GameManager.LevelController.LevelIndex == 0)
            {
                TurnPipsOff(true);
            }
        }
        // Stars show only when the level uses them and they are not marked invisible.
        instance.m_LevelDisplayStars.SetActive(LevelController.UseStars && !LevelController.InvisibleStars);
    }
    
    public static void ShowBossLevelPopup()
    {
        // GetComponentInChildren without includeInactive finds only active objects, so the popup
        // must be active under this controller; the converter from Setup is also required.
        instance.GetComponentInChildren<LevelTitlePopup>().Show(instance.m_LocalisationConverter.ConvertLocalisationText("loc_game_title_boss_level"), LevelController.CurrentLevel.PaintColor);
    }

    public static void ShowBonusLevelPopup()
    {
        instance.GetComponentInChildren<LevelTitlePopup>().Show(instance.m_LocalisationConverter.ConvertLocalisationText("loc_game_title_bonus_level"), LevelController.CurrentLevel.PaintColor);
    }

    /// <summary>
    /// Every pip ends off; animate picks the level_complete trigger, otherwise reset.
    /// </summary>
    public static void TurnPipsOff(bool animate)
    {
        foreach (var pip in instance.m_Pips)
        {
            pip.SetBool("on", false);
            if (animate)
            {
                pip.SetTrigger("level_complete");
            }
            else
            {
                pip.SetTrigger("reset");
            }
        }
    }


    /// <summary>
    /// Resets the out-of-moves popup, recolours outline and underlay of both texts, then sets the
    /// count.
    /// </summary>
    public static void ShowMovesDisplay(Color color, int moves)
    {
        HideLevelDisplay();
        instance.m_OutOfMovesAnimator.SetBool("Out_Of_Moves", false);
        instance.m_OutOfMovesText.outlineColor = color;
        instance.m_OutOfMovesText.fontMaterial.SetColor("_UnderlayColor", color);
        instance.m_MovesNumberText.outlineColor = color;
        instance.m_MovesNumberText.fontMaterial.SetColor("_UnderlayColor", color);
        // Each text object is switched off and on in the same frame, so its OnEnable runs again
        // after the colour change.
        instance.m_OutOfMovesText.gameObject.SetActive(false);
        instance.m_OutOfMovesText.gameObject.SetActive(true);
        instance.m_MovesNumberText.gameObject.SetActive(false);
        instance.m_MovesNumberText.gameObject.SetActive(true);
        // A count of 0 here already hides the display and may show the out-of-moves popup.
        UpdateMovesDisplay(moves);
        // The moves display slides in at 0.5 seconds; the level display is hidden again at 1
        // second.
        instance.Invoke("HideLevelDisplayDelayed", 1.0f);
        instance.Invoke("ShowMovesDisplayDelayed", 0.5f);
    }

    void ShowMovesDisplayDelayed()
    {
        m_MovesDisplayAnimator.SetBool("show", true);
        
    }

    public static void HideMovesDisplay()
    {
        instance.m_MovesDisplayAnimator.SetBool("show", false);
    }

    public static void UpdateMovesDisplay(int moves)
    {
        // Only exactly one move uses the singular key; 0 and 2 and above use the plural.
        var key = (moves == 1) ? "loc_game_move" : "loc_game_moves";
        instance.m_MovesNumberText.text = moves.ToString();
        instance.m_MovesText.text = instance.m_LocalisationConverter.ConvertLocalisationText(key);
        // Reaching zero hides the counter and fails the level unless it is already complete.
        if (moves == 0)
        {
            HideMovesDisplay();
            if (!LevelController.levelComplete) ShowOutOfMovesPopup();
        }
    }

    public static void ShowOutOfMovesPopup(string localisationKey = "loc_game_out_of_moves")
    {
        // Stops player input before the popup, then ends the game as Failed with the reason
        // OutOfMoves.
        instance.m_GameManager.LevelController.Player.SetReady(false);
        instance.m_OutOfMovesText.text = instance.m_LocalisationConverter.ConvertLocalisationText(localisationKey);
        instance.m_OutOfMovesAnimator.SetBool("Out_Of_Moves", true);
        instance.m_GameManager.StopGame(Template.TemplateGameManager.StopGameReason.Failed, "OutOfMoves");
    }

    public static void HideOutOfMovesPopup()
    {
        instance.m_OutOfMovesAnimator.SetBool("Out_Of_Moves", false);
        // Shows the counter at once rather than after the half-second delay.
        instance.ShowMovesDisplayDelayed();
    }

    public void DismissLevelMessage()
    {
        // An instance method, yet it acts on the resolved singleton rather than this object.
        instance.m_CongratulationsAnimator.SetTrigger("Congratulations_Disappear");
    }

    public static void ShowFTUE(string localisationKey = "loc_game_swipe_up")
    {
        instance.m_FTUEText.text = instance.m_LocalisationConverter.ConvertLocalisationText(localisationKey);
        instance.m_FTUEAnimator.SetBool("Show", true);
    }

    public static void HideFTUE()
    {
        instance.m_FTUEAnimator.SetBool("Show", false);
    }

    void ShowLevelDisplay()
    {
        if(m_FancyUI)
        {
            m_FancyLevelDisplayAnimator.SetBool("level_number", true);
        }
        else
        {
            m_LevelDisplayAnimator.SetBool("Show", true);  
        }
    }

    /// <summary>
    /// Even under the fancy UI this turns off the fancy display and reactivates the plain one,
    /// which SetLevel deactivated.
    /// </summary>
    void ShowBoringLevelDisplay()
    {
        m_FancyLevelDisplayAnimator.SetBool("level_number", false);
        m_LevelDisplayAnimator.gameObject.SetActive(true);
        m_LevelDisplayAnimator.SetBool("Show", true);  
    }

    public static void HideLevelDisplay()
    {
        if(instance.m_FancyUI)
        {
            instance.m_FancyLevelDisplayAnimator.SetBool("level_number", false);
        }
        else
        {
            instance.m_LevelDisplayAnimator.SetBool("Show", false);
        }
    }

    /// <summary>
    /// Same as HideLevelDisplay but a private instance method, so Invoke can call it by name.
    /// </summary>
    void HideLevelDisplayDelayed()
    {
        if(m_FancyUI)
        {
            m_FancyLevelDisplayAnimator.SetBool("level_number", false);
        }
        else
        {
            m_LevelDisplayAnimator.SetBool("Show", false);
        }
    }   
    
    public void RefreshSettingsButtons()
    {
        // No Ads hides for premium users; restore and skins always show; the toggle mirrors the
        // current haptic setting.
        instance.m_NoAdsButton.gameObject.SetActive(!VoodooSauce.IsPremium());
        instance.m_RestorePurchasesButton.gameObject.SetActive(true);
        instance.m_HapticToggle.isOn = HapticFeedback.enabled;
        instance.m_LeaderboardButton.gameObject.SetActive(GameCenterHelper.LeaderboardVisible);
        instance.m_SkinsButton.gameObject.SetActive(true);
    }

    public static void ShowCrossPromo(Camera mainCamera, Vector3 ballPosition, bool firstRun = false)
    {
        HideHintButton();
        // Except on the first run, dismissal stops the game as LevelComplete, but only for players
        // in the InterstitialOnLevelComplete cohort.
        if (!firstRun)
        {
            instance.dismissAction = delegate {
                if (GameManager.PlayerCohort == GameManager.MixPanelCohort.InterstitialOnLevelComplete)
                {
                    instance.m_GameManager.StopGame(Template.TemplateGameManager.StopGameReason.LevelComplete, LevelController.CurrentLevel.gameObject.name + " Complete");
                }
                
            };
        }
        else
        {
            instance.dismissAction = null;
        }

        // Settings buttons refresh before the overlay becomes visible and interactive.
        instance.RefreshSettingsButtons();
        instance.m_CrossPromoGroup.alpha = 1;
        instance.m_CrossPromoGroup.interactable = instance.m_CrossPromoGroup.blocksRaycasts = true;
        VoodooSauce.ShowCrossPromo(null, null);
        
    }

    public static void ShowUnlockedSkin(Color paintColor)
    {
        instance.GetComponentInChildren<SkinUnlockedDialog>().Show(instance.m_GameManager, paintColor);
    }

    public static void HideCrossPromo()
    {
        VoodooSauce.HideCrossPromo();
        instance.m_CrossPromoGroup.alpha = 0;
        instance.m_CrossPromoGroup.interactable = instance.m_CrossPromoGroup.blocksRaycasts = false;
        // Makes the level playable through the game manager when set, else through the global
        // helper.
        if (instance.m_GameManager != null) instance.m_GameManager.LevelController.SetReady();
        else LevelController.SetReadyGlobal();

        // Fires only on levels 100, 200 and so on, with keys such as loc_game_congrats_100.
        if (instance.m_CurrentLevel > 0 && (instance.m_CurrentLevel % 100 == 0))
        {
            string localisedConText = instance.m_LocalisationConverter.ConvertLocalisationText("loc_game_congrats_" + instance.m_CurrentLevel);

            // The text must contain a newline: the part before the first newline is the title,
            // everything after it the message.
            instance.m_LevelCongratulationsTitle.text = localisedConText.Substring(0, localisedConText.IndexOf("\n"));
            instance.m_LevelCongratulationsMessage.text = localisedConText.Substring(localisedConText.IndexOf("\n") + 1);
            instance.m_CongratulationsAnimator.SetTrigger("Congratulations");
        }
        
        // Cancelling first leaves at most one pending hint call before the new delay starts.
        instance.CancelHintTimer();
        instance.Invoke("ShowHintButton", HintTime);
        
        // Runs last, after the level is ready and the hint timer restarted.
        if(instance.dismissAction != null)
        {
            instance.dismissAction();
        }
    }

    public void OnDismissCrossPromo()
    {
        // The first dismissal hides the overlay at once; later ones show an interstitial and hide
        // it in its callback.
        if (m_CrossPromoDismissed)
        {
            VoodooSauce.ShowInterstitial(() => 
            {
                HideCrossPromo();
            });
        }
        else 
        {
            HideCrossPromo();
            m_CrossPromoDismissed = true;
        }
        // Runs straight away, without waiting for an interstitial, and only for levels without a
        // move limit.
        if (!m_GameManager.LevelController.m_LimitedMoves) ShowBoringLevelDisplay();
    }

    void CancelHintTimer()
    {
        instance.CancelInvoke("ShowHintButton");
    }

    public static void HideHintButton()
    {
        instance.CancelHintTimer();
        instance.m_StuckButtonAnimator.SetBool("stuck", false);
    }

    

    void ShowHintButton()
    {
        // Level names containing large or long, in any case, place the button at y -100; others at
        // y -400; x is kept.
        if (LevelController.CurrentLevel.name.ToLower().Contains("large") || LevelController.CurrentLevel.name.ToLower().Contains("long"))
            m_StuckButton.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(m_StuckButton.transform.GetComponent<RectTransform>().anchoredPosition.x, -100);
        else
            m_StuckButton.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(m_StuckButton.transform.GetComponent<RectTransform>().anchoredPosition.x, -400);


        // Without a rewarded video available the check repeats every five seconds until one is.
        if (m_GameManager.AdvertPlatform.HasAdOfType(AdType.VideoReward))
        {
            m_StuckButtonAnimator.SetBool("stuck", true);
        }
        else
        {
            CancelHintTimer();
            instance.Invoke("ShowHintButton", 5.0f);
        }
    }

    public void OnHintButtonPressed()
    {
        // Blocks repeat presses while the ad runs. Each callback makes the button pressable again;
        // the first also hides it and solves the level.
        m_StuckButton.interactable = false;
        m_GameManager.AdvertPlatform.DisplayAd(AdType.VideoReward, 
        () => {
            m_StuckButton.interactable = true;
            m_StuckButtonAnimator.SetBool("stuck", false);
            m_GameManager.LevelController.CheatLevel();
        }, 
        () => {
            m_StuckButton.interactable = true;
        },
        (string error) => {
            m_StuckButton.interactable = true;
        },
        null);
    }

    public void OnNoAdsButtonPressed()
    {
        m_IapPopupAnimatorAnimator.SetBool("noads", true);
    }

    public void OnRestorePurchasesButtonPressed()
    {
        m_IAPHelper.RestorePurchases();
    }

    public void OnHapticButtonPressed()
    {
        HapticFeedback.enabled = m_HapticToggle.isOn;
    }

    public void OnNoAdsCancelPressed()
    {
        m_IapPopupAnimatorAnimator.SetBool("noads", false);
    }

    public void OnNoAdsConfirmPressed()
    {
        m_IapPopupAnimatorAnimator.SetBool("noads", false);
        // The popup closes before the purchase starts through the helper created in Setup.
        m_IAPHelper.Purchase("com.example.rollergame.iap1");
    }

    public void OnLeaderboardPressed()
    {
        // Passes the game manager's level plus one, so level 9 opens leaderboard 10.
        GameCenterHelper.DisplayLeaderboard(m_GameManager.Level + 1);
    }

    public static void ResetStars()
    {
        // Must run before each level's collection, since both star methods index the slot arrays
        // by this counter.
        instance.m_StarsCollected = 0;
        instance.m_StarsAnimator.SetTrigger("reset");
        for(int i = 0; i < instance.m_UICompleteStars.Length; i++)
        {
            instance.m_UICompleteStars[i].SetActive(false);
        }
        for (int i = 0; i < instance.m_UIStars.Length; i++)
        {
            instance.m_UIStars[i].gameObject.SetActive(false);
        }
    }

    public static string Translate(string key)
    {
        return instance.m_LocalisationConverter.ConvertLocalisationText(key);
    }

    public static void CollectStarSilent()
    {
        // Post-increment: with the counter at 0 slot 0 lights and the counter becomes 1;
        // collecting more stars than there are slots throws.
        instance.m_UICompleteStars[instance.m_StarsCollected++].SetActive(true);
        instance.m_StarsAnimator.SetTrigger("star");
    }

    public static void SlingStar(int index, Vector3 startPos)
    {
        Camera c = Camera.main;

        GameObject spriteObject = new GameObject("Star Sprite", typeof(RectTransform));
        spriteObject.transform.SetParent(instance.m_Canvas.transform);
        spriteObject.transform.localScale = Vector3.one;
        // The star's world position is converted to screen space and used as the sprite's start
        // point.
        spriteObject.transform.position = c.WorldToScreenPoint(startPos);

        Image img = spriteObject.AddComponent<Image>();
        img.sprite = instance.m_StarSprite;
        // Slot and target share one index, read before the increment at the end of the next line.
        instance.m_UICompleteStars[instance.m_StarsCollected].SetActive(true);
        instance.StartCoroutine(instance.slingSprite(spriteObject.transform, c.WorldToScreenPoint(startPos), instance.m_UIStars[instance.m_StarsCollected++].position));
    }

    /// <summary>
    /// Moves the sprite from start to end along an ease-in-out curve, spinning it one full turn.
    /// </summary>
    IEnumerator slingSprite(Transform spriteTF, Vector3 startPos, Vector3 endPos)
    {
        AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1); 
        float t = 0;
        
        while(t < 1)
        {
            // At 1.5 per second the flight takes about two thirds of a second, depending on frame
            // rate.
            t += Time.deltaTime * 1.5f;
            spriteTF.position = Vector3.Lerp(startPos, endPos, curve.Evaluate(t));
            spriteTF.eulerAngles = Vector3.forward * Mathf.Lerp(0, 360, curve.Evaluate(t));
            yield return null;
        }
        // The sprite is destroyed on arrival, then the star animator plays the same trigger
        // CollectStarSilent uses.
        UnityEngine.Object.Destroy(spriteTF.gameObject);
        m_StarsAnimator.SetTrigger("star");
    }
}
