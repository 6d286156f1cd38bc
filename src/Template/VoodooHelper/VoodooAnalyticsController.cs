using System.Collections.Generic;
using DallaVo.Analytics;

namespace Template.VoodooHelper
{
    /// <summary>
    /// Sends analytics through Voodoo Sauce. Nothing is sent until Activate has been called.
    /// </summary>
    public class VoodooAnalyticsController : IAnalyticsController
    {
        private bool active;

        public void SetupController()
        {
            // Nothing to set up: Voodoo Sauce is started by its own prefab (VoodooSauceLoader).
        }

        public void SetPlayerId(string id)
        {
            // Voodoo Sauce takes no player id.
        }

        public void Activate()
        {
            active = true;
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> eventData)
        {
            if (!active)
            {
                return;
            }
            VoodooSauce.TrackCustomEvent(eventName, eventData);
        }

        public void LogTransaction(string productId, decimal price, string currency, string receipt, string signature)
        {
            LogCustomEvent("transaction", new Dictionary<string, object>
            {
                { "productId", productId },
                { "price", price },
                { "currency", currency }
            });
        }
    }
}
