/*
 * Derives from UiDataStorageNode with no members of its own.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeNumberText : UiDataStorageNode
	{
	}
}
