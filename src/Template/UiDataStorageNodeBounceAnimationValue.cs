/*
 * Storage node holding one UiDataStorageNodeBounce.Animation enumeration value.
 */
using UnityEngine;
using DallaVo.Ui;

namespace Template
{
	public class UiDataStorageNodeBounceAnimationValue : 
		UiDataStorageNodeEnumerationValue<UiDataStorageNodeBounce.Animation>
	{

	}
}
