/*
 * An empty UiDataStorageNode subclass; the base supplies everything.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeCanvasGroup : UiDataStorageNode
	{
	}
}
