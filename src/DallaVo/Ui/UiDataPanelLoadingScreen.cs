/*
 * Panel node holding serialized references to a transition animation node, a canvas node and a
 * tip-text node.
 */
using UnityEngine;




namespace DallaVo.Ui
{
    public class UiDataPanelLoadingScreen : UiDataStorageNodePanel
    {
        public UiDataStorageNodeAnimate mainLoadingTransition;
        public UiDataStorageNodeCanvas canvas;
        public UiDataStorageNodeText tipText;
    }
}
