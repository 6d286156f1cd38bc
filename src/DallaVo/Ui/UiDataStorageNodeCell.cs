/*
 * Subclass of UiDataStorageNode with no fields, properties or methods.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeCell : UiDataStorageNode
	{
	}
}
