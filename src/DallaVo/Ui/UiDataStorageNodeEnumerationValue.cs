/*
 * Generic value node for T, adding no members to UiDataStorageNodeValue<T>.
 */
namespace DallaVo.Ui
{
	public class UiDataStorageNodeEnumerationValue<T> : UiDataStorageNodeValue<T>
	{
	}
}
