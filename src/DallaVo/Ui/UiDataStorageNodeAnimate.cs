/*
 * Adds no members to UiDataStorageNode; only the type itself differs.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeAnimate : UiDataStorageNode
	{
	}
}
