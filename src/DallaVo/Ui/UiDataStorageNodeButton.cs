/*
 * A UiDataStorageNode subclass that declares no members of its own.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeButton : UiDataStorageNode
	{
	}
}
