/*
 * Gives every test its own scene and a clean global state. The constructor resets shared engine
 * state and starts collecting log messages. Start writes the saved level into a per-test prefs
 * file before building the scene, and the helpers then swipe, press and read the scene back. The
 * assembly attribute runs tests one at a time, since they share static state such as
 * PlayerPrefs.FilePath and LevelController.CurrentLevel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DallaVo;
using Example;
using Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Builds the example's scene on a fresh engine, with its own PlayerPrefs file, and fails the test
    /// when a script threw.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();
        protected readonly List<string> Exceptions = new List<string>();
        protected GameScene Scene;
        /// <summary>
        /// A new GUID per test instance keeps the prefs files apart, and Dispose deletes this one.
        /// </summary>
        readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        /// <summary>
        /// Defaults to the Options value. A subclass can change it before calling Start, which
        /// passes it on, but StartDebugScene does not.
        /// </summary>
        protected string LevelsPath = new GameScene.Options().LevelsPath;

        protected SceneTest()
        {
            // A fixed culture, seed 7 and cleared counters make each test begin the same way,
            // whatever ran before it.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            VoodooSauce.Reset();
            Handheld.VibrateCount = 0;
            Social.Scores.Clear();
            HapticFeedback.enabled = true;
            UnityEngine.Random.InitState(7);
            // Subscribed here and removed in Dispose. Exception messages go to Exceptions, and all
            // others go to Logs.
            Debug.Logged += OnLogged;
        }

        void OnLogged(LogType type, string message)
        {
            (type == LogType.Exception ? Exceptions : Logs).Add(message);
        }

        /// <summary>
        /// Builds the scene (saved level and LevelController switches as given) and runs it until it
        /// waits for the player.
        /// </summary>
        protected GameScene Start(int savedLevel = 0, params string[] switches)
        {
            // Wiping the file first means no key from an earlier Start in the same test survives.
            // Save writes the level before the scene is built and reads it.
            PlayerPrefs.FilePath = m_Prefs;
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("level", savedLevel);
            PlayerPrefs.Save();
            GameScene.Options options = new GameScene.Options { PrefsPath = m_Prefs, LevelsPath = LevelsPath };
            options.Switches.AddRange(switches);
            Scene = new GameScene(options);
            Player.RunUntilIdle();
            return Scene;
        }

        protected GameScene StartDebugScene(params string[] switches)
        {
            // Unlike Start, this leaves the prefs file as it is and keeps the default levels path.
            GameScene.Options options = new GameScene.Options { PrefsPath = m_Prefs, DebugScene = true };
            options.Switches.AddRange(switches);
            Scene = new GameScene(options);
            Player.RunUntilIdle();
            return Scene;
        }

        /// <summary>
        /// Dismisses the first-run panel, so the ball takes input.
        /// </summary>
        protected void Dismiss()
        {
            Player.Press("UIController.OnDismissCrossPromo");
            Player.RunUntilIdle();
        }

        protected void Swipe(params string[] directions)
        {
            foreach (string direction in directions)
            {
                Player.Swipe(Direction(direction));
                Player.RunUntilIdle();
            }
        }

        /// <summary>
        /// Swipes a solution written for the unflipped level, mirrored as the level was flipped.
        /// </summary>
        protected void Play(string solution)
        {
            // The built level may be flipped on either axis, so all four flip pairs are tried by
            // mirroring the prefab's start and every tile into the built grid. In a 5-column
            // level, for example, a prefab start x of 1 maps to 5 - 1 - 1 = 3 when flipped
            // horizontally. The first pair that matches mirrors the solution's directions before
            // swiping; if none matches, nothing is swiped.
            Level level = LevelController.CurrentLevel;
            LevelData prefab = Scene.Levels.First(l => l.name == level.name).levelData;
            LevelData data = level.levelData;
            bool[] flips = { false, true };
            foreach (bool h in flips)
            {
                foreach (bool v in flips)
                {
                    bool same = data.Start == new Vector2Int(h ? data.Cols - 1 - prefab.Start.x : prefab.Start.x, v ? data.Rows - 1 - prefab.Start.y : prefab.Start.y);
                    // The tile loop stops at the first tile that differs.
                    for (int i = 0; same && i < data.Tiles.Length; i++)
                    {
                        int x = i % data.Cols, y = i / data.Cols;
                        same = data.Tiles[i] == prefab.Tiles[(v ? data.Rows - 1 - y : y) * data.Cols + (h ? data.Cols - 1 - x : x)];
                    }
                    if (same)
                    {
                        Swipe(solution.Split(' ').Select(d => h && d == "left" ? "right" : h && d == "right" ? "left" : v && d == "up" ? "down" : v && d == "down" ? "up" : d).ToArray());
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Any name other than up, down or left becomes right.
        /// </summary>
        protected static Vector2Int Direction(string name)
        {
            switch (name)
            {
                case "up": return Vector2Int.up;
                case "down": return Vector2Int.down;
                case "left": return Vector2Int.left;
                default: return Vector2Int.right;
            }
        }

        /// <summary>
        /// The painted floor tiles of the current level.
        /// </summary>
        protected static int PaintedTiles()
        {
            // m_Painted is private, so it is read through GameScene.Get.
            return LevelController.CurrentLevel.GetComponentsInChildren<PaintableTile>().Count(t => GameScene.Get<bool>(t, "m_Painted"));
        }

        protected static int FloorTiles()
        {
            return LevelController.CurrentLevel.GetComponentsInChildren<PaintableTile>().Length;
        }

        protected static bool Fired(string animator, string trigger)
        {
            return GameScene.FindAnimator(animator).FiredTriggers.Contains(trigger);
        }

        protected static bool Flag(string animator, string name)
        {
            return GameScene.FindAnimator(animator).GetBool(name);
        }

        /// <summary>
        /// Unsubscribing and deleting the file come before the assertion, so both happen even when
        /// the test fails on a logged exception.
        /// </summary>
        public void Dispose()
        {
            Debug.Logged -= OnLogged;
            File.Delete(m_Prefs);
            Assert.Empty(Exceptions);
        }
    }
}
