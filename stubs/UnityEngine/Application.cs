// Stand-in for the Unity engine: the application state.
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;

        /// <summary>The running program's name, taken from its entry assembly.</summary>
        public static string identifier => Assembly.GetEntryAssembly()?.GetName().Name;
    }
}
