/*
 * A UiDataStorageNode subclass declaring no members beyond the base.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeNumberCountText : UiDataStorageNode
	{
	}
}
