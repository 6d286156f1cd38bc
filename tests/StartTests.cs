/*
 * Follows a session from start-up through a completed level. The saved level is built and numbered
 * from one in the UI, and solving it saves the level, reports a score and loads the next level.
 */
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
            // The blocks level has 22 paintable floor tiles.
            Assert.Equal(22, FloorTiles());
            Assert.True(VoodooSauce.CrossPromoShown);
            Assert.Equal(1f, GameScene.Get<CanvasGroup>(Scene.UIController, "m_CrossPromoGroup").alpha);
            Assert.Equal("TAP TO PLAY", System.Array.Find(Scene.UIController.GetComponentsInChildren<TextMeshProUGUI>(true), t => t.name == "Tap To Play").text);
            // Saved level 2 is displayed as LEVEL 3.
            Assert.Equal("LEVEL 3", GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_LevelDisplayText").text);
            Assert.False(Scene.LoadingScreen.gameObject.activeSelf);
        }

        [Fact]
        public void SolvedLevelShowsTheBannerBouncesThenSavesReportsAndLoadsTheNext()
        {
            Start(savedLevel: 4);
            Dismiss();
            // This solution finishes boss_spiral with over-paint 4, which is recorded as an event,
            // and Perfect still fires.
            Play("up right down left up left down left right");
            Assert.True(Fired("Complete Banner", "Complete"));
            Assert.True(Fired("Perfect", "Perfect"));
            Assert.Contains("levelcomplete", Scene.Player.GetComponent<Animator>().FiredTriggers);
            Assert.NotEqual("boss_spiral", LevelController.CurrentLevel.name);
            Assert.Equal(LevelController.CurrentLevel.StartPos, Scene.Player.Coords);
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
            // Both the saved level and the single leaderboard score move to 5.
            Assert.Equal(5, PlayerPrefs.GetInt("level"));
            Assert.Equal(new long[] { 5 }, Assert.Single(Social.Scores).Value);
            Assert.Contains("overpaint: level=boss_spiral, overpaint=4", VoodooSauce.Events);

            // Start with no argument saves level 0 again, so plain is played. It completes without
            // Perfect and is followed by stars.
            Start();
            Dismiss();
            Play("right left down right up left down up left");
            Assert.True(Fired("Complete Banner", "Complete"));
            Assert.False(Fired("Perfect", "Perfect"));
            Assert.Equal("stars", LevelController.CurrentLevel.name);
        }
    }
}
