/*
 * A UiDataStorageNode subclass that declares no members itself.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeText : UiDataStorageNode
	{
	}
}
