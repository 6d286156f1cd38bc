namespace DallaVo.Utilities.Adverts
{
	/// <summary>
	/// The kind of id a test device is registered with.
	/// </summary>
	public enum AdTestDeviceType
	{
	}
}
