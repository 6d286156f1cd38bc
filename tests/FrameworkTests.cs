/*
 * Tests framework pieces one at a time: the cross-promo widget and loader, LevelData flips and
 * edits of tiles, stars, invisible floors, blocks and tracks, anti-button events, reference
 * remapping and loading-screen notifications. Most tests build their objects by hand; the first
 * and the last boot the scene with Start. GameScene.Get and GameScene.Set reach members by name,
 * so renaming one breaks these tests only when they run.
 */
using System;
using System.Collections.Generic;
using DallaVo.NotificationManagement;
using DallaVo.Ui;
using Example;
using Template.VoodooHelper;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class FrameworkTests : SceneTest
    {
        /// <summary>
        /// Start has run the loader to its end, so no VoodooSauceLoader is left in the scene.
        /// </summary>
        [Fact]
        public void CrossPromoWidgetFollowsItsRectAndTheLoaderRemovesItself()
        {
            Start();
            Assert.False(Object.FindObjectOfType<VoodooSauceLoader>());
            VoodooCrossPromo promo = Object.FindObjectOfType<VoodooCrossPromo>();
            RectTransform rect = GameScene.Get<RectTransform>(promo, "rectTransform");
            Transform widget = GameScene.Get<Canvas>(promo, "canvasCrossPromo").transform.GetChild(0);
            rect.position = new Vector3(300, 500, 0);
            EngineHost.Step();
            // == is Vector3's approximate equality; Assert.Equal would use the exact Equals and
            // could fail on float rounding.
            Assert.True(widget.position == new Vector3(300, 500, 0));
            // With the pivot at the bottom-left, the widget lands 50 units right of and above the
            // rect's position: (150, 250) for (100, 200).
            rect.pivot = new Vector2(0, 0);
            rect.position = new Vector3(100, 200, 0);
            EngineHost.Step();
            Assert.True(widget.position == new Vector3(150, 250, 0));

            GameObject popup = new GameObject("Popup", typeof(AnimEventDisable));
            popup.GetComponent<AnimEventDisable>().Disable();
            Assert.False(popup.activeSelf);
        }

        [Fact]
        public void FlipsMirrorTilesStartStarsFloorsBlocksAndTrackMasks()
        {
            // Tiles are row-major and Cols wide: indices 0 to 2 are row y = 0 and 3 to 5 are row y
            // = 1.
            LevelData data = new LevelData { Cols = 3, Rows = 2, Start = new Vector2Int(0, 0), Tiles = new[] { true, false, false, true, true, false } };
            data.stars = new List<Vector2Int> { new Vector2Int(0, 1) };
            data.invisFloors = new List<Vector2Int> { new Vector2Int(0, 0) };
            BlockTrack group = new BlockTrack();
            group.blocks.Add(new Vector2Int(0, 1));
            group.track.Add(new BlockTrack.Node(new Vector2Int(0, 1), track: 2, start: true));
            group.track.Add(new BlockTrack.Node(new Vector2Int(1, 1), track: 12));
            data.blockTracks = new List<BlockTrack> { group };
            // HFlip reverses each row, so T F F | T T F becomes F F T | F T T, and maps x to Cols
            // - 1 - x, so Start (0, 0) becomes (2, 0).
            data.HFlip();
            Assert.Equal(new[] { false, false, true, false, true, true }, data.Tiles);
            Assert.Equal(new Vector2Int(2, 0), data.Start);
            // Mirroring x swaps mask bits 2 and 8: 2 becomes 8, and 12 (8 + 4) becomes 6 (2 + 4).
            Assert.Equal(new[] { 8, 6 }, group.track.ConvertAll(n => n.directions));
            // VFlip swaps the rows and maps y to Rows - 1 - y, so Start (2, 0) becomes (2, 1).
            data.VFlip();
            Assert.Equal(new[] { false, true, true, false, false, true }, data.Tiles);
            Assert.Equal(new Vector2Int(2, 1), data.Start);
            // The lists flip as well: the star (0, 1) went to (2, 1), then to (2, 0).
            Assert.Equal(new Vector2Int(2, 0), data.stars[0]);
            Assert.Equal(new Vector2Int(2, 1), data.invisFloors[0]);
            Assert.Equal(new Vector2Int(2, 0), group.blocks[0]);
            Assert.Equal(new[] { new Vector2Int(2, 0), new Vector2Int(1, 0) }, group.track.ConvertAll(n => n.coords));
            // Mirroring y swaps bits 1 and 4: 8 stays, and 6 (2 + 4) becomes 3 (2 + 1).
            Assert.Equal(new[] { 8, 3 }, group.track.ConvertAll(n => n.directions));
        }

        [Fact]
        public void EditingTogglesStarsFloorsAndReallocatesOnResize()
        {
            LevelData data = new LevelData { Cols = 3, Rows = 2 };
            data.InitialiseTilesArray();
            Assert.Equal(6, data.Tiles.Length);
            data.AddStar(Vector2Int.one);
            // ToggleVisibility adds a cell or removes it again: (0, 0) is toggled twice and ends
            // out, while (1, 1) stays.
            data.ToggleVisibility(Vector2Int.zero);
            data.ToggleVisibility(Vector2Int.one);
            data.ToggleVisibility(Vector2Int.zero);
            // Re-initialising at an unchanged size keeps both lists, and a second AddStar on a
            // cell removes its star.
            data.InitialiseTilesArray();
            Assert.Equal(new[] { Vector2Int.one }, data.stars);
            Assert.Equal(new[] { Vector2Int.one }, data.invisFloors);
            data.AddStar(Vector2Int.one);
            Assert.Empty(data.stars);
            // With Cols at 4, re-initialising gives 4 × 2 = 8 tiles and empties both lists.
            data.Cols = 4;
            data.AddStar(Vector2Int.one);
            data.InitialiseTilesArray();
            Assert.Equal(8, data.Tiles.Length);
            Assert.Empty(data.stars);
            Assert.Empty(data.invisFloors);
        }

        [Fact]
        public void BlocksJoinTheGroupBesideThemOrUnderTheirTrackAndGroupsGoWhenEmpty()
        {
            LevelData data = new LevelData();
            // (2, 1) is beside (1, 1), so it joins group 0.
            data.PlaceBlock(new Vector2Int(1, 1));
            data.PlaceBlock(new Vector2Int(2, 1));
            data.PlaceTrack(new Vector2Int(4, 4));
            data.PlaceTrack(new Vector2Int(4, 5));
            // This block lies on group 1's track and joins it; (5, 5), only diagonal to (4, 4),
            // opens group 2 with a start node on its own cell.
            data.PlaceBlock(new Vector2Int(4, 4));
            data.PlaceBlock(new Vector2Int(5, 5));
            Assert.Equal(new[] { new Vector2Int(1, 1), new Vector2Int(2, 1) }, data.blockTracks[0].blocks);
            Assert.Equal(new[] { new Vector2Int(4, 4) }, data.blockTracks[1].blocks);
            Assert.Equal(new[] { new Vector2Int(5, 5) }, data.blockTracks[2].blocks);
            Assert.True(data.blockTracks[2].track[0].start && data.blockTracks[2].track[0].coords == new Vector2Int(5, 5));

            // A second PlaceBlock on a cell removes the block; the last one on (8, 8) takes the
            // count from four to three as that group empties.
            data.PlaceBlock(new Vector2Int(5, 5));
            data.PlaceBlock(new Vector2Int(8, 8));
            data.PlaceTrack(new Vector2Int(8, 8));
            Assert.Equal(4, data.blockTracks.Count);
            data.PlaceBlock(new Vector2Int(8, 8));
            Assert.Equal(3, data.blockTracks.Count);
        }

        [Fact]
        public void TracksJoinNeighboursAndGetTheirMasks()
        {
            LevelData data = new LevelData();
            foreach (Vector2Int cell in new[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(1, 1) })
            {
                data.PlaceTrack(cell);
            }
            List<BlockTrack.Node> track = data.blockTracks[0].track;
            Assert.Single(data.blockTracks);
            // Each node gets one bit per linked neighbour, and the values fit 1 = +y, 2 = +x, 4 =
            // -y, 8 = -x. (1, 0) links left, right and up: 8 + 2 + 1 = 11.
            Assert.Equal(new[] { 2, 11, 8, 4 }, track.ConvertAll(n => n.directions));
            Assert.Equal(new[] { true, true, true, true }, track.ConvertAll(n => n.showTerminal));
            // Placing on an existing track removes it: (1, 0) drops its +y bit, 11 - 1 = 10, and
            // as a straight piece it shows no terminal.
            data.PlaceTrack(new Vector2Int(1, 1));
            Assert.Equal(10, track[1].directions);
            Assert.False(track[1].showTerminal);
            data.PlaceTrack(new Vector2Int(9, 9));
            data.PlaceTrack(new Vector2Int(9, 9));
            Assert.Single(data.blockTracks);

            // SetupBlockTrack rebuilds the groups: there are now two, and the first has four masks
            // where three were left above.
            data.SetupBlockTrack();
            Assert.Equal(2, data.blockTracks.Count);
            Assert.Equal(new[] { 2, 11, 4, 8 }, data.blockTracks[0].track.ConvertAll(n => n.directions));
            Assert.Equal(new Vector2Int(3, 3), data.blockTracks[0].GetNode().coords);
        }

        [Fact]
        public void AntiButtonEventsAndTheirClearing()
        {
            UiDataStorageNodeAntiButton button = new GameObject("Close").AddComponent<UiDataStorageNodeAntiButton>();
            List<string> heard = new List<string>();
            button.pressedDownAction += () => heard.Add("down");
            button.pressedUpAction += () => heard.Add("up");
            button.OnPressedDown();
            button.OnPressedUp();
            // Only the down list is cleared, so the second round records just "up";
            // ClearAllActions then silences the last press.
            button.ClearPressedDownActionList();
            button.OnPressedDown();
            button.OnPressedUp();
            button.ClearAllActions();
            button.OnPressedUp();
            Assert.Equal(new[] { "down", "up", "up" }, heard);
        }

        [Fact]
        public void AspectModeReferenceIsRemappedOnlyWhenMapped()
        {
            UiDataStorageNodeAspectModeValue original = new GameObject("Mode").AddComponent<UiDataStorageNodeAspectModeValue>();
            UiDataStorageNodeAspectModeValue copy = new GameObject("Copy").AddComponent<UiDataStorageNodeAspectModeValue>();
            UiDataStorageNodeAspectRatioFitter.AspectModeValue value = new UiDataStorageNodeAspectRatioFitter.AspectModeValue();
            GameScene.Set(value, "referenceValue", original);
            // An empty map leaves the reference unchanged; a map with an entry for it swaps in the
            // copy.
            value.RemapReference(new ReferenceMap());
            Assert.Same(original, GameScene.Get<UiDataStorageNodeAspectModeValue>(value, "referenceValue"));
            ReferenceMap map = new ReferenceMap();
            map.Add(original, copy);
            value.RemapReference(map);
            Assert.Same(copy, GameScene.Get<UiDataStorageNodeAspectModeValue>(value, "referenceValue"));
        }

        [Fact]
        public void LoadingScreenNotifiesItsListenersAtStart()
        {
            List<string> heard = new List<string>();
            Action<NotificationLoadingScreenStart> start = n => heard.Add("start " + (n.loadingScreen == Scene.LoadingScreen));
            Action<NotificationOnLoadingScreenFullyVisible> visible = n => heard.Add("visible " + (n.loadingScreen == Scene.LoadingScreen) + " " + (LevelController.CurrentLevel ? FloorTiles() : 0));
            Action<NotificationOnLoadingScreenFullyHidden> hidden = n => heard.Add("hidden " + (n.loadingScreen == Scene.LoadingScreen) + " " + FloorTiles());
            // The listeners go on the static NotificationManager before Start so they hear the
            // boot, and come off afterwards so later tests do not call them.
            NotificationManager.AddListener(start);
            NotificationManager.AddListener(visible);
            NotificationManager.AddListener(hidden);
            Start();
            NotificationManager.RemoveListener(start);
            NotificationManager.RemoveListener(visible);
            NotificationManager.RemoveListener(hidden);
            // At visible there is no level or no floor tile yet (0); by hidden the level has 19.
            Assert.Equal(new[] { "start True", "visible True 0", "hidden True 19" }, heard);
        }
    }
}
