/*
 * Selector node that switches on a RuntimeConfiguration.BannerSetting enumeration value.
 */
using DallaVo.Ui;

namespace Template
{
	public class UiDataStorageNodeSelectorBannerSetting : 
		UiDataStorageNodeSelectorEnumeration<RuntimeConfiguration.BannerSetting>
	{
	}
}
