/*
 * Checks single game rules one at a time: how far the ball travels, how a wall tile's neighbour
 * code is built, which level a bucket hands out, which skins are unlocked, how moves clamp, when
 * stars blink, how a breakable wall changes state, vector and colour helpers, and how a scroll
 * view snaps to pages. Six tests call Start from SceneTest first. The bucket and page-snap tests
 * reset the engine and build their own objects, and the helper test needs no scene at all.
 */
using System;
using System.Linq;
using System.Reflection;
using DallaVo;
using DallaVo.Ui;
using Example;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on: each test groups the cases of one rule.
    /// </summary>
    public class RuleTests : SceneTest
    {
        /// <summary>
        /// A level of the example's file (2 blocks, 3 bonus) built unflipped beside the current one.
        /// </summary>
        Level Build(int index)
        {
            // Works on a copy, so the prefab in Scene.Levels keeps its own state for later reads.
            Level level = Object.Instantiate(Scene.Levels[index]);
            level.Init(Scene.LevelController, Color.white, Color.black, false, false);
            return level;
        }

        [Fact]
        public void TargetStopsAtTheEdgeOfABonusLevelAndAtABlockEnteredOffItsTrack()
        {
            Start();
            Level bonus = Build(3);
            // From (3,2) moving left, the ball slides to x = 0, the edge of the bonus grid. Moving
            // up from (2,2), it returns the starting cell unchanged.
            Assert.Equal(new Vector2Int(0, 2), bonus.GetTargetCoords(new Vector2Int(3, 2), Vector2Int.left));
            Assert.Equal(new Vector2Int(2, 2), bonus.GetTargetCoords(new Vector2Int(2, 2), Vector2Int.up));

            // The block on (2,2) runs on an up-down track, so from the side it is a wall.
            Level blocks = Build(2);
            // The block is one cell to the left, so the ball gets no further than where it
            // started. The next line confirms the block's cell from the level data, and this case
            // depends on it.
            Assert.Equal(new Vector2Int(3, 2), blocks.GetTargetCoords(new Vector2Int(3, 2), Vector2Int.left));
            Assert.Equal(new Vector2Int(2, 2), blocks.levelData.blockTracks[0].blocks[0]);
        }

        [Fact]
        public void WallCodeHasSideBitsEdgeWallsUnlessBonusAndCornersFlankedByASide()
        {
            Start();
            // GetWallCode is private, so it is reached by reflection and called on the prefabs
            // themselves, not on built copies.
            MethodInfo wallCode = typeof(Level).GetMethod("GetWallCode", BindingFlags.Instance | BindingFlags.NonPublic);
            Func<int, int, int, int> code = (level, x, y) => (int)wallCode.Invoke(Scene.Levels[level], new object[] { x, y });

            // Each expected code is a sum of distinct powers of two, so every flag is one bit. The
            // larger bits 16, 64 and 128 only appear here together with two of the four smaller
            // ones. The same cell (1,1) yields 8 + 4 + 64 = 76 in level 0 but 0 in the bonus level
            // 3.
            Assert.Equal(8 + 4 + 64, code(0, 1, 1));
            Assert.Equal(0, code(3, 1, 1));
            Assert.Equal(8 + 2, code(0, 3, 2));
            Assert.Equal(0, code(0, 3, 3));
            Assert.Equal(2 + 1 + 128, code(0, 5, 4));
            Assert.Equal(8 + 1 + 16, code(0, 1, 3));
        }

        [Fact]
        public void BucketPlaysInOrderThenAvoidsRecentLevelsUnlessAllAreRecent()
        {
            EngineHost.Reset();
            // Five bare level prefabs, so that Assert.Same can tell exactly which one the bucket
            // returned.
            Level[] levels = Enumerable.Range(0, 5).Select(i => EngineHost.CreatePrefab("level " + i, typeof(Level)).GetComponent<Level>()).ToArray();
            LevelBucket bucket = ScriptableObject.CreateInstance<LevelBucket>();
            bucket.m_Levels = levels;
            // Within the list length, the index picks its level directly. Index 4 gives levels[4]
            // even though levels 1 to 4 are passed as the second argument, which the loop below
            // shows to be the levels to avoid.
            Assert.Same(levels[4], bucket.GetLevel(4, levels.Skip(1)));
            // Past the end of the list, the choice no longer follows the index. When every level
            // but levels[2] is excluded, the bucket must return levels[2]. When all five are
            // excluded, it still returns one of them.
            for (int i = 5; i < 15; i++)
            {
                Assert.Same(levels[2], bucket.GetLevel(i, levels.Where(l => l != levels[2])));
                Assert.Contains(bucket.GetLevel(i, levels), levels);
            }
        }

        [Fact]
        public void ActiveSkinComesFromPlayerPrefsAndOnlyReachedLevelsUnlock()
        {
            // With level 2 saved, the reached skins are paintball and football, and asking about
            // level 3 yields no new unlock.
            Start(savedLevel: 2);
            SkinUnlockController skins = Scene.SkinUnlockController;
            Assert.Equal(SkinUnlockController.DefaultSkinId, skins.GetActiveSkin().SkinId);
            Assert.Equal(new[] { "skin_paintball", "skin_football" }, skins.GetAvailableSkins().Select(s => s.SkinId));
            Assert.Null(skins.GetNewUnlockedSkinAtLevel(3));

            // The active skin is picked up from the active_skin key in Setup, so Setup runs again
            // after the key is written.
            PlayerPrefs.SetString("active_skin", "skin_cube");
            skins.Setup(Scene.GameManager);
            Assert.Equal("CUBE", skins.GetActiveSkin().Name);
        }

        [Fact]
        public void MovesClampAtZeroWhichFailsNoCompletedLevel()
        {
            Start(0, "m_LimitedMoves=true");
            // levelComplete is set first, so a count reaching zero on a finished level must not
            // log OutOfMoves. Writing -3 then shows that the setter clamps to 0 instead of storing
            // a negative count, and the two labels read 0 and MOVES.
            LevelController.levelComplete = true;
            LevelController.MovesLeft = -3;
            Assert.Equal(0, LevelController.MovesLeft);
            Assert.Equal("0 MOVES", GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_MovesNumberText").text + " " + GameScene.Get<TextMeshProUGUI>(Scene.UIController, "m_MovesText").text);
            Assert.DoesNotContain("OutOfMoves", Logs);
        }

        [Fact]
        public void StarsBlinkFromTheAllowanceOneAndAHalfAndTwiceIt()
        {
            Start(1, "m_UseStars=true");
            Level level = LevelController.CurrentLevel;
            Animator[] stars = GameScene.Get<GameObject[]>(level, "m_StarGOs").Select(s => s.GetComponent<Animator>()).ToArray();
            // The allowance is 2, so the three stars blink from over-paint 2, 3 (2 × 1.5) and 4 (2
            // × 2).
            Assert.Equal(2, level.OverPaintAllowance);
            for (int overpaint = 1; overpaint <= 4; overpaint++)
            {
                // Triggers are cleared each round, so a true result means the star blinked on this
                // paint. Every star past its threshold fires again on each further over-paint; at
                // over-paint 3, the first two fire.
                Array.ForEach(stars, s => s.FiredTriggers.Clear());
                // Each repaint of the start tile adds exactly one to OverPaint, counting up from
                // 0.
                level.PaintTile(level.StartPos, level.PaintColor);
                Assert.Equal(overpaint, level.OverPaint);
                Assert.Equal(new[] { overpaint >= 2, overpaint >= 3, overpaint >= 4 }, stars.Select(s => s.FiredTriggers.Contains("blink")));
            }
        }

        [Fact]
        public void WallShowsOnlyTheBlockOfItsStateAndTakesNoDamageOnceBroken()
        {
            Start();
            // The wall's m_Blocks holds one renderer per state, and only the current state's
            // renderer is active.
            BreakableWall wall = LevelController.CurrentLevel.ExtWallTiles[0].GetComponent<BreakableWall>();
            Renderer[] blocks = GameScene.Get<Renderer[]>(wall, "m_Blocks");
            Assert.Same(blocks[0], wall.VisibleBlock());
            // The first hit only swaps the visible block and returns false. The second breaks the
            // wall and returns true. Later hits return false and leave the last block showing.
            Assert.False(wall.TakeDamage());
            Assert.Same(blocks[1], wall.VisibleBlock());
            Assert.Equal(new[] { false, true, false }, blocks.Select(b => b.gameObject.activeSelf));
            Assert.True(wall.TakeDamage());
            Assert.False(wall.TakeDamage());
            Assert.Same(blocks[2], wall.VisibleBlock());
            Assert.Equal(new[] { false, false, true }, blocks.Select(b => b.gameObject.activeSelf));
        }

        [Fact]
        public void ExtensionsCentreTheGridAndMixColours()
        {
            Assert.True(new Vector3(0, 0, -3) == new Vector2Int(3, 0).ToVector3(5, 5, 0));
            Assert.True(new Vector3(-0.5f, 1, 1.5f) == new Vector2Int(3, 4).ToVector3(7, 5, 1, 0));
            // 5 is binary 101, so it holds the bit value 4 but not 2. HasByte tests a bit value,
            // not a bit position.
            Assert.True(5.HasByte(4));
            Assert.False(5.HasByte(2));

            Color a = new Color(0.5f, 1f, 0.2f, 1f), b = new Color(0.5f, 0.5f, 1f, 0.5f);
            // Multiply takes each channel's product (0.5 × 0.5, 1 × 0.5, 0.2 × 1, 1 × 0.5). Mix
            // averages them; green, for example, is (1 + 0.5) / 2 = 0.75. ToAlpha replaces alpha
            // alone.
            Assert.True(new Color(0.25f, 0.5f, 0.2f, 0.5f) == a.ProcessColor(b, ColorMode.Multiply));
            Assert.True(new Color(0.5f, 0.75f, 0.6f, 0.75f) == a.Mix(b));
            Assert.True(new Color(0.5f, 1f, 0.2f, 0.3f) == a.ToAlpha(0.3f));
        }

        [Fact]
        public void PageSnapClampsThePageAndMovesTheContentTowardIt()
        {
            EngineHost.Reset();
            // The view is 400 units wide and holds three empty pages, so the valid pages are 0 to
            // 2.
            GameObject view = new GameObject("View", typeof(RectTransform));
            (view.transform as RectTransform).sizeDelta = new Vector2(400, 400);
            ScrollViewPageSnap snap = view.AddComponent<ScrollViewPageSnap>();
            snap.content = new GameObject("Content", typeof(RectTransform)).transform as RectTransform;
            snap.content.SetParent(view.transform, false);
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Page", typeof(RectTransform)).transform.SetParent(snap.content, false);
            }
            snap.smoothing = 10;
            // Page 5 is past the end and clamps to the last page, 2.
            snap.ActivePage = 5;
            Assert.Equal(2, snap.ActivePage);

            // With smoothing on, the first step moves the content left from 0 without reaching
            // -800. The second step moves it more than one unit further left.
            EngineHost.Step();
            float x = snap.content.anchoredPosition.x;
            Assert.InRange(x, -799f, -1f);
            EngineHost.Step();
            Assert.InRange(snap.content.anchoredPosition.x, -799f, x - 1);

            // With smoothing at 0, the content lands on page 0 in a single step, and -1 clamps up
            // to 0.
            snap.smoothing = 0;
            snap.ActivePage = -1;
            EngineHost.Step();
            Assert.Equal(0, snap.ActivePage);
            Assert.Equal(0f, snap.content.anchoredPosition.x);
        }
    }
}
