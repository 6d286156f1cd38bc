/*
 * Holds references to the store panel's UI storage nodes: the back button, layout nodes, the page
 * title and lists, product cell parts, cost and currency readouts, purchase and reward buttons, a
 * purchase effect group, and badge and selection toggles. It declares only fields, so filling and
 * reading them happens from outside the class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DallaVo.Ui;

namespace Template
{
	public class UiDataPanelStore : UiDataStorageNodePanel
	{
		public UiDataStorageNodeButton backButton;
		public UiDataStorageNodeAnimate rootAnimate;
		public UiDataStorageNodeTransform gamesSectionTransform;
		public UiDataStorageNodeAspectRatioFitter aspectRatioFitter;
		public UiDataStorageNodeText pageTitle;
		public UiDataStorageNodeText pageSubtitle;
		/// <summary>
		/// Two page lists and a grid list, followed by the product cell and a page-snap node for
		/// scrolling between product pages.
		/// </summary>
		public UiDataStorageNodeList pageListX9;
		public UiDataStorageNodeList pageListX4;
		public UiDataStorageNodeList gridList;
		public UiDataStorageNodeCell productCell;
		public UiDataStorageNodeScrollViewPageSnap productsPageSnap;
		public UiDataStorageNodeMaterialValue unpurchasedProductMaterial;
		public UiDataStorageNodeImage productIcon;
		public UiDataStorageNodeButton productButton;
		public UiDataStorageNodeText productFooter;
		public UiDataStorageNodeText productHeader;
		public UiDataStorageNodeSelectorToggle productHeaderSelector;
		/// <summary>
		/// Chooses among TemplateGameManager.StoreProductState values for a product.
		/// </summary>
		public UiDataStorageNodeSelectorStoreProductState productState;
		public UiDataStorageNodeTransform productTransform;
		public UiDataStorageNodeSelectorToggle costSelector;
		public UiDataStorageNodeNumberText cost;
		/// <summary>
		/// Currency uses a count-text node, unlike the plain number-text nodes used for cost and
		/// reward.
		/// </summary>
		public UiDataStorageNodeNumberCountText currency;
		public UiDataStorageNodeNumberText reward;
		public UiDataStorageNodeButton purchaseButton;
		public UiDataStorageNodeText purchaseText;
		public UiDataStorageNodeButton rewardButton;
		public UiDataStorageNodeText rewardText;
		public UiDataStorageNodeSelectorToggle rewardAvailableSelector;
		public UiDataStorageNodeBounce purchaseBounce;
		/// <summary>
		/// The purchase effect group has a transform, a bounce with its chosen animation value, a
		/// toggle, an animation, an image, a button, product text and a prefab.
		/// </summary>
		public UiDataStorageNodeTransform purchaseEffectTransform;
		public UiDataStorageNodeBounce purchaseEffectBounce;
		public UiDataStorageNodeBounceAnimationValue purchaseEffectBounceAnimation;
		public UiDataStorageNodeSelectorToggle purchaseEffectSelector;
		public UiDataStorageNodeAnimate purchaseEffectAnimation;
		public UiDataStorageNodeImage purchaseEffectImage;
		public UiDataStorageNodeButton purchaseEffectButton;
		public UiDataStorageNodeText puchaseEffectProductText;
		public UiDataStorageNodePrefab purchaseEffectPrefab;
		public UiDataStorageNodeSelectorToggle purchaseBadgeSelector;
		public UiDataStorageNodeNumberText purchaseBadgeText;
		public UiDataStorageNodeSelectorToggle productSelectSelector;
		public UiDataStorageNodeText productSelectText;
	}
}
