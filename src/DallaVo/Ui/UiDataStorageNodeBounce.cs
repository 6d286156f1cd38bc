namespace DallaVo.Ui
{
	public class UiDataStorageNodeBounce : UiDataStorageNode
	{
		/// <summary>
		/// The bounce styles, chosen through a value node rather than fixed on the bounce.
		/// </summary>
		public enum Animation
		{
		}
	}
}
