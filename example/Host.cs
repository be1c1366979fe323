/*
 * Drives the game without a window, from typed text commands. Boot resets the engine host, points
 * PlayerPrefs at a file, seeds Random and loads the scene that SceneBuilder builds, so it has to
 * run before any command. Execute captures everything written to Console while one command runs,
 * and Run passes the command to helpers that fake mouse or key input and step frames. Press and
 * Show both walk the active objects in draw order. Show prints the UI rectangles first, then a
 * summary of towers, enemies, projectiles, coins, particles and the unlock camera, with positions
 * in screen pixels.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts.FX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MergeExample
{
    /// <summary>
    /// The engine's part: loads the scene, runs frames and turns typed commands into input.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Prefs file used when Boot is given no path.
        /// </summary>
        public const string DefaultPrefsPath = "PlayerPrefs.json";

        /// <summary>
        /// Number of in-between frames a drag takes. For drag 0 0 60 0 the pointer moves to x 10,
        /// 20, …, 60, one frame each, so the last step lands exactly on the target.
        /// </summary>
        private const int DragFrames = 6;

        /// <summary>
        /// The engine host is reset before anything else, so calling Boot again starts from an
        /// empty state. The fixed seed makes Random repeat the same sequence from run to run. The
        /// final Step lets the loaded scene run one frame before the first command arrives.
        /// </summary>
        public static void Boot(string prefsPath = null, int seed = 1)
        {
            EngineHost.Reset();
            PlayerPrefs.FilePath = prefsPath ?? DefaultPrefsPath;
            UnityEngine.Random.InitState(seed);
            EngineHost.RegisterScene(SceneBuilder.SceneName, SceneBuilder.Build);
            EngineHost.LoadFirstScene(SceneBuilder.SceneName);
            EngineHost.Step();
        }

        /// <summary>
        /// Runs one command and returns what it printed, the game's log lines included.
        /// </summary>
        public static string Execute(string line)
        {
            // Console output is redirected for the length of one command, so anything the game
            // logs lands in the returned text.
            var output = new StringWriter();
            System.IO.TextWriter previous = System.Console.Out;
            System.Console.SetOut(output);

            try
            {
                // Splitting on spaces and tabs and dropping empty entries makes "click  10   20"
                // valid. A blank line yields no words, and Run then does nothing.
                Run(line.Trim().Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries), output);
            }
            catch (System.Exception exception)
            {
                // A missing argument, an unparsable number or an unknown key name throws here. It
                // becomes an "error:" line and does not end the input loop.
                output.WriteLine("error: " + exception.Message);
            }
            finally
            {
                // Restored in finally, so a failing command never leaves Console pointing at a
                // discarded writer.
                System.Console.SetOut(previous);
            }

            return output.ToString();
        }

        private static void Run(string[] words, TextWriter output)
        {
            if (words.Length == 0)
            {
                return;
            }

            switch (words[0])
            {
                case "wait":
                    // The parsed number goes straight to EngineHost.Run; this command does no
                    // input of its own.
                    EngineHost.Run(Number(words, 1));
                    break;
                case "click":
                    Click(new Vector3(Number(words, 1), Number(words, 2), 0));
                    break;
                case "drag":
                    Drag(new Vector3(Number(words, 1), Number(words, 2), 0), new Vector3(Number(words, 3), Number(words, 4), 0));
                    break;
                case "press":
                    // The remaining words are rejoined with single spaces, so an object name
                    // containing spaces can be pressed. Repeated spaces in a name collapse to one.
                    Press(string.Join(" ", words.Skip(1)), output);
                    break;
                case "key":
                    // The key name is matched case-insensitively against KeyCode, then one frame
                    // is stepped so the game can see the press.
                    EngineHost.PressKey(System.Enum.Parse<KeyCode>(words[1], true));
                    EngineHost.Step();
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    EngineHost.SendApplicationQuit();
                    output.WriteLine("bye");
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        private static float Number(string[] words, int index)
        {
            // InvariantCulture makes "1.5" parse the same on any machine locale. An index past the
            // end of words throws, and Execute reports it.
            return float.Parse(words[index], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Press and release happen in separate frames, so the game sees one frame with the button
        /// down and then one with it up.
        /// </summary>
        private static void Click(Vector3 point)
        {
            EngineHost.SetMousePosition(point);
            EngineHost.PressMouse();
            EngineHost.Step();
            EngineHost.ReleaseMouse();
            EngineHost.Step();
        }

        /// <summary>
        /// The first frame presses at the start point, DragFrames frames follow the straight line
        /// to the end point, and the release happens at the end. That makes eight steps in all.
        /// </summary>
        private static void Drag(Vector3 from, Vector3 to)
        {
            EngineHost.SetMousePosition(from);
            EngineHost.PressMouse();
            EngineHost.Step();

            for (int i = 1; i <= DragFrames; i++)
            {
                EngineHost.SetMousePosition(Vector3.Lerp(from, to, i / (float)DragFrames));
                EngineHost.Step();
            }

            EngineHost.ReleaseMouse();
            EngineHost.Step();
        }

        private static void Press(string name, TextWriter output)
        {
            // LastOrDefault picks the latest object in draw order, which is the frontmost one when
            // several share a name. Only objects that have a RectTransform count.
            GameObject target = DrawOrder().LastOrDefault(go => go.name == name && go.GetComponent<RectTransform>() != null);

            if (target == null)
            {
                output.WriteLine("no active UI object named " + name);
                return;
            }

            Vector3 centre = ScreenCentre(target.GetComponent<RectTransform>());
            // The equivalent click command is printed, rounded to whole pixels, so a session can
            // be replayed with plain clicks.
            Line(output, $"click {centre.x:0} {centre.y:0}");
            Click(centre);
        }

        /// <summary>
        /// Active objects in draw order: roots in creation order, each followed by its children.
        /// </summary>
        private static List<GameObject> DrawOrder()
        {
            var result = new List<GameObject>();

            // The loop runs over a snapshot list and starts only from root objects. Children are
            // reached through Collect, in child order.
            foreach (GameObject go in EngineHost.SceneObjects.ToList())
            {
                if (go.transform.parent == null)
                {
                    Collect(go.transform, result);
                }
            }

            return result;
        }

        private static void Collect(Transform t, List<GameObject> result)
        {
            // An inactive object cuts off its whole subtree, so only objects active in the
            // hierarchy are listed.
            if (!t.gameObject.activeSelf)
            {
                return;
            }

            result.Add(t.gameObject);

            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), result);
            }
        }

        /// <summary>
        /// With a UI camera, the world position is projected to screen pixels. Without one, the
        /// position is taken as already being in pixels.
        /// </summary>
        private static Vector3 ScreenCentre(RectTransform rect)
        {
            Camera uiCamera = SceneBuilder.UiCamera;
            return uiCamera != null ? uiCamera.WorldToScreenPoint(rect.position) : rect.position;
        }

        private static void Show(TextWriter output)
        {
            Line(output, $"-- screen at {Time.time:0.00} s, time scale {Time.timeScale:0.##} (rects: centre x,y and size w x h; transparent images left out) --");

            foreach (GameObject go in DrawOrder())
            {
                var rect = go.GetComponent<RectTransform>();
                if (rect == null)
                {
                    continue;
                }

                string where = RectText(rect);
                var button = go.GetComponent<Button>();
                var image = go.GetComponent<Image>();
                var text = go.GetComponent<TMP_Text>();

                // A button is listed whether or not its image is transparent. A plain image is
                // listed only if its alpha is above zero.
                if (button != null)
                {
                    Line(output, $"button {go.name} {(button.interactable ? "interactable" : "disabled")}{(image != null ? " " + ImageText(image) : "")} {where}");
                }
                else if (image != null && image.color.a > 0)
                {
                    Line(output, $"image  {go.name} {ImageText(image)} {where}");
                }

                // A text line can follow the button or image line of the same object. Newlines are
                // escaped so each entry stays on one output line.
                if (text != null && !string.IsNullOrEmpty(text.text))
                {
                    Line(output, $"text   {go.name} \"{text.text.Replace("\n", "\\n")}\" {where}");
                }
            }

            ShowWorld(output);
        }

        private static void Line(TextWriter output, System.FormattableString line)
        {
            // Formatted with InvariantCulture, so decimals always print with a dot.
            output.WriteLine(line.ToString(CultureInfo.InvariantCulture));
        }

        private static string RectText(RectTransform rect)
        {
            Vector3 centre = ScreenCentre(rect);
            Vector3 scale = rect.lossyScale;
            // Size is sizeDelta times the lossy scale. For example, 200 x 100 under a scale of 0.5
            // prints as 100x50.
            return System.FormattableString.Invariant($"@{centre.x:0},{centre.y:0} {rect.sizeDelta.x * scale.x:0}x{rect.sizeDelta.y * scale.y:0}");
        }

        private static string ImageText(Image image)
        {
            Color c = image.color;
            string sprite = image.sprite != null ? image.sprite.name : "none";
            return System.FormattableString.Invariant($"sprite={sprite} fill={image.fillAmount:0.##} rgba={c.r:0.##},{c.g:0.##},{c.b:0.##},{c.a:0.##}");
        }

        private static void ShowWorld(TextWriter output)
        {
            Camera main = Camera.main;
            List<GameObject> live = EngineHost.SceneObjects.ToList();

            // Towers are sorted by Index. A tower hidden in the hierarchy is reported without
            // position or contents.
            foreach (MergeTurretBase tower in live.Select(go => go.GetComponent<MergeTurretBase>()).Where(t => t != null).OrderBy(t => t.Index))
            {
                if (!tower.gameObject.activeInHierarchy)
                {
                    Line(output, $"tower  {tower.Index} {tower.name} hidden");
                    continue;
                }

                MergeTurret robot = tower.ActiveTurret;
                string holds = robot != null ? $"robot L{robot.Level} {RobotName(robot.Level)} ({robot.name})" : "empty";
                Line(output, $"tower  {tower.Index} {tower.name} {ScreenText(main, tower.transform.position)}: {holds}");
            }

            foreach (MergeEnemy enemy in live.Select(go => go.GetComponent<MergeEnemy>()).Where(e => e != null && e.gameObject.activeInHierarchy))
            {
                Damageable life = enemy.Damageable;
                // The state is empty when the enemy has no Damageable, "dead" once it is not
                // alive, and otherwise shows its life ratio with current and starting life.
                string state = life == null ? "" : life.IsAlive ? System.FormattableString.Invariant($"life {life.LifeRatio:0.00} ({life.Life:0.#}/{life.StartingLife:0.#})") : "dead";
                Line(output, $"enemy  {enemy.name}{(enemy.IsBoss ? " BOSS" : "")} L{enemy.Level} path {enemy.PathIndex} {ScreenText(main, enemy.transform.position)} {state}");
            }

            // Only active objects are counted, and the line is skipped when both counts are zero.
            int projectiles = live.Count(go => go.activeInHierarchy && go.GetComponent<ProjectileFx>() != null);
            int coins = live.Count(go => go.activeInHierarchy && go.GetComponent<FlyingCoin>() != null);
            if (projectiles + coins > 0)
            {
                Line(output, $"flying {projectiles} projectile(s), {coins} coin(s)");
            }

            // Particle systems that have played or emitted at least once are grouped by name. Each
            // group shows its size, its summed counters and how many are playing now.
            foreach (IGrouping<string, ParticleSystem> group in live
                         .Select(go => go.GetComponent<ParticleSystem>())
                         .Where(p => p != null && (p.PlayCount > 0 || p.EmitCount > 0))
                         .GroupBy(p => p.name))
            {
                Line(output, $"particles {group.Key} x{group.Count()}: {group.Sum(p => p.PlayCount)} play(s), {group.Sum(p => p.EmitCount)} emitted, {group.Count(p => p.isPlaying)} playing");
            }

            UnlockCamera unlock = live.Select(go => go.GetComponent<UnlockCamera>()).FirstOrDefault(u => u != null);
            if (unlock != null && unlock.gameObject.activeInHierarchy)
            {
                // The model shown is the first MergeTurret found anywhere under the first
                // UnlockCamera.
                MergeTurret model = live.Select(go => go.GetComponent<MergeTurret>()).FirstOrDefault(m => m != null && IsUnder(m.transform, unlock.transform));
                Line(output, $"unlock camera shows {(model != null ? $"robot L{model.Level} {RobotName(model.Level)} ({model.name})" : "nothing")}");
            }
        }

        private static bool IsUnder(Transform t, Transform root)
        {
            // The walk starts at t itself, so an object counts as being under itself.
            for (; t != null; t = t.parent)
            {
                if (t == root)
                {
                    return true;
                }
            }

            return false;
        }

        private static string ScreenText(Camera camera, Vector3 world)
        {
            // With no main camera, world lines simply omit their position.
            if (camera == null)
            {
                return "";
            }

            Vector3 screen = camera.WorldToScreenPoint(world);
            return System.FormattableString.Invariant($"@{screen.x:0},{screen.y:0}");
        }

        private static string RobotName(int level)
        {
            var content = SceneBuilder.Content;
            var data = content != null ? content.Robots.FirstOrDefault(r => r.Level == level) : null;
            // Returns the quoted name of the first robot entry with that level, or an empty string
            // when there is no content or no match.
            return data != null ? $"\"{data.Name}\"" : "";
        }
    }
}
