using System.Collections.Generic;

namespace DallaVo.Analytics
{
    /// <summary>
    /// Analytics controllers are the scripts that provide communication with the various third party analytics providers.
    /// </summary>
    public interface IAnalyticsController
    {
        /// <summary>
        /// Called so the analytics controller can setup itself
        /// </summary>
        void SetupController();
        /// <summary>
        /// Set the player id if the services have te ability to identify users
        /// </summary>
        void SetPlayerId(string id);
        /// <summary>
        /// Should the analytics controller be sending analytics data
        /// </summary>
        void Activate();
        /// <summary>
        /// Log an event to the analytics provider
        /// </summary>
        void LogCustomEvent(string eventName, Dictionary<string, object> eventData);
        /// <summary>
        /// Log a transaction to the analytics providers
        /// </summary>
        /// Log an In-App Purchase
        void LogTransaction(string productId, decimal price, string currency, string receipt, string signature);
    }
}
