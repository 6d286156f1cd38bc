/*
 * Declares nothing; every member comes from UiDataStorageNode.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeRawText : UiDataStorageNode
	{
	}
}
