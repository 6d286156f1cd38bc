/*
 * A storage node type that adds nothing to its UiDataStorageNode base.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeTransform : UiDataStorageNode
	{
	}
}
