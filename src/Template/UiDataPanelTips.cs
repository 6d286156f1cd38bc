/*
 * Holds references to the tips overlay's nodes: a canvas and canvas group, a tap button, title and
 * body text, page number and count, and toggles for title and page.
 */
using UnityEngine;
using DallaVo.Ui;

namespace Template
{
	public class UiDataPanelTips : UiDataStorageNodePanel
	{
		public UiDataStorageNodeCanvas rootCanvas;
		public UiDataStorageNodeCanvasGroup rootCanvasGroup;
		public UiDataStorageNodeButton tapButton;
		public UiDataStorageNodeText titleText;
		public UiDataStorageNodeText bodyText;
		public UiDataStorageNodeNumberText pageNumber;
		public UiDataStorageNodeNumberText pageCount;
		public UiDataStorageNodeSelectorToggle titleSelector;
		public UiDataStorageNodeSelectorToggle pageSelector;
	}
}
