/*
 * A UiDataStorageNode subclass with no members of its own.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeScrollViewPageSnap : UiDataStorageNode
	{
	}
}
