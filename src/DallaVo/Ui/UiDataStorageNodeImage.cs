/*
 * Declares no members; all it has comes from UiDataStorageNode.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeImage : UiDataStorageNode
	{
	}
}
