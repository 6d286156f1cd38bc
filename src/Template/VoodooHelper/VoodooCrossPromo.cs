/*
 * Keeps a separately instantiated cross-promo canvas aligned with a placeholder rect on this
 * object's canvas, and shows or hides the promo through VoodooSauce. Start creates the promo
 * canvas, and each Update then copies the placeholder's screen position onto the promo's first
 * child.
 */
using UnityEngine;
using UnityEngine.UI;
using Voodoo.Sauce.Internal;
using DallaVo.Ui;

namespace Template.VoodooHelper
{
    public class VoodooCrossPromo : MonoBehaviour
    {
        [SerializeField] private Canvas canvas;
        [SerializeField] private RectTransform rectTransform;

        [SerializeField] private Canvas canvasCrossPromoPrefab;

        private Canvas canvasCrossPromo;
        private RectTransform voodooCrossPromo;

        protected virtual void Start()
        {
            canvasCrossPromo = Instantiate(canvasCrossPromoPrefab);
            // The promo canvas's first child is the rect that gets moved. If that child isn't a
            // RectTransform, the cast leaves this null.
            voodooCrossPromo = canvasCrossPromo.transform.GetChild(0) as RectTransform;
        }

        public void Show(bool show = true)
        {
            if (show)
            {
                VoodooSauce.ShowCrossPromo(null, null);
            }
            else
            {
                VoodooSauce.HideCrossPromo();
            }
        }

        protected virtual void Update()
        {
            var pivot = rectTransform.pivot;
            var position = rectTransform.GetScreenPosition(canvas, pivot);

            voodooCrossPromo.SetScreenPosition(canvasCrossPromo, position, pivot);
        }
    }
}
