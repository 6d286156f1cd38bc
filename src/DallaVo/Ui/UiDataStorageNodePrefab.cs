/*
 * UiDataStorageNode subclass that adds no fields, properties or methods.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodePrefab : UiDataStorageNode
	{
	}
}
