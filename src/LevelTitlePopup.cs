/*
 * Shows a level title popup: Start caches the child text, animator and images, so Show, which
 * tints each image, sets the title and fires the Play trigger, must run after Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelTitlePopup : MonoBehaviour
{
	Animator m_LevelPopupAnimator;
	TextMeshProUGUI m_LevelPopupTitle;
	Image[] paintImages;

	void Start()
	{
		m_LevelPopupTitle = GetComponentInChildren<TextMeshProUGUI>();
		m_LevelPopupAnimator = GetComponentInChildren<Animator>();
		paintImages = GetComponentsInChildren<Image>();
	}

	public void Show(string text, Color paintColor)
	{
		foreach (Image paintImage in paintImages)
		{
			paintImage.color = paintColor;
		}

		m_LevelPopupTitle.text = text;
		m_LevelPopupAnimator.SetTrigger("Play");
	}
}
