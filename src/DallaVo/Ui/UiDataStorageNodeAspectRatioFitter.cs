/*
 * Stores an aspect mode and a float aspect ratio; the mode value may point at a separate
 * aspect-mode node, exposed as its Reference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace DallaVo.Ui
{
	public class UiDataStorageNodeAspectRatioFitter : UiDataStorageNode
	{
		[Serializable]
		public class AspectModeValue : EnumerationValue<AspectRatioFitter.AspectMode>
		{
			[SerializeField]
			protected UiDataStorageNodeAspectModeValue referenceValue;

			protected override UiDataStorageNodeValue<AspectRatioFitter.AspectMode> Reference
			{
				get
				{
					return referenceValue;
				}
			}

			/// <summary>
			/// Passes the serialized field by ref so the map can replace the linked node in place.
			/// </summary>
			public override void RemapReference(ReferenceMap referenceMap)
			{
				referenceMap.TryRemap(ref referenceValue);
			}
		}

		public AspectModeValue aspectMode;

		public FloatValue aspectRatio;
	}
}
