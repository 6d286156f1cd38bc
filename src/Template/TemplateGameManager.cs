using System;

namespace Template
{
    /// <summary>
    /// Base of the game's manager; holds the states the template's panels and selectors choose
    /// from.
    /// </summary>
    public class TemplateGameManager : DallaVo.Manager
    {
        public enum MenuState
        {
            MainMenu,
            InGame,
            GameOver,
        }

        [Flags]
        public enum ContinueButton
        {
            None = 0,
            ExtraLife = 1 << 0,
        }

        /// <summary>
        /// The entries of the main menu's settings.
        /// </summary>
        [Flags]
        public enum SettingsAvailability
        {
            None = 0,
            Sound = 1 << 0,
            Music = 1 << 1,
            Haptic = 1 << 2,
            Name = 1 << 3,
            Restore = 1 << 4,
        }

        public enum StoreProductState
        {
            Unpurchased,
            Purchased,
            Selected,
        }

        public enum StopGameReason
        {
            LevelComplete,
            Failed,
        }
    }
}
