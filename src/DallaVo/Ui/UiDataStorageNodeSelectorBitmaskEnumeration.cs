namespace DallaVo.Ui
{
	/// <summary>
	/// Selects by a mask of T's flags, so several can hold at once.
	/// </summary>
	public class UiDataStorageNodeSelectorBitmaskEnumeration<T> : UiDataStorageNode
	{
	}
}
