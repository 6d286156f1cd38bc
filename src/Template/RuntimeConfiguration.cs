namespace Template
{
    public static class RuntimeConfiguration
    {
        /// <summary>
        /// Where the banner advert sits, so the menu can leave room for it.
        /// </summary>
        public enum BannerSetting
        {
            None,
            Top,
            Bottom,
        }
    }
}
