namespace DallaVo
{
	public static class IntExtensions
	{
		/// <summary>
		/// True when every bit of flag is set in value.
		/// </summary>
		public static bool HasByte(this int value, int flag)
		{
			return (value & flag) == flag;
		}
	}
}
