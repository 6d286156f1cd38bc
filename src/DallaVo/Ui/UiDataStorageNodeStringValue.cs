/*
 * Empty subclass; UiDataStorageNode provides all it has.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeStringValue : UiDataStorageNode
	{
	}
}
