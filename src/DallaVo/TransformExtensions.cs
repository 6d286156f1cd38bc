using System.Collections.Generic;
using UnityEngine;
namespace DallaVo
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Destroy is not allowed in edit mode, hence DestroyImmediate there. The children are
		/// listed first, as DestroyImmediate takes them out of the hierarchy at once.
		/// </summary>
		public static void DestroyChildren(this Transform transform)
		{
			List<GameObject> children = new List<GameObject>();
			for (int i = 0; i < transform.childCount; i++)
			{
				children.Add(transform.GetChild(i).gameObject);
			}

			foreach (GameObject child in children)
			{
				if (Application.isPlaying)
				{
					Object.Destroy(child);
				}
				else
				{
					Object.DestroyImmediate(child);
				}
			}
		}
	}
}
