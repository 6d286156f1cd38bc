/*
 * Bitmask selector over TemplateGameManager.ContinueButton flags, allowing several at once.
 */
using DallaVo.Ui;

namespace Template
{
	public class UiDataStorageNodeSelectorContinueState : 
		UiDataStorageNodeSelectorBitmaskEnumeration<TemplateGameManager.ContinueButton>
	{
	}
}
