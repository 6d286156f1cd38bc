// Stand-in for the Unity engine: an animator that only keeps its bool parameters and the triggers fired.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        /// <summary>Every SetTrigger appends its name; the host clears the list.</summary>
        [NonSerialized]
        public List<string> FiredTriggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name)
        {
            FiredTriggers.Add(name);
        }
    }
}
