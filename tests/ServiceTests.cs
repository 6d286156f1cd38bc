/*
 * Checks the game's links to outside services and developer tools: the leaderboard, haptic
 * settings, UI translation, the debug colour options, and the standalone debug scene that moves on
 * to the default level list.
 */
using System.Globalization;
using System.Linq;
using DallaVo.DebugManager;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ServiceTests : SceneTest
    {
        [Fact]
        public void LeaderboardButtonReportsTheNextLevelAndShowsTheBoard()
        {
            Start(savedLevel: 2);
            Player.Press("UIController.OnLeaderboardPressed");
            // With level 2 saved, the reported score is 3, the next level. Logs must hold just
            // this one line, keyed by the only board in Social.Scores.
            Assert.Equal(new[] { $"Leaderboard {Assert.Single(Social.Scores).Key}: 3" }, Logs);
        }

        [Fact]
        public void HapticToggleOffStopsVibrationsAndRefreshShowsIt()
        {
            Start();
            Dismiss();
            // The toggle is switched off through the input player before the button handler reads
            // it.
            Player.Press("Toggle.set_isOn", "false");
            Player.Press("UIController.OnHapticButtonPressed");
            Vector2Int start = Scene.Player.Coords;
            Swipe("right");
            Assert.NotEqual(start, Scene.Player.Coords);
            // The ball moved, so the swipe went through, yet no vibration was counted.
            Assert.Equal(0, Handheld.VibrateCount);

            Toggle toggle = GameScene.Get<Toggle>(Scene.UIController, "m_HapticToggle");
            // Setting the toggle back on directly is undone by RefreshSettingsButtons, which shows
            // the saved off state again.
            toggle.isOn = true;
            Scene.UIController.RefreshSettingsButtons();
            Assert.False(toggle.isOn);
        }

        /// <summary>
        /// The sheet has only English: Japanese falls back to it and drops the text style, English keeps it.
        /// </summary>
        [Fact]
        public void UiTextsAreTranslatedAndUnstyledForJapanese()
        {
            Start();
            foreach (string culture in new[] { "en-US", "ja-JP" })
            {
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(culture);
                // Each culture gets a newly built scene on the same prefs file. The label is made
                // bold before RunUntilIdle, so the translation pass decides whether the style
                // stays.
                Scene = new GameScene(new GameScene.Options { PrefsPath = PlayerPrefs.FilePath });
                TextMeshProUGUI label = Scene.UIController.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == "Tap To Play");
                label.fontStyle = FontStyles.Bold;
                Player.RunUntilIdle();
                Assert.Equal("TAP TO PLAY", label.text);
                Assert.Equal(culture == "en-US" ? FontStyles.Bold : FontStyles.Normal, label.fontStyle);
            }
            // An unknown key comes back unchanged as its own text.
            Assert.Equal("loc_game_unknown", UIController.Translate("loc_game_unknown"));
        }

        [Fact]
        public void DebugColourOptionsRecolourNowAndTheNextLevel()
        {
            Start();
            Colors[] colors = GameScene.Get<Colors[]>(Scene.LevelController, "m_Colors");
            // Purple is entry 4 of m_Colors and recolours the ball and the water at once.
            DebugManager.SetOption(Scene.LevelController, "This Colour", "Purple");
            Assert.Equal(colors[4].PaintColor, GameScene.Get<Renderer>(Scene.Player, "m_MeshRenderer").material.color);
            Assert.Equal(colors[4].WaterColor, GameScene.Get<Renderer>(Scene.CameraController, "m_Water").material.color);

            // NextColor takes effect on the following level: after CheatLevel, the stars level
            // gets Blue, entry 6.
            DebugManager.SetOption(Scene.LevelController, "NextColor", "Blue");
            Player.Press("LevelController.CheatLevel");
            Player.RunUntilIdle();
            Assert.Equal("stars", LevelController.CurrentLevel.name);
            Assert.Equal(colors[6].PaintColor, LevelController.CurrentLevel.PaintColor);
        }

        [Fact]
        public void DebugScenePlaysItsLevelThenTheDefaultList()
        {
            StartDebugScene();
            Level first = LevelController.CurrentLevel;
            Assert.Equal("plain", first.name);
            // Without a game manager, the debug scene logs exactly this line and plays its own
            // plain level. SetReady is pressed before playing, in place of Dismiss.
            Assert.Equal(new[] { "No Game Manager" }, Logs);
            Assert.Equal(first.StartPos, Scene.Player.Coords);

            Player.Press("LevelController.SetReady");
            Play("right left down right up left down up left");
            Assert.True(Fired("Complete Banner", "Complete"));
            // The solved level object is destroyed, and its successor is one of the scene's
            // default levels.
            Assert.True(first == null);
            Assert.Contains(LevelController.CurrentLevel.name, Scene.Levels.Select(l => l.name));
            Assert.Equal(LevelController.CurrentLevel.StartPos, Scene.Player.Coords);
            // Finishing the level adds exactly one more log line.
            Assert.Equal(new[] { "No Game Manager", "7/3" }, Logs);
        }
    }
}
