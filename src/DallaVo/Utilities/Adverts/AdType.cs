/*
 * Three advert kinds, each shown its own way by the advert platform.
 */
namespace DallaVo.Utilities.Adverts
{
	public enum AdType
	{
		Banner,
		Interstitial,
		VideoReward,
	}
}
