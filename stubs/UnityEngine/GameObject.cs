// Stand-in for the Unity engine: game objects, their components and their active state.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube = 3
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_IsPrefabAsset;
        Transform m_Transform;
        bool m_ActiveSelf = true;
        string m_Name;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            EngineHost.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        internal override string GetName() => m_Name;

        internal override void SetName(string value) => m_Name = value;

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.m_Parent;
                return m_ActiveSelf && (parent is null || parent.m_GameObject.activeInHierarchy);
            }
        }

        /// <summary>Out of the scene when its root is a prefab asset made by EngineHost.CreatePrefab.</summary>
        internal bool IsInScene
        {
            get
            {
                Transform t = m_Transform;
                while (!(t.m_Parent is null))
                {
                    t = t.m_Parent;
                }
                return !t.m_GameObject.m_IsPrefabAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            // No OnEnable or OnDisable is sent here, unlike Unity, which sends them to the scripts
            // whose active state changes.
            EngineHost.Refresh(this);
        }

        internal void SetActiveSilently(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>A cube: a MeshRenderer with its own default material and a BoxCollider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity's cube also carries a MeshFilter holding the cube mesh; this one gets only the
            // renderer and the collider.
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Default-Material" };
            go.AddComponent<BoxCollider>();
            return go;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// A script added in the scene gets its Awake at the start of the next frame, so the host can set its
        /// fields first. UI components turn a plain Transform into a RectTransform.
        /// </summary>
        internal Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform))
                {
                    MakeRectTransform();
                }
                return m_Transform;
            }
            if (NeedsRectTransform(componentType))
            {
                MakeRectTransform();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.AddBehaviour(behaviour, true);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        static bool NeedsRectTransform(Type type)
        {
            return typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type)
                || typeof(HorizontalLayoutGroup).IsAssignableFrom(type) || typeof(AspectRatioFitter).IsAssignableFrom(type)
                || typeof(Canvas).IsAssignableFrom(type);
        }

        void MakeRectTransform()
        {
            Transform old = m_Transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rect = new RectTransform();
            rect.m_GameObject = this;
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.m_Parent = old.m_Parent;
            rect.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rect.m_Children)
            {
                child.m_Parent = rect;
            }
            if (!(old.m_Parent is null))
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            m_Components[m_Components.IndexOf(old)] = rect;
            m_Transform = rect;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false, true);
            return found.ToArray();
        }

        /// <summary>Depth first from this object; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, !includeInactive, false);
            return found.Count > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, !includeInactive, false);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool activeOnly, bool selfOnly)
        {
            if (activeOnly && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in m_Components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.Collect(found, activeOnly, false);
            }
        }
    }
}
