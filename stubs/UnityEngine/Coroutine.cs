// Stand-in for the Unity engine: coroutine handles and the yield instructions the scripts use.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal long m_ResumeFrame;
        internal bool m_AtEndOfFrame;
        internal Func<bool> m_Until;
        internal Coroutine m_WaitFor;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine in the first frame (after the current one) in which predicate returns true.</summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }
    }
}
