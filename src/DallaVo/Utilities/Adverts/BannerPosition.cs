/*
 * Declares no named positions, so a value here is a bare number, zero by default.
 */
namespace DallaVo.Utilities.Adverts
{
	public enum BannerPosition
	{
	}
}
