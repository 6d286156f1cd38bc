using UnityEngine;
namespace DallaVo
{
	public static class ColorExtensions
	{
		/// <summary>
		/// Multiply gives the product of each component.
		/// </summary>
		public static Color ProcessColor(this Color color, Color other, ColorMode mode)
		{
			switch (mode)
			{
				case ColorMode.Multiply:
					return new Color(color.r * other.r, color.g * other.g, color.b * other.b, color.a * other.a);
			}
			return color;
		}

		public static Color ToAlpha(this Color color, float alpha)
		{
			return new Color(color.r, color.g, color.b, alpha);
		}

		/// <summary>
		/// The colour halfway between the two.
		/// </summary>
		public static Color Mix(this Color color, Color other)
		{
			return new Color((color.r + other.r) * 0.5f, (color.g + other.g) * 0.5f, (color.b + other.b) * 0.5f, (color.a + other.a) * 0.5f);
		}
	}
}
