/*
 * Value node fixed to AspectRatioFitter's aspect mode, adding no members.
 */
using UnityEngine.UI;
namespace DallaVo.Ui
{
	public class UiDataStorageNodeAspectModeValue : UiDataStorageNodeValue<AspectRatioFitter.AspectMode>
	{
	}
}
