/*
 * A UiDataStorageNode subclass with an empty body.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeImageSequence : UiDataStorageNode
	{
	}
}
