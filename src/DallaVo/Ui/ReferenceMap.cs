using System.Collections.Generic;
using UnityEngine;
namespace DallaVo.Ui
{
	/// <summary>
	/// Originals and the objects that replace them, e.g. a node and its copy in a cloned panel.
	/// </summary>
	public class ReferenceMap
	{
		readonly Dictionary<Object, Object> replacements = new Dictionary<Object, Object>();

		public void Add(Object original, Object replacement)
		{
			replacements[original] = replacement;
		}

		/// <summary>
		/// Replaces reference with its replacement when the map holds one; leaves it otherwise.
		/// </summary>
		public void TryRemap<T>(ref T reference) where T : Object
		{
			Object replacement;
			if (reference != null && replacements.TryGetValue(reference, out replacement))
			{
				reference = (T)replacement;
			}
		}
	}
}
