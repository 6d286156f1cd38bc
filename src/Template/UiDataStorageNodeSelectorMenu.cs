/*
 * Selector node that switches on a TemplateGameManager.MenuState enumeration value.
 */
using DallaVo.Ui;

namespace Template
{
	public class UiDataStorageNodeSelectorMenu : 
		UiDataStorageNodeSelectorEnumeration<TemplateGameManager.MenuState>
	{
	}
}
