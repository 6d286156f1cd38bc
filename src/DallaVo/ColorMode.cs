/*
 * The ways ProcessColor combines two colours; Multiply is the only one.
 */
namespace DallaVo
{
	public enum ColorMode
	{
		Multiply,
	}
}
