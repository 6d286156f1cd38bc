/*
 * Selector node that switches on a TemplateGameManager.StoreProductState enumeration value.
 */
using DallaVo.Ui;

namespace Template
{
	public class UiDataStorageNodeSelectorStoreProductState : 
		UiDataStorageNodeSelectorEnumeration<TemplateGameManager.StoreProductState>
	{
	}
}
