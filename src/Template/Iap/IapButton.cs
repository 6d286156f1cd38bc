/*
 * Base for in-app purchase buttons: each registers itself as a purchase delegate and sets Pressed
 * when clicked. Pressed is cleared when a purchase completes or fails, or when a restore finishes.
 * Visibility follows the overridable Active flag, applied in Awake, on initialization success and
 * every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;
using Template.VoodooHelper;
using Voodoo.Sauce.Internal.IAP;
using Voodoo.Sauce.Internal;
using DallaVo;
using MetaGame;

namespace Template.Iap
{
    /// <summary> IAP button logic </summary>
    public abstract class IapButton : MonoBehaviour, IPurchaseDelegate, IDebugLogType
    {
        [SerializeField] Button button;
        bool pressed;

        protected string NoAdsBundleId { get; private set; }

        public event Action<bool> pressedEvent;
        /// <summary>
        /// True while not premium, so the button hides once premium is enabled.
        /// </summary>
        protected virtual bool Active => !VoodooSauce.IsPremium();

        protected virtual void Awake()
        {
            // Stays hidden unless VoodooIapHelper.Succeeded; OnInitializeSuccess can show it
            // later.
            gameObject.SetActive(VoodooIapHelper.Succeeded && Active);
            button.onClick.AddListener(OnPressed);

            VoodooSettings voodooSauce = Resources.Load<VoodooSettings>("VoodooSettings");
            NoAdsBundleId = voodooSauce.NoAdsBundleId;

            VoodooSauce.RegisterPurchaseDelegate(this);
        }

        protected bool Pressed
        {
            get => pressed;
            private set
            {
                pressed = value;
                pressedEvent?.Invoke(value);
            }
        }

        protected virtual void OnPressed()
        {
            Pressed = true;
        }

        public virtual void OnInitializeSuccess()
        {
            gameObject.SetActive(Active);
        }

        /// <summary>
        /// Unity runs Update only while the object is active, so this can hide the button but not
        /// show it again.
        /// </summary>
        protected virtual void Update()
        {
            // Hot update of UI Visual
            gameObject.SetActive(Active);
        }

        public virtual void OnInitializeFailure(InitializationFailureReason reason) { }

        public virtual void OnPurchaseComplete(string productId)
        {
            // Acts only while Pressed, and clears Pressed whatever the product id, so premium is
            // enabled only for a NoAdsBundleId purchase started from this button.
            if (Pressed)
            {
                if (productId == NoAdsBundleId)
                {
                    VoodooPremium.EnablePremium();
                }
                Pressed = false;
            }
        }

        public virtual void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
        {
            if (Pressed)
            {
                Pressed = false;
            }
        }

        public virtual void OnRestorePurchasesComplete()
        {
            if (Pressed)
            {
                Pressed = false;
            }
        }
    }
}
