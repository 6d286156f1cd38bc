/*
 * Defines three notification types derived from BaseNotification. Each one carries a read-only
 * reference to the LoadingScreen it concerns, so a receiver can act on that specific screen.
 */
using DallaVo.NotificationManagement;




namespace DallaVo.Ui
{
    public class NotificationLoadingScreenStart : BaseNotification
    {
        /// <summary>
        /// Assigned once in the constructor; a null argument is stored as given.
        /// </summary>
        public readonly LoadingScreen loadingScreen;
        public NotificationLoadingScreenStart(LoadingScreen loadingScreen) { this.loadingScreen = loadingScreen; }
    }




    public class NotificationOnLoadingScreenFullyHidden : BaseNotification
    {
        public readonly LoadingScreen loadingScreen;
        public NotificationOnLoadingScreenFullyHidden(LoadingScreen loadingScreen) { this.loadingScreen = loadingScreen; }
    }




    public class NotificationOnLoadingScreenFullyVisible : BaseNotification
    {
        public readonly LoadingScreen loadingScreen;
        public NotificationOnLoadingScreenFullyVisible(LoadingScreen loadingScreen) { this.loadingScreen = loadingScreen; }
    }
}
