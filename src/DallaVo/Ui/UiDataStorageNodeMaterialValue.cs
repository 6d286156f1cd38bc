/*
 * Adds nothing to UiDataStorageNode; the class body is empty.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeMaterialValue : UiDataStorageNode
	{
	}
}
