/*
 * A MonoBehaviour with no members, which most UI node classes here derive from.
 */
using UnityEngine;
namespace DallaVo.Ui
{
	public class UiDataStorageNode : MonoBehaviour
	{
	}
}
