/*
 * Bitmask selector over TemplateGameManager.SettingsAvailability flags, allowing combined values.
 */
using DallaVo.Ui;

namespace Template
{
	public class UiDataStorageNodeSelectorSettingsAvailability : 
		UiDataStorageNodeSelectorBitmaskEnumeration<TemplateGameManager.SettingsAvailability>
	{
	}
}
