namespace DallaVo
{
	/// <summary>
	/// Marks a type whose messages the debug log groups by type.
	/// </summary>
	public interface IDebugLogType
	{
	}
}
