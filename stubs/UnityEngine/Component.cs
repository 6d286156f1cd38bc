// Stand-in for the Unity engine: components (Component) and components that can be switched off (Behaviour).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        internal override string GetName() => m_GameObject.name;

        internal override void SetName(string value) => m_GameObject.name = value;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                // Toggling sends no OnEnable or OnDisable here, unlike Unity; Refresh can only run
                // an Awake that is due.
                if (this is MonoBehaviour behaviour)
                {
                    EngineHost.Refresh(behaviour);
                }
            }
        }

        internal bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }
}
