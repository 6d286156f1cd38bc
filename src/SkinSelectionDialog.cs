/*
 * Drives a paged skin picker backed by the skin controller. The first Show builds one preview
 * image per skin under the scroll content, and later calls only refresh which previews are
 * selectable. Either path then starts a coroutine that jumps the scroll view to the active skin's
 * page with smoothing turned off. The arrow buttons move the active page, and RefreshButtons keeps
 * the arrows, select button, skin name and label in step with that page. ApplySkin applies the
 * skin on the shown page and closes the dialog.
 */
using DallaVo.Ui;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class SkinSelectionDialog : MonoBehaviour
{
	[SerializeField] RectTransform scrollViewContent;

	[SerializeField] CanvasGroup selectButtonGroup;

	[SerializeField] Button leftButton;
	[SerializeField] Button rightButton;

	[SerializeField] TextMeshProUGUI skinName;
	[SerializeField] TextMeshProUGUI buttonLabel;

	[SerializeField] Image[] paintImages;

	Animator animator;

	SkinUnlockController skinUnlockController;
	ScrollViewPageSnap scrollView;

	void Start()
	{
		animator = GetComponentInChildren<Animator>();
		scrollView = GetComponentInChildren<ScrollViewPageSnap>();
	}

	public void Show(SkinUnlockController skinUnlockController)
	{
		// A null controller marks the first call, so previews are built once; RefreshScrollView
		// later indexes previews by skin position and relies on the ones built here.
		if (this.skinUnlockController == null)
		{
			this.skinUnlockController = skinUnlockController;
			BuildScrollView();
		}
		else
			RefreshScrollView();

		foreach (Image paintImage in paintImages)
		{
			paintImage.color = LevelController.CurrentLevel.PaintColor;
		}

		animator.SetBool("Skin_Selector", true);

		RefreshButtons();
	}

	public void Hide()
	{
		animator.SetBool("Skin_Selector", false);
	}

	public void ApplySkin()
	{
		skinUnlockController.ApplySkin(skinUnlockController.GetSkinByIndex(scrollView.ActivePage));
		Hide();
	}

	public void LeftButtonPressed()
	{
		// The page moves before the bound check; RefreshButtons then recomputes both arrow states
		// from the new page.
		if (--scrollView.ActivePage == 0)
			leftButton.interactable = false;
		rightButton.interactable = true;
		RefreshButtons();
	}

	public void RightButtonPressed()
	{
		if (++scrollView.ActivePage == scrollView.PageCount - 1)
			rightButton.interactable = false;
		leftButton.interactable = true;
		RefreshButtons();
	}

	void RefreshButtons()
	{
		// The skin already in use hides and disables the select button; any other skin shows it,
		// clickable only if unlocked.
		if (scrollView.ActivePage == skinUnlockController.GetActiveSkinIndex())
		{
			selectButtonGroup.alpha = 0;
			selectButtonGroup.interactable = false;
		}
		else
		{
			selectButtonGroup.alpha = 1;
			selectButtonGroup.interactable = skinUnlockController.GetIsSkinUnlocked(scrollView.ActivePage);
		}

		leftButton.interactable = scrollView.ActivePage > 0;
		rightButton.interactable = scrollView.ActivePage < scrollView.PageCount - 1;

		skinName.text = skinUnlockController.GetSkinByIndex(scrollView.ActivePage).Name;
		// Unlocked skins get the select label, and locked ones get the level text with the skin's
		// unlock level filled in, so a skin unlocking at 5 shows 5 in that format.
		buttonLabel.text = skinUnlockController.GetIsSkinUnlocked(scrollView.ActivePage) ? UIController.Translate("loc_game_select") : string.Format(UIController.Translate("loc_game_level"), skinUnlockController.GetSkinByIndex(scrollView.ActivePage).UnlockLevel);
	}

	void BuildScrollView()
	{
		// Clears the existing children of the content, walking the indexes from last to first.
		int i = scrollViewContent.childCount;
		while(--i >= 0)
		{
			Destroy(scrollViewContent.GetChild(i).gameObject);
		}

		var skins = skinUnlockController.GetAllSkins();
		for (int j = 0; j < skins.Count; j++)
		{
			var preview = new GameObject("preview").AddComponent<Image>();
			preview.sprite = Instantiate(skins[j].Preview);
			preview.transform.parent = scrollViewContent;
			preview.raycastTarget = false;
			(preview.transform as RectTransform).pivot = new Vector2(0, 0);
			(preview.transform as RectTransform).sizeDelta = (scrollView.transform as RectTransform).sizeDelta;
			(preview.transform as RectTransform).localScale = (scrollView.transform as RectTransform).localScale;
			// The Selectable's interactable flag mirrors the unlock state; RefreshScrollView
			// updates it on later shows.
			var selectable = preview.gameObject.AddComponent<Selectable>();
			selectable.interactable = skinUnlockController.GetIsSkinUnlocked(skins[j]);
		}

		StartCoroutine(SetActivePage());
	}

	IEnumerator SetActivePage()
	{
		// Defers the page jump by two frame ends, after the previews added in BuildScrollView
		// exist under the content.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		float smoothing = scrollView.smoothing;
		scrollView.smoothing = 0; // disable smoothing so the scroll view doesn't animate when we set it
		scrollView.ActivePage = skinUnlockController.GetActiveSkinIndex();
		RefreshButtons();
		// Smoothing stays off until one more frame end so the jump completes before it is
		// restored.
		yield return new WaitForEndOfFrame();
		scrollView.smoothing = smoothing; // renable smoothing
	}

	void RefreshScrollView()
	{
		var skins = skinUnlockController.GetAllSkins();
		for (int i = 0; i < skins.Count; i++)
		{
			// Child i is taken as the preview of skin i, matching the order BuildScrollView
			// created them in.
			var skinSelectable = scrollViewContent.GetChild(i).GetComponent<Selectable>();
			skinSelectable.interactable = skinUnlockController.GetIsSkinUnlocked(skins[i]);
		}

		StartCoroutine(SetActivePage());
	}
}
