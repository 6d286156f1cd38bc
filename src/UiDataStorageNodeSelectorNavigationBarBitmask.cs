/*
 * Bitmask selector whose ButtonId flags name the main menu's navigation buttons.
 */
using DallaVo.Ui;

public class UiDataStorageNodeSelectorNavigationBarBitmask:
	UiDataStorageNodeSelectorBitmaskEnumeration<UiDataStorageNodeSelectorNavigationBarBitmask.ButtonId>
{
	public enum ButtonId
	{
		None			= 0,
		NoAds			= 1<<0,

		Leaderboards	= 1<<2,
		Like			= 1<<3,
		Upload			= 1<<4,
		Rate			= 1<<5,

		StoreBasic		= 1<<6,
		StorePremium	= 1<<7,
		StoreEnvironment= 1<<8,
		Reward			= 1<<9,

		Settings		=	1<<10,
		StoreCombined	=	1<<11,
		StoreSpecial	=	1<<12,
		/// <summary>
		/// StoreSpecial*2-1 is 4096*2-1 = 8191, which sets bits 0 through 12.
		/// </summary>
		All				= (StoreSpecial*2)-1,
	}	
}
