/*
 * Derives from UiDataStorageNode and declares nothing beyond the base.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeCanvas : UiDataStorageNode
	{
	}
}
