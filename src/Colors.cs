/*
 * Serializable holder for a paint color, a water color, and seven named color values.
 */
using UnityEngine;
[System.Serializable]
public class Colors
{
	public enum colorNames
	{
		Fuscia = 0,
		Orange = 1,
		Green = 2,
		LightBlue = 3,
		Purple = 4,
		Pink = 5,
		Blue = 6
	}
	/// <summary>
	/// Field initializers give the defaults; serialized data can override them.
	/// </summary>
	public Color PaintColor = Color.white;
	public Color WaterColor = Color.blue;
}
