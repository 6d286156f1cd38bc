// Stand-in for Unity UI: selectable controls (Selectable, Button, Toggle); the host presses them by calling onClick.Invoke().
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField]
        bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            // Setting isOn here raises no event, unlike Unity's Toggle, whose isOn setter invokes
            // onValueChanged.
            set => m_IsOn = value;
        }
    }
}
