using System.Collections.Generic;
using UnityEngine;
using DallaVo.Analytics;
using DallaVo.Ui;
using DallaVo.Utilities.Adverts;
using Template;
using Template.VoodooHelper;

namespace Game
{
    /// <summary>
    /// Joins the scene's controllers, the adverts and the analytics, loads the saved level, and on
    /// StopGame advances to the next level or restarts the failed one.
    /// </summary>
    public class GameManager : TemplateGameManager
    {
        public enum MixPanelCohort
        {
            Default,
            InterstitialOnLevelComplete,
            BossLevels,
        }

        private const string LevelKey = "level";

        [SerializeField] private LevelController m_LevelController;
        [SerializeField] private SkinUnlockController m_SkinUnlockController;
        [SerializeField] private UIController m_UIController;
        [SerializeField] private MixPanelCohort m_PlayerCohort;

        private IAnalyticsController analyticsController;

        /// <summary>
        /// The LevelController's m_BossOrBonus switch, read in Awake.
        /// </summary>
        public static bool BossOrBonusEnabled { get; private set; }
        public static MixPanelCohort PlayerCohort { get; private set; }

        /// <summary>
        /// The scene's GameTemplateInitialiser, which sets itself here in its Awake.
        /// </summary>
        public MonoBehaviour Initialiser { get; set; }
        public LevelController LevelController => m_LevelController;
        public SkinUnlockController SkinUnlockController => m_SkinUnlockController;
        public IAdvertPlatform AdvertPlatform { get; private set; }

        /// <summary>
        /// The player's level, saved at once so the game resumes there.
        /// </summary>
        public int Level
        {
            get { return PlayerPrefs.GetInt(LevelKey, 0); }
            set
            {
                PlayerPrefs.SetInt(LevelKey, value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Joins the LevelController here, so its Start already sees a manager.
        /// </summary>
        private void Awake()
        {
            PlayerCohort = m_PlayerCohort;
            BossOrBonusEnabled = m_LevelController.m_BossOrBonus;
            m_LevelController.SetGameManager(this);
        }

        private void Start()
        {
            LoadingScreen loadingScreen = FindObjectOfType<LoadingScreen>();
            if (loadingScreen)
            {
                loadingScreen.Show();
            }

            AdvertPlatform = new VoodooAdvertPlatform();
            AdvertPlatform.Initialise(new AdvertManager(), Application.identifier);

            analyticsController = new VoodooAnalyticsController();
            analyticsController.SetupController();
            analyticsController.Activate();

            m_SkinUnlockController.Setup(this);
            m_UIController.Setup(this, false);
            m_LevelController.LoadLevel(Level);

            if (loadingScreen)
            {
                loadingScreen.Hide();
            }

            // Places the player on the first level and shows the first-run panel.
            m_LevelController.Init(this);
        }

        public void ReportOverpaintAnalytic(string levelName, int overpaint)
        {
            analyticsController.LogCustomEvent("overpaint", new Dictionary<string, object>
            {
                { "level", levelName },
                { "overpaint", overpaint }
            });
        }

        /// <summary>
        /// LevelComplete moves on a level (in boss/bonus mode a sub-level, and the saved level at
        /// the end of each group) and sends it to the leaderboard; Failed rewinds to the level's
        /// start (the group's first sub-level in boss/bonus mode). Either way the level is then
        /// loaded, and Init without placing the player resets the level's completion and moves.
        /// </summary>
        public void StopGame(StopGameReason reason, string message)
        {
            Debug.Log(message);
            if (reason == StopGameReason.LevelComplete)
            {
                m_LevelController.IncrementLevel();
                GameCenterHelper.SendGameCenterScore(Level);
            }
            else
            {
                m_LevelController.ResetCurrentLevelProgress();
            }
            m_LevelController.LoadLevel(Level);
            m_LevelController.Init(this, false);
        }
    }
}
