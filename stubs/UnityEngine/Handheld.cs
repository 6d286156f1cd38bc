// Stand-in for the Unity engine: the device's vibration motor, which here only counts.
namespace UnityEngine
{
    public static class Handheld
    {
        public static int VibrateCount;

        public static void Vibrate()
        {
            VibrateCount++;
        }
    }
}
