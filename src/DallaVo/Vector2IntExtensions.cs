using UnityEngine;
namespace DallaVo
{
	public static class Vector2IntExtensions
	{
		/// <summary>
		/// The world position of a grid cell with the grid of cols by rows centred on the origin;
		/// offset moves it onto the cell's centre.
		/// </summary>
		public static Vector3 ToVector3(this Vector2Int coords, int cols, int rows, float height, float offset = 0.5f)
		{
			return new Vector3(coords.x - cols * 0.5f - offset, height, coords.y - rows * 0.5f - offset);
		}
	}
}
