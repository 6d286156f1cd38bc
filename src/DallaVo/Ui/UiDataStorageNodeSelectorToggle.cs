/*
 * Derives from UiDataStorageNode and leaves its class body empty.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeSelectorToggle : UiDataStorageNode
	{
	}
}
