// Stand-in for the Unity engine: the player loop, driven by the host (tests, the example) frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Time.deltaTime of every frame.</summary>
        public static float FixedStep = 1f / 30f;

        sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public long Order;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_Pending = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static double s_Time;
        static long s_Frame;
        static long s_InvokeOrder;

        internal static float time => (float)s_Time;

        /// <summary>
        /// Destroys every scene object and prefab, sets Time.time to 0, clears the input and drops pending
        /// invokes, coroutines and destroys.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects)
            {
                go.m_Destroyed = true;
                foreach (Component component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Pending.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_ToDestroy.Clear();
            s_Time = 0;
            s_Frame = 0;
            Input.Reset();
        }

        /// <summary>
        /// An asset: out of the scene (no Awake/Start/Update, not found by FindObjectOfType) until instantiated.
        /// Objects SetParent'ed under it are part of the asset.
        /// </summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            GameObject prefab = new GameObject(name, components);
            prefab.m_IsPrefabAsset = true;
            return prefab;
        }

        /// <summary>
        /// Runs frames: pending Awake, Start, Update, coroutines, invokes, deferred Destroy,
        /// WaitForEndOfFrame.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                s_Frame++;
                // Time advances by exactly FixedStep each frame, so runs repeat frame for frame,
                // unlike Unity, where frame time follows the real clock.
                s_Time += FixedStep;
                Input.BeginFrame();

                List<MonoBehaviour> pending = s_Pending;
                s_Pending = new List<MonoBehaviour>();
                foreach (MonoBehaviour behaviour in pending)
                {
                    behaviour.m_Pending = false;
                }
                foreach (MonoBehaviour behaviour in pending)
                {
                    Refresh(behaviour);
                }

                // Only Awake, Start and Update are sent, here and in Refresh. Unity also sends
                // OnEnable, OnDisable, FixedUpdate, LateUpdate and OnDestroy, which scripts here
                // never receive, not even when they or their objects are destroyed.
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (behaviour.m_Awoken && !behaviour.m_Started && IsRunning(behaviour))
                    {
                        behaviour.m_Started = true;
                        // A Start that returns IEnumerator is only called here and its result is
                        // dropped, so its iterator body never runs, whereas Unity starts such a
                        // Start as a coroutine.
                        Call(behaviour, "Start");
                    }
                }
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (behaviour.m_Started && IsRunning(behaviour))
                    {
                        Call(behaviour, "Update");
                    }
                }

                RunCoroutines(false);
                RunInvokes();
                while (s_ToDestroy.Count > 0)
                {
                    Object[] doomed = s_ToDestroy.ToArray();
                    s_ToDestroy.Clear();
                    foreach (Object obj in doomed)
                    {
                        DestroyNow(obj);
                    }
                }
                RunCoroutines(true);
                Input.EndFrame();

                s_GameObjects.RemoveAll(go => go.m_Destroyed);
                s_Behaviours.RemoveAll(behaviour => behaviour.m_Destroyed);
                s_Coroutines.RemoveAll(coroutine => coroutine.m_Done);
                s_Invokes.RemoveAll(invocation => invocation.Owner.m_Destroyed);
            }
        }

        public static void RunSeconds(float seconds)
        {
            Step((int)Math.Ceiling(seconds / FixedStep - 1e-4));
        }

        /// <summary>Steps until condition is true (checked before each frame); false on timeout.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = s_Time + maxSeconds;
            while (!condition())
            {
                if (s_Time >= end - 1e-6)
                {
                    return false;
                }
                Step();
            }
            return true;
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.isActiveAndEnabled && behaviour.m_GameObject.IsInScene;
        }

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour, bool pending)
        {
            s_Behaviours.Add(behaviour);
            if (pending)
            {
                behaviour.m_Pending = true;
                s_Pending.Add(behaviour);
            }
        }

        internal static IEnumerable<T> FindObjects<T>(bool includeInactive) where T : Object
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !go.IsInScene || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (go is T found)
                {
                    yield return found;
                }
                foreach (Component component in go.m_Components.ToArray())
                {
                    if (component is T match && !component.m_Destroyed)
                    {
                        yield return match;
                    }
                }
            }
        }

        /// <summary>Brings the scripts of go and its children in line with their active state: Awake, and coroutines stopped while inactive.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Refresh(behaviour);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Refresh(child.m_GameObject);
            }
        }

        internal static void Refresh(MonoBehaviour behaviour)
        {
            if (behaviour.m_Destroyed)
            {
                return;
            }
            GameObject go = behaviour.m_GameObject;
            if (!behaviour.m_Awoken && !behaviour.m_Pending && go.activeInHierarchy && go.IsInScene)
            {
                behaviour.m_Awoken = true;
                Call(behaviour, "Awake");
                if (behaviour.m_Destroyed)
                {
                    return;
                }
            }
            if (!go.activeInHierarchy || !go.IsInScene)
            {
                StopCoroutines(behaviour);
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo method))
            {
                return method;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
            {
                method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            }
            s_Methods[(type, name)] = method;
            return method;
        }

        /// <summary>Calls a message method if the script has one; exceptions are logged, as Unity does.</summary>
        static object Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj)
            {
                s_ToDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform transform)
            {
                Debug.LogError($"Can't destroy Transform component of '{transform.name}'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    StopCoroutines(behaviour);
                }
                component.m_GameObject.m_Components.Remove(component);
                component.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(root, all);
            foreach (GameObject go in all)
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        StopCoroutines(behaviour);
                    }
                }
            }
            Transform parent = root.transform.m_Parent;
            if (!(parent is null))
            {
                parent.m_Children.Remove(root.transform);
            }
            foreach (GameObject go in all)
            {
                go.m_Destroyed = true;
                foreach (Component component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
            }
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectTree(child.m_GameObject, all);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            s_Invokes.Add(new Invocation { Owner = owner, Method = methodName, Due = s_Time + delay, Order = s_InvokeOrder++ });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && i.Method == methodName);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return s_Invokes.Any(i => ReferenceEquals(i.Owner, owner) && i.Method == methodName);
        }

        static void RunInvokes()
        {
            List<Invocation> due = s_Invokes.Where(i => i.Due <= s_Time + 1e-6).OrderBy(i => i.Due).ThenBy(i => i.Order).ToList();
            foreach (Invocation invocation in due)
            {
                if (!s_Invokes.Remove(invocation))
                {
                    continue;
                }
                MonoBehaviour owner = invocation.Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo method = FindMethod(owner.GetType(), invocation.Method);
                if (method == null)
                {
                    Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{invocation.Method} couldn't be called.");
                    continue;
                }
                try
                {
                    method.Invoke(owner, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_Coroutines)
            {
                if (ReferenceEquals(coroutine.m_Owner, owner))
                {
                    coroutine.m_Done = true;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_AtEndOfFrame != endOfFrame)
                {
                    continue;
                }
                MonoBehaviour owner = coroutine.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
                {
                    coroutine.m_Done = true;
                    continue;
                }
                if (!endOfFrame)
                {
                    if (coroutine.m_ResumeFrame > s_Frame || (coroutine.m_WaitFor != null && !coroutine.m_WaitFor.m_Done))
                    {
                        continue;
                    }
                    if (coroutine.m_Until != null)
                    {
                        bool ready;
                        try
                        {
                            ready = coroutine.m_Until();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                            coroutine.m_Done = true;
                            continue;
                        }
                        if (!ready)
                        {
                            continue;
                        }
                    }
                }
                Advance(coroutine);
            }
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine.m_AtEndOfFrame = false;
            coroutine.m_Until = null;
            coroutine.m_WaitFor = null;
            bool more;
            try
            {
                more = coroutine.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || coroutine.m_Done)
            {
                coroutine.m_Done = true;
                return;
            }
            coroutine.m_ResumeFrame = s_Frame + 1;
            switch (coroutine.m_Routine.Current)
            {
                case WaitForEndOfFrame _:
                    coroutine.m_AtEndOfFrame = true;
                    break;
                case WaitUntil waitUntil:
                    coroutine.m_Until = waitUntil.m_Predicate;
                    break;
                case Coroutine inner:
                    coroutine.m_WaitFor = inner;
                    break;
                case IEnumerator nested:
                    coroutine.m_WaitFor = StartCoroutine(coroutine.m_Owner, nested);
                    break;
            }
        }
    }
}
