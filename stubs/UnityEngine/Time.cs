// Stand-in for the Unity engine: frame time, advanced by EngineHost.Step in fixed steps.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => EngineHost.FixedStep;

        public static float time => EngineHost.time;
    }
}
