using DallaVo.Ui;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : SceneTest
    {
        [Fact]
        public void StartBuildsTheSavedLevelPlacesTheBallAndShowsThePanel()
        {
            Start(savedLevel: 2);

            Assert.Equal("blocks", LevelController.CurrentLevel.name);
            Assert.Equal(LevelController.CurrentLevel.StartPos, Scene.Player.Coords);
            Assert.Equal(22, FloorTiles());
            Assert.True(VoodooSauce.CrossPromoShown);
            Assert.Equal(1f, GameScene.Get<CanvasGroup>(Scene.UIController, "m_CrossPromoGroup").alpha);
            Assert.Equal("TAP TO PLAY", System.Array.Find(Scene.UIController.GetComponentsInChildren<TextMeshProUGUI>(true), t => t.name == "Tap To Play").text);
            Assert.Equal("LEVEL 3", GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_LevelDisplayText").text);
            Assert.False(Scene.LoadingScreen.gameObject.activeSelf);
        }
    
        [Fact]
        public void SolvingTheLevelCompletesItAndLoadsTheNext()
        {
            Start();
            Dismiss();
            Play("right left down right up left down up left");
            Assert.Equal(1, Scene.GameManager.Level);
            Assert.Equal("stars", LevelController.CurrentLevel.name);
        }
    }
}
