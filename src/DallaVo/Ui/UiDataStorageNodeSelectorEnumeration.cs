namespace DallaVo.Ui
{
	/// <summary>
	/// Selects by one value of T at a time.
	/// </summary>
	public class UiDataStorageNodeSelectorEnumeration<T> : UiDataStorageNode
	{
	}
}
