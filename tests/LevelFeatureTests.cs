/*
 * Plays levels from the booted scene to check level features: blocks on tracks, invisible floors,
 * breakable walls, transitions, the hint button and the level-100 congratulations. Each test
 * boots, dismisses the opening panel and drives input through Swipe, Play, Player and EngineHost.
 * It then reads results from the scene, from Logs and from members fetched by name.
 */
using System.Collections.Generic;
using System.Linq;
using DallaVo;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class LevelFeatureTests : SceneTest
    {
        [Fact]
        public void BlockIsPushedAlongItsTrackThenBlocksAndPaintedRailsAreTinted()
        {
            Start(savedLevel: 2);
            Dismiss();
            Level level = LevelController.CurrentLevel;
            Vector2Int block = level.levelData.blockTracks[0].blocks[0];

            // After this route the ball stands on the block's first cell, and the block has moved
            // one row along its track.
            Play("left right up left down");

            Vector2Int moved = level.levelData.blockTracks[0].blocks[0];
            Assert.Equal(block, Scene.Player.Coords);
            Assert.Equal(block.x, moved.x);
            Assert.Equal(1, Mathf.Abs(moved.y - block.y));
            // m_MovingBlocks is keyed by the block's new cell; the indexer throws if no block is
            // there.
            Transform moving = GameScene.Get<Dictionary<Vector2Int, Transform>>(level, "m_MovingBlocks")[moved];
            // The block is drawn one unit below the ball and shifted in z by the same ±1 it moved
            // in grid y, so grid y maps to world z.
            Assert.Equal(Scene.Player.transform.position + new Vector3(0, -1, moved.y - block.y), moving.position);
            Color tint = level.PaintColor.ProcessColor(level.PaintColor, ColorMode.Multiply);
            Assert.All(GameScene.Get<List<Renderer>>(level, "m_TrackElements"), r => Assert.Equal(tint, r.material.color));
        }

        [Fact]
        public void InvisibleFloorSinksTheBallAndTheBonusLevelRestarts()
        {
            Start(savedLevel: 3);
            Dismiss();
            Level level = LevelController.CurrentLevel;
            Assert.Empty(level.ExtWallTiles);

            Swipe("up");

            // A fall restarts the level rather than advancing: a new Level object, the counter
            // still at 3 and the ball on the start of the level named bonus.
            Assert.Contains("Failing!", Logs);
            Assert.NotSame(level, LevelController.CurrentLevel);
            Assert.Equal(3, Scene.GameManager.Level);
            Assert.Equal("bonus", LevelController.CurrentLevel.name);
            Assert.Equal(LevelController.CurrentLevel.StartPos, Scene.Player.Coords);
        }

        [Fact]
        public void BreakableWallIsDamagedThenBreaksAndTheLevelFails()
        {
            Start();
            // Re-initialised with breakable walls, so the outer wall tiles checked below carry
            // BreakableWall.
            Scene.LevelController.Init(Scene.GameManager, breakableWalls: true);
            Dismiss();
            Level level = LevelController.CurrentLevel;

            Swipe("right");
            BreakableWall wall = level.ExtWallTiles.Select(t => t.GetComponent<BreakableWall>()).Single(w => GameScene.Get<int>(w, "m_State") > 0);
            Assert.Equal(1, GameScene.Get<int>(wall, "m_State"));
            // The second hit on that wall, state 2, fails the level: the counter is back at 0,
            // there is a new Level, and the ball is on its start cell.
            Swipe("left", "right");

            Assert.Equal(2, GameScene.Get<int>(wall, "m_State"));
            Assert.Equal(0, Scene.GameManager.Level);
            Assert.Equal(LevelController.CurrentLevel.StartPos, Scene.Player.Coords);
            Assert.NotSame(level, LevelController.CurrentLevel);
        }

        [Fact]
        public void TransitionBuildsABridgeShowsTheSwipeUpHintFiveTimesAndATapCrosses()
        {
            Start(5, "m_Transitions=true");
            // Six rounds from level 5, each completing a level with C and then crossing, end at
            // 11.
            for (int i = 0; i < 6; i++)
            {
                Player.Press("UIController.OnDismissCrossPromo");
                Player.Key(KeyCode.C);
                EngineHost.RunSeconds(3.3f);
                Level level = LevelController.CurrentLevel;
                Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Bridge");
                // After 3.3 s the bridge is built and the next level waits 32 units along z; the
                // hint shows on the first five rounds only.
                Assert.Equal(32f, level.transform.position.z);
                Assert.Equal(i < 5, Flag("FTUE", "Show"));

                // A tap crosses: 1.5 s later the level sits at the origin and the ball is on its
                // start cell, one unit up on each axis from that cell's ToVector3.
                Player.Tap();
                EngineHost.RunSeconds(1.5f);
                Assert.False(Flag("FTUE", "Show"));
                Assert.Equal(Vector3.zero, level.transform.position);
                Assert.Equal(level.StartPos, Scene.Player.Coords);
                Assert.Equal(level.StartPos.ToVector3(level.Cols, level.Rows, 0) + Vector3.one, Scene.Player.transform.position);
            }
            Assert.Equal("SWIPE UP", GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_FTUEText").text);
            Assert.Equal(11, Scene.GameManager.Level);
        }

        [Fact]
        public void HintButtonShowsAfterTheHintTimeAndItsVideoSolvesTheLevel()
        {
            Start();
            Player.Press("UIController.OnDismissCrossPromo");
            // The stuck flag is still off half a second before HintTime and on half a second after
            // it.
            EngineHost.RunSeconds(UIController.HintTime - 0.5f);
            Assert.False(Flag("Hint Button", "stuck"));
            EngineHost.RunSeconds(1f);
            Assert.True(Flag("Hint Button", "stuck"));

            Player.Press("UIController.OnHintButtonPressed");
            // The stub reports the rewarded video as watched at once, and the video solves the
            // level: the counter goes from 0 to 1, the next level is stars, and the button is
            // interactable.
            Player.RunUntilIdle();

            Assert.Equal(1, VoodooSauce.RewardedVideosShown);
            Assert.False(Flag("Hint Button", "stuck"));
            Assert.True(GameScene.Get<Button>(Scene.UIController, "m_StuckButton").interactable);
            Assert.Equal(1, Scene.GameManager.Level);
            Assert.Equal("stars", LevelController.CurrentLevel.name);
        }

        [Fact]
        public void HundredthLevelShowsTheCongratulations()
        {
            // The counter is zero-based, so saved level 99 is the hundredth; the congratulations
            // fire on Dismiss, not at boot.
            Start(savedLevel: 99);
            Assert.False(Fired("Congratulations", "Congratulations"));
            Dismiss();

            Assert.True(Fired("Congratulations", "Congratulations"));
            Assert.Equal("WELL DONE!", GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_LevelCongratulationsTitle").text);
            Assert.Equal("You have painted 100 levels!", GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_LevelCongratulationsMessage").text);
        }
    }
}
