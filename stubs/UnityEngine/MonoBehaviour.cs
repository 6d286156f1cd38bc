// Stand-in for the Unity engine: the base of game scripts (Awake, Start and Update are found by name), with Invoke
// by method name and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_Pending;

        /// <summary>Calls the method of that name (any visibility, no parameters) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName) => EngineHost.IsInvoking(this, methodName);

        /// <summary>Runs the routine at once up to its first yield; null (with an error log) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }
    }
}
