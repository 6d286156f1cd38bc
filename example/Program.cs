/*
 * Drives the game from a console: switches become scene options, the scene is built, and each
 * input line then runs as a command. Run wraps each step so that an exception becomes a log line
 * and the loop goes on. After each command, Player.RunUntilIdle advances the game until it waits
 * again. Print compares the UI texts and Animator bools with the values kept in the static
 * dictionaries since the previous print, and writes only the changes, the fired triggers, the
 * buffered logs and a status line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using DallaVo.DebugManager;
using Game;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// dotnet run --project example [-- [levels.json] [--debug] [--set m_Name=value ...] [--cohort NAME] [--seed N]]
    /// Builds the scene, runs it until the game waits for the player, then reads one command a line
    /// and prints what changed on the screen after each.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Also the message of the ArgumentException that Execute throws for an unknown command, so
        /// Run logs it as the hint.
        /// </summary>
        const string Usage = "commands: up | down | left | right | key NAME | tap | wait SECONDS | press Component.Method [ARGUMENT ...] | debug OPTION VALUE | quit";

        /// <summary>
        /// The Animator bools the scripts set.
        /// </summary>
        static readonly string[] BoolNames = { "hit", "on", "Show", "show", "level_number", "stuck", "noads", "Out_Of_Moves", "Skin_Selector", "Skin_Unlocked" };

        /// <summary>
        /// Filled by the Logged handler and by Run's catch. Print writes it and then clears it, so
        /// each line appears once, after the command that caused it.
        /// </summary>
        static readonly List<string> Logs = new List<string>();
        /// <summary>
        /// Last printed value of each text; a text not yet in here counts as changed only when it
        /// is non-empty.
        /// </summary>
        static readonly Dictionary<TextMeshProUGUI, string> Texts = new Dictionary<TextMeshProUGUI, string>();
        /// <summary>
        /// Last seen value per animator and bool. A missing pair reads as false, so bools that are
        /// already true show up on the first print.
        /// </summary>
        static readonly Dictionary<(Animator, string), bool> Bools = new Dictionary<(Animator, string), bool>();

        static void Main(string[] args)
        {
            GameScene.Options options = new GameScene.Options();
            int? seed = null;
            // --set, --cohort and --seed take the following argument through ++i and throw
            // IndexOutOfRangeException when it is missing. Any other word, unknown switches
            // included, becomes the levels path, and the last one wins.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--debug":
                        options.DebugScene = true;
                        break;
                    case "--set":
                        options.Switches.Add(args[++i]);
                        break;
                    case "--cohort":
                        options.Cohort = Enum.Parse<GameManager.MixPanelCohort>(args[++i], true);
                        break;
                    case "--seed":
                        seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                        break;
                    default:
                        options.LevelsPath = args[i];
                        break;
                }
            }

            GameScene scene = new GameScene(options);
            // Seeded only after the scene is built, so random draws made while building don't
            // follow the seed.
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            // Subscribed after the scene is built, so messages logged during construction are not
            // collected. Any type other than Log or Warning is tagged as an error.
            Debug.Logged += (type, message) => Logs.Add((type == LogType.Log ? "[log] " : type == LogType.Warning ? "[warning] " : "[error] ") + message);
            // Pairs each colour name with the letter at the same index of PaintLetters, so that
            // array needs at least as many entries as there are colours.
            Console.WriteLine("paint: " + string.Join(" ", Enum.GetNames(typeof(Colors.colorNames)).Select((name, i) => GameScene.PaintLetters[i] + "=" + name)) + "; O ball, * star, B block, ~ invisible floor, % damaged wall, x broken wall");
            Console.WriteLine(Usage);
            Run(() => Player.RunUntilIdle());
            Print(scene);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                // Checked before the echo, so quit prints nothing; end of input also ends the
                // loop.
                if (words[0] == "quit")
                {
                    break;
                }
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line.Trim());
                }
                // If the command throws, RunUntilIdle is skipped for that line, but the print
                // still follows.
                Run(() =>
                {
                    Execute(scene, words);
                    Player.RunUntilIdle();
                });
                Print(scene);
            }
        }

        /// <summary>
        /// A missing argument after key, wait or press throws IndexOutOfRangeException, which Run
        /// logs like any other failure.
        /// </summary>
        static void Execute(GameScene scene, string[] words)
        {
            switch (words[0])
            {
                case "up":
                    Player.Swipe(Vector2Int.up);
                    break;
                case "down":
                    Player.Swipe(Vector2Int.down);
                    break;
                case "left":
                    Player.Swipe(Vector2Int.left);
                    break;
                case "right":
                    Player.Swipe(Vector2Int.right);
                    break;
                case "key":
                    Player.Key(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "tap":
                    Player.Tap();
                    break;
                case "wait":
                    EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "press":
                    Player.Press(words[1], words[2..]);
                    break;
                case "debug":
                    // All words between debug and the last one form the label, so a label may hold
                    // spaces: debug Move Speed 3 sets the option Move Speed to 3. A bare debug
                    // throws, because the range 1..^1 is then invalid.
                    DebugManager.SetOption(scene.LevelController, string.Join(" ", words[1..^1]), words[^1]);
                    break;
                default:
                    throw new ArgumentException(Usage);
            }
        }

        /// <summary>
        /// Catches every exception, so one bad command doesn't end the session.
        /// </summary>
        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Frame 0 of the exception's trace is the method that threw. The frame or its
                // method can be null, and then no location is added.
                StackFrame frame = new StackTrace(e).GetFrame(0);
                string at = frame?.GetMethod() == null ? "" : " (at " + frame.GetMethod().DeclaringType?.Name + "." + frame.GetMethod().Name + ")";
                Logs.Add("[exception] " + e.GetType().Name + ": " + e.Message + at);
            }
        }

        /// <summary>
        /// The maze, the UI texts that changed, the Animator bools that changed and the triggers
        /// fired, the log lines, then a status line.
        /// </summary>
        static void Print(GameScene scene)
        {
            Console.Write(scene.Maze());
            foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>(true))
            {
                // A null text is treated as empty, so it prints nothing until it gets content.
                string value = text.text ?? "";
                if (Texts.TryGetValue(text, out string old) ? old != value : value != "")
                {
                    Console.WriteLine("text " + text.name + ": " + value.Replace("\n", " / "));
                }
                Texts[text] = value;
            }
            Animator[] animators = Object.FindObjectsOfType<Animator>(true);
            foreach (Animator animator in animators)
            {
                // Same-named animators (the level's stars) are told apart by their order.
                Animator[] namesakes = animators.Where(a => a.name == animator.name).ToArray();
                // For example, two animators named Star become Star 1 and Star 2.
                string label = namesakes.Length > 1 ? animator.name + " " + (Array.IndexOf(namesakes, animator) + 1) : animator.name;
                List<string> changes = new List<string>();
                foreach (string name in BoolNames)
                {
                    bool value = animator.GetBool(name);
                    Bools.TryGetValue((animator, name), out bool old);
                    if (value != old)
                    {
                        changes.Add(name + "=" + (value ? "true" : "false"));
                    }
                    Bools[(animator, name)] = value;
                }
                // Each trigger prints once with its count: pop fired three times gives pop! x3.
                foreach (IGrouping<string, string> trigger in animator.FiredTriggers.GroupBy(t => t))
                {
                    changes.Add(trigger.Key + "!" + (trigger.Count() > 1 ? " x" + trigger.Count() : ""));
                }
                animator.FiredTriggers.Clear();
                if (changes.Count > 0)
                {
                    Console.WriteLine("anim " + label + ": " + string.Join(", ", changes));
                }
            }
            foreach (string log in Logs)
            {
                Console.WriteLine(log);
            }
            Logs.Clear();

            Level level = LevelController.CurrentLevel;
            // Level is zero-based, so Level 0 shows as level 1; without a GameManager the status
            // reads debug scene.
            string status = scene.GameManager ? "-- level " + (scene.GameManager.Level + 1) : "-- debug scene";
            status += level ? " \"" + level.name + "\"" : "";
            if (scene.LevelController.m_LimitedMoves)
            {
                status += " | moves left " + LevelController.MovesLeft;
            }
            if (GameScene.Get<CanvasGroup>(scene.UIController, "m_CrossPromoGroup").alpha > 0)
            {
                status += " | tap to play";
            }
            if (scene.Player)
            {
                status += " | ball " + GameScene.Get<string>(scene.Player, "m_CurrentSkin") + " " + GameScene.PaintLetter(GameScene.Get<Color>(scene.Player, "m_Color"));
            }
            status += " | premium " + (VoodooSauce.IsPremium() ? "yes" : "no") + " | interstitials " + VoodooSauce.InterstitialsShown + " | videos " + VoodooSauce.RewardedVideosShown + " | vibrations " + Handheld.VibrateCount;
            Console.WriteLine(status);
        }
    }
}
