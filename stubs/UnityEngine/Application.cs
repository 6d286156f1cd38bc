// Stand-in for the Unity engine: the application state.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;
    }
}
