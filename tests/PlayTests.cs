/*
 * Drives the booted scene through input to check the core loop: the cross-promo panel, rolling and
 * painting, a level file of the test's own, level choice past the bucket end, boss mode, limited
 * moves and stars. Next advances one level per call. The VoodooSauce counters and
 * Handheld.VibrateCount record the ads and vibrations the stubs take.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Game;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests : SceneTest
    {
        /// <summary>
        /// True when the player accepts input; read by name from m_InputEnabled.
        /// </summary>
        static bool Ready => GameScene.Get<bool>(Object.FindObjectOfType<PlayerController>(), "m_InputEnabled");

        static string Text(string name)
        {
            // The true argument includes inactive objects; First throws if no text has that name.
            return Object.FindObjectsOfType<TextMeshProUGUI>(true).First(t => t.name == name).text;
        }

        /// <summary>
        /// Dismisses the panel and completes the level with the C key.
        /// </summary>
        void Next()
        {
            Dismiss();
            // RunUntilIdle lets the completion finish, so the next level is current on return.
            Player.Key(KeyCode.C);
            Player.RunUntilIdle();
        }

        [Fact]
        public void DismissingThePanelReadiesTheBallAndLaterDismissalsFollowAnInterstitial()
        {
            Start();
            Vector2Int start = Scene.Player.Coords;
            // Before Dismiss a swipe does nothing; after it, left rolls from the start to (0, 2).
            Swipe("left");
            Assert.Equal(start, Scene.Player.Coords);
            Dismiss();
            Assert.False(VoodooSauce.CrossPromoShown);
            Assert.Equal(0f, GameScene.Get<CanvasGroup>(Scene.UIController, "m_CrossPromoGroup").alpha);
            Swipe("left");
            Assert.Equal(new Vector2Int(0, 2), Scene.Player.Coords);
            Assert.Equal(0, VoodooSauce.InterstitialsShown);

            Player.Key(KeyCode.C);
            Player.RunUntilIdle();
            // Completing the level brings the cross-promo back with input off; dismissing it then
            // plays the one interstitial and restores input.
            Assert.True(VoodooSauce.CrossPromoShown);
            Assert.False(Ready);
            Dismiss();
            Assert.Equal(1, VoodooSauce.InterstitialsShown);
            Assert.False(VoodooSauce.CrossPromoShown);
            Assert.True(Ready);
        }

        [Fact]
        public void SwipesAndKeysRollToTheWallPaintReboundAndCountOverpaint()
        {
            Start();
            Dismiss();
            // Right rolls to (4, 2); left then rolls back across cells 4 to 0, painting all five.
            Swipe("right");
            Assert.Equal(new Vector2Int(4, 2), Scene.Player.Coords);
            Player.Key(KeyCode.LeftArrow);
            // The hit flag rises within a second as the ball meets the wall, and it is down again
            // once everything is idle.
            Assert.True(EngineHost.RunUntil(() => Flag("Ball(Clone)", "hit"), 1f));
            Player.RunUntilIdle();
            Assert.False(Flag("Ball(Clone)", "hit"));
            Assert.Equal(new Vector2Int(0, 2), Scene.Player.Coords);
            Assert.Equal(5, PaintedTiles());

            int overpaint = LevelController.CurrentLevel.OverPaint;
            // Rolling back over painted cells counts overpaint: going from (0, 2) to (4, 2) enters
            // four painted cells, adding 4.
            Player.Key(KeyCode.D);
            Player.RunUntilIdle();
            Assert.Equal(new Vector2Int(4, 2), Scene.Player.Coords);
            Assert.Equal(overpaint + 4, LevelController.CurrentLevel.OverPaint);
            Assert.Equal(3, Handheld.VibrateCount);
        }

        [Fact]
        public void PlacingTheBallPaintsItsTileSoACorridorFromADeadEndCompletesOnOneSwipe()
        {
            // A level file with one row of four cells, all Tiles false and the ball at (0, 0), is
            // written to a temp path for Start to load.
            LevelsPath = Path.Combine(Path.GetTempPath(), "corridor.json");
            File.WriteAllText(LevelsPath, "{\"levels\": [{\"name\": \"corridor\", \"level\": {\"m_LevelData\": {\"Cols\": 4, \"Rows\": 1, \"Start\": {\"x\": 0, \"y\": 0}, "
                + "\"stars\": [], \"invisFloors\": [], \"blockTracks\": [], \"Tiles\": [false, false, false, false]}}}]}");
            Start();
            Dismiss();
            // Placing the ball paints its start cell, so one cell is painted before any move; one
            // right swipe then finishes the row and the level and saves level 1.
            Assert.Equal(1, PaintedTiles());
            Play("right");
            Assert.True(Fired("Complete Banner", "Complete"));
            Assert.Equal(1, PlayerPrefs.GetInt("level"));
        }

        [Fact]
        public void LevelsPastTheBucketEndAvoidRecentOnesWithFreshColoursAndRandomFlips()
        {
            Start(5, "m_LargeLevels=true");
            // Cutting the normal bucket to one level means every level played from saved level 5
            // lies past the bucket's end.
            GameScene.Get<LevelBucket>(Scene.LevelController, "m_NormalBucket").m_Levels = new[] { Scene.Levels[0] };
            List<(string Name, Color Color, bool Flipped)> played = new List<(string, Color, bool)>();
            for (int i = 0; i < 6; i++)
            {
                Level level = LevelController.CurrentLevel;
                // A level counts as flipped when its StartPos differs from that of the source
                // level with the same name.
                played.Add((level.name, level.PaintColor, level.StartPos != Scene.Levels.First(l => l.name == level.name).StartPos));
                Next();
            }

            // Picks 1 to 5 are all different and pick 6 repeats pick 1; colours differ within
            // picks 1 to 5 and within picks 2 to 6.
            Assert.Equal(5, played.Take(5).Select(p => p.Name).Distinct().Count());
            Assert.Equal(played[0].Name, played[5].Name);
            Assert.Equal(5, played.Take(5).Select(p => p.Color).Distinct().Count());
            Assert.Equal(5, played.Skip(1).Select(p => p.Color).Distinct().Count());
            Assert.Contains(played, p => p.Flipped);
            Assert.Contains(played, p => !p.Flipped);
        }

        [Fact]
        public void BossModePlaysCachedGroupsOfFiveWithPipsNumbersAndTitlePopups()
        {
            Start(0, "m_BossOrBonus=true");
            List<string> names = new List<string> { LevelController.CurrentLevel.name };
            for (int i = 0; i < 4; i++)
            {
                Next();
                names.Add(LevelController.CurrentLevel.name);
            }
            // Boss mode plays the five cached levels in file order while the counter stays at 0.
            Assert.Equal(Scene.Levels.Select(l => l.name), names);
            Assert.Equal(0, Scene.GameManager.Level);
            // After four completions pips 1 to 4 are on and pip 5 is off; the labels are 1-based,
            // reading 1 and 2 at counter 0.
            Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(1, 5).Select(i => Flag("Pip " + i, "on")));
            Assert.Equal("1 2", Text("Current Level Text") + " " + Text("Next Level Text"));
            // No banner fires inside the group; Dismiss on its fifth level shows the BONUS LEVEL
            // title popup.
            Assert.False(Fired("Complete Banner", "Complete"));
            Dismiss();
            Assert.Equal("BONUS LEVEL", Text("Level Title"));
            Assert.True(Fired("Level Title Popup", "Play"));

            Player.Key(KeyCode.C);
            Player.RunUntilIdle();
            // Finishing the fifth level fires the banner, moves the counter to 1 and the labels to
            // 2 and 3.
            Assert.True(Fired("Complete Banner", "Complete"));
            Assert.Equal(1, Scene.GameManager.Level);
            Assert.Equal("2 3", Text("Current Level Text") + " " + Text("Next Level Text"));

            PlayerPrefs.SetInt("level", 4);
            PlayerPrefs.Save();
            // A fresh scene on the same prefs file, saved at level 4 and in the BossLevels cohort,
            // boots into boss_spiral.
            Scene = new GameScene(new GameScene.Options { PrefsPath = PlayerPrefs.FilePath, Cohort = GameManager.MixPanelCohort.BossLevels });
            Player.RunUntilIdle();
            Dismiss();
            Assert.Equal("boss_spiral", LevelController.CurrentLevel.name);
            Assert.Equal("BOSS LEVEL", Text("Level Title"));

            // Setup moves the panel's five pips to the base pip's parent, even when that is not the panel.
            Transform panel = GameScene.Get<GameObject>(Scene.UIController, "m_PipsPanel").transform;
            Transform row = new GameObject("Pip Row").transform;
            GameScene.Get<Animator>(Scene.UIController, "m_BasePip").transform.SetParent(row);
            new GameObject("Pip 6", typeof(Animator)).transform.SetParent(panel);
            Scene.UIController.Setup(Scene.GameManager, false);
            // The panel ends empty, the added Pip 6 included, and the row holds six children.
            Assert.Equal(0, panel.childCount);
            Assert.Equal(6, row.childCount);
        }

        [Fact]
        public void LimitedMovesCountDownFailTheLevelAtZeroAndBonusMovesResume()
        {
            Start(1, "m_LimitedMoves=true");
            Assert.Equal("7 MOVES", Text("Moves Number Text") + " " + Text("Moves Text"));
            Dismiss();
            // This level allows 7 moves; six swipes leave 7 - 6 = 1, and the word turns singular.
            for (int i = 0; i < 6; i++)
            {
                Swipe(i % 2 == 0 ? "right" : "left");
            }
            Assert.Equal("1 MOVE", Text("Moves Number Text") + " " + Text("Moves Text"));
            Level level = LevelController.CurrentLevel;
            // The seventh swipe spends the last move and fails the level: it restarts as a new
            // object with the same name, only the start cell painted, moves back at 7 and input
            // off.
            Swipe("right");
            Assert.Equal("OUT OF MOVES!", Text("Out Of Moves Text"));
            Assert.Contains("OutOfMoves", Logs);
            Assert.NotSame(level, LevelController.CurrentLevel);
            Assert.Equal("stars", LevelController.CurrentLevel.name);
            Assert.Equal(1, PaintedTiles());
            Assert.Equal("7", Text("Moves Number Text"));
            Assert.False(Ready);

            // Bonus moves add 10 to the restored 7 and turn input back on.
            Player.Press("LevelController.AddMovesAndResume");
            Assert.Equal("17", Text("Moves Number Text"));
            Assert.True(Ready);
        }

        [Fact]
        public void StarsAreCollectedOnPaintSlungOrSilentAndBlinkOnOverpaint()
        {
            Start(1, "m_UseStars=true");
            Dismiss();
            // Exactly one star fires collected on this route, and the Stars counter fires star.
            Play("right up");
            Animator[] stars = Object.FindObjectsOfType<Animator>().Where(a => a.name == "Star(Clone)").ToArray();
            Assert.Single(stars, s => s.FiredTriggers.Contains("collected"));
            Assert.True(Fired("Stars", "star"));
            Assert.True(GameScene.Get<GameObject[]>(Scene.UIController, "m_UICompleteStars")[0].activeSelf);
            Assert.Equal(3, Handheld.VibrateCount);
            Assert.DoesNotContain(stars, s => s.FiredTriggers.Contains("blink"));
            // Rolling down goes back over painted cells, and every star then blinks, collected or
            // not.
            Play("down");
            Assert.All(stars, s => Assert.Contains("blink", s.FiredTriggers));

            // A second boot with invisible stars: none fires collected, yet the star still counts
            // on the complete screen.
            Start(1, "m_UseStars=true", "m_InvisibleStars=true");
            Dismiss();
            Play("right up");
            stars = Object.FindObjectsOfType<Animator>().Where(a => a.name == "Star(Clone)").ToArray();
            Assert.DoesNotContain(stars, s => s.FiredTriggers.Contains("collected"));
            Assert.True(Fired("Stars", "star"));
            Assert.True(GameScene.Get<GameObject[]>(Scene.UIController, "m_UICompleteStars")[0].activeSelf);
        }
    }
}
