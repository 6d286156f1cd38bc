namespace DallaVo.Utilities.Adverts
{
	/// <summary>
	/// Drives an IAdvertPlatform; the platform receives it in Initialise.
	/// </summary>
	public class AdvertManager
	{
	}
}
