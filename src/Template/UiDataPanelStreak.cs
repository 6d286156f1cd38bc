/*
 * Holds references to the streak panel's UI storage nodes: the back, streak and upload buttons,
 * layout nodes, page and grid lists, and a game cell with a day count, an icon loaded through a
 * URL node, a high score, a button and a played toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using DallaVo.Ui;

namespace Template
{
	public class UiDataPanelStreak : UiDataStorageNodePanel
	{
		public UiDataStorageNodeButton backButton;
		public UiDataStorageNodeButton streakButton;
		public UiDataStorageNodeButton uploadButton;
		public UiDataStorageNodeTransform gamesSectionTransform;
		public UiDataStorageNodeAspectRatioFitter aspectRatioFitter;
		public UiDataStorageNodeList pageList;
		public UiDataStorageNodeList gridList;
		public UiDataStorageNodeCell gameCell;
		public UiDataStorageNodeNumberText streakDayCount;
		public UiDataStorageNodeText streakDaysText;
		public UiDataStorageNodeImageUrl gameIcon;
		public UiDataStorageNodeNumberText gameHighScore;
		public UiDataStorageNodeButton gameButton;
		public UiDataStorageNodeSelectorToggle gamePlayedToggle;
	}
}
