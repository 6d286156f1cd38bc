/*
 * An empty class body over the UiDataStorageNode base.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodePanel : UiDataStorageNode
	{
	}
}
