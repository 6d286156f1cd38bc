namespace DallaVo.Ui
{
	/// <summary>
	/// A value of T that other nodes share by reference.
	/// </summary>
	public class UiDataStorageNodeValue<T> : UiDataStorageNode
	{
	}
}
