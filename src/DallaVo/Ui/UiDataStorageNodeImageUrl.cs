/*
 * Derives from UiDataStorageNode without adding any fields or methods.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeImageUrl : UiDataStorageNode
	{
	}
}
