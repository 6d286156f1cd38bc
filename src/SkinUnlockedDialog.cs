/*
 * Announces a skin unlocked by finishing the current level. Show looks up the skin whose unlock
 * level is one above the current level, fills in the message, preview and paint colours, and opens
 * the animator state. ApplySkin equips that skin, and Hide closes the dialog and stops the game as
 * a completed level.
 */
using Game;
using Template;
using DallaVo.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class SkinUnlockedDialog : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI skinName;
    [SerializeField] Image skinImage;
    [SerializeField] Image[] paintImages;

    GameManager gameManager;
    Animator animator;

    SkinData skin;

    void Start()
    {
        animator = GetComponentInChildren<Animator>();
    }

    public void Show(GameManager gameManager, Color paintColor)
    {
        this.gameManager = gameManager;
        // Looks up level + 1, so a skin with unlock level 6 is found while the game manager
        // reports level 5.
        skin = gameManager.SkinUnlockController.GetNewUnlockedSkinAtLevel(gameManager.Level + 1);
        skinName.text = string.Format(((GameTemplateInitialiser)gameManager.Initialiser).UiManager.LocalisationConverter.ConvertLocalisationText("loc_game_skin_unlocked_message"), skin.Name);
        skinImage.sprite = skin.Preview;

        foreach (Image paintImage in paintImages)
        {
            paintImage.color = paintColor;
        }

        animator.SetBool("Skin_Unlocked", true);
    }

    public void ApplySkin()
    {
        gameManager.SkinUnlockController.ApplySkin(skin);
    }

    public void Hide()
    {
        animator.SetBool("Skin_Unlocked", false);

        gameManager.StopGame(Template.TemplateGameManager.StopGameReason.LevelComplete, $"{LevelController.CurrentLevel.gameObject.name} Complete");
    }
}
