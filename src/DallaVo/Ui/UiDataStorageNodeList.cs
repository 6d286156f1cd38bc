/*
 * Empty subclass of UiDataStorageNode; it declares nothing of its own.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeList : UiDataStorageNode
	{
	}
}
