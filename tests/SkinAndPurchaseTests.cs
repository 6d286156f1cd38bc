/*
 * Runs skins and the no-ads purchase through the UI: solving a level that unlocks a skin, paging
 * through the skin selector and applying one, and buying no ads with the store first refusing and
 * then paying. Each case checks the dialogs' animator flags together with what ends up in
 * PlayerPrefs or the premium state.
 */
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SkinAndPurchaseTests : SceneTest
    {
        [Fact]
        public void LevelThatUnlocksASkinShowsTheDialogWhoseSkinIsAppliedAndKept()
        {
            Start(savedLevel: 1);
            Dismiss();
            // Solving level 1 unlocks the football skin. While the dialog is up, the game manager
            // still reports level 1, and the next level loads after Hide.
            Play("right up down left up right down");

            Assert.True(Flag("Skin Unlocked", "Skin_Unlocked"));
            Assert.Equal("You unlocked FOOTBALL!", GameScene.Get<TextMeshProUGUI>(Scene.SkinUnlockedDialog, "skinName").text);
            Assert.Equal(1, Scene.GameManager.Level);

            // ApplySkin and Hide are both pressed before running, so both take effect in the one
            // RunUntilIdle.
            Player.Press("SkinUnlockedDialog.ApplySkin");
            Player.Press("SkinUnlockedDialog.Hide");
            Player.RunUntilIdle();

            Assert.False(Flag("Skin Unlocked", "Skin_Unlocked"));
            Assert.Equal("blocks", LevelController.CurrentLevel.name);
            Assert.Equal("skin_football", PlayerPrefs.GetString("active_skin"));
            // Exactly one mesh remains under the ball, so the earlier skin's model is gone once
            // the football clone is added.
            Assert.Equal("skin_football(Clone)", Assert.Single(Scene.Player.GetComponentsInChildren<MeshRenderer>()).transform.parent.name);
        }

        [Fact]
        public void SelectionDialogPagesThroughSkinsLabelsLockedOnesAndApplies()
        {
            Start(savedLevel: 2);
            Player.Press("SkinSelectionDialog.Show", "SkinUnlockController");
            // Three engine steps let the selector's opening run before its state is read.
            EngineHost.Step(3);
            TextMeshProUGUI label = GameScene.Get<TextMeshProUGUI>(Scene.SkinSelectionDialog, "buttonLabel");
            CanvasGroup select = GameScene.Get<CanvasGroup>(Scene.SkinSelectionDialog, "selectButtonGroup");
            Assert.True(Flag("Skin Selection", "Skin_Selector"));
            // The first page is the active skin, so the select button is hidden.
            Assert.Equal(0f, select.alpha);

            Player.Press("SkinSelectionDialog.RightButtonPressed");
            Assert.Equal(("FOOTBALL", "SELECT", true), (GameScene.Get<TextMeshProUGUI>(Scene.SkinSelectionDialog, "skinName").text, label.text, select.interactable));
            Player.Press("SkinSelectionDialog.RightButtonPressed");
            // The third skin is locked: the label shows the level needed, selecting is disabled,
            // and there is no page further right.
            Assert.Equal(("LEVEL 4", false), (label.text, select.interactable));
            Assert.False(GameScene.Get<Button>(Scene.SkinSelectionDialog, "rightButton").interactable);

            Player.Press("SkinSelectionDialog.LeftButtonPressed");
            // Going back to football and applying closes the selector after one step and saves the
            // choice.
            Player.Press("SkinSelectionDialog.ApplySkin");
            EngineHost.Step();

            Assert.False(Flag("Skin Selection", "Skin_Selector"));
            Assert.Equal("skin_football", PlayerPrefs.GetString("active_skin"));
            Assert.Equal("skin_football(Clone)", Assert.Single(Scene.Player.GetComponentsInChildren<MeshRenderer>()).transform.parent.name);
        }

        [Fact]
        public void NoAdsPurchaseFailsUnpaidAndWhenPaidEnablesPremiumAndHidesTheButtons()
        {
            Start();
            GameObject noAds = GameScene.Get<Button>(Scene.UIController, "m_NoAdsButton").gameObject;
            GameObject purchase = Scene.NoAdsPurchaseButton.gameObject;
            Assert.True(purchase.activeSelf);
            Assert.False(Scene.RestorePurchasesButton.gameObject.activeSelf);

            Player.Press("UIController.OnNoAdsButtonPressed");
            Assert.True(Flag("No Ads Popup", "noads"));
            Player.Press("UIController.OnNoAdsCancelPressed");
            Assert.False(Flag("No Ads Popup", "noads"));

            // The store does not pay yet, so confirming leaves premium off and both buttons
            // visible.
            Player.Press("UIController.OnNoAdsConfirmPressed");
            EngineHost.Step();
            Assert.False(VoodooSauce.IsPremium());
            Assert.True(noAds.activeSelf && purchase.activeSelf);

            // Once StorePays is set, the same steps succeed: premium turns on and both the no-ads
            // and purchase buttons hide. Restoring afterwards keeps premium.
            VoodooSauce.StorePays = true;
            Player.Press("UIController.OnNoAdsButtonPressed");
            Player.Press("UIController.OnNoAdsConfirmPressed");
            EngineHost.Step();
            Assert.False(Flag("No Ads Popup", "noads"));
            Assert.True(VoodooSauce.IsPremium());
            Assert.False(noAds.activeSelf || purchase.activeSelf);

            Player.Press("UIController.OnRestorePurchasesButtonPressed");
            Assert.True(VoodooSauce.IsPremium());
        }
    }
}
