using UnityEngine;
namespace DallaVo
{
	public static class HapticFeedback
	{
		public enum ImpactStyle
		{
			Light,
			Medium,
			Heavy,
		}

		/// <summary>
		/// The settings toggle; while false no impact vibrates.
		/// </summary>
		public static bool enabled = true;

		/// <summary>
		/// The device has one vibration, so every style gives the same one.
		/// </summary>
		public static void ImpactVibrate(ImpactStyle style)
		{
			if (enabled)
			{
				Handheld.Vibrate();
			}
		}
	}
}
