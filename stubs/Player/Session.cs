/*
 * Stand-in for the Unity player's part around the game: one run of the game on simulated time.
 * Start applies the settings, builds the scene and runs frames until the home screen is up; the
 * commands then act as a person on the device would (tap, drag, wait, pause, network) and Screen
 * prints what is on the display as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Main.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace OneLinePlayer
{
    public sealed class Session : IDisposable
    {
        private static WebStandIn web;

        private GameObject canvas;

        public static Session Start(string prefsPath = null, string language = "English", bool network = true)
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS", prefsPath);
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
            if (web == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WEB_BASE")))
            {
                web = new WebStandIn();
                Environment.SetEnvironmentVariable("UNITY_WEB_BASE", web.BaseUrl);
            }

            PlayerLoop.Reset();
            Application.SetInternetReachable(network);
            SceneBuilder.Build();

            var session = new Session();
            for (int i = 0; i < 600 && (UnityEngine.Object.FindObjectOfType<SceneData>() == null || !SceneData.IsGameState(SceneData.GameState.Home)); i++)
            {
                RunFrames(1);
            }
            RunFrames(3);
            session.canvas = UnityEngine.Object.FindObjectOfType<SceneData>().gameObject;
            return session;
        }

        /// <summary>
        /// Runs one typed command.
        /// </summary>
        public void Execute(string commandLine)
        {
            try
            {
                Console.WriteLine("> " + commandLine);
                var words = commandLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var rest = string.Join(" ", words.Skip(1));
                var numbers = words.Skip(1).Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
                switch (words.FirstOrDefault())
                {
                    case null:
                        break;
                    case "tap":
                        Tap(rest);
                        break;
                    case "drag":
                        Drag(Enumerable.Range(0, numbers.Length / 2).Select(i => new Vector2(numbers[2 * i], numbers[2 * i + 1])).ToArray());
                        break;
                    case "wait":
                        Wait(numbers[0]);
                        break;
                    case "screen":
                        Console.Write(Screen());
                        break;
                    case "pause":
                        Pause();
                        break;
                    case "resume":
                        Resume();
                        break;
                    case "network":
                        Network(rest == "on");
                        break;
                    case "quit":
                        Quit();
                        break;
                    default:
                        Console.WriteLine("commands: tap NAME, drag X Y X Y..., wait SECONDS, screen, pause, resume, network on|off, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Taps the topmost active button named so (or whose path ends so, or whose text reads so)
        /// if it is interactable and nothing drawn over it takes the tap.
        /// </summary>
        public bool Tap(string name)
        {
            var all = Geometry.DrawOrder(canvas).ToList();
            var target = all.LastOrDefault(go => go.name == name || Geometry.PathOf(go).EndsWith("/" + name))
                         ?? all.LastOrDefault(go => go.GetComponent<Button>() != null
                                                    && go.GetComponentsInChildren<Text>().Any(t => string.Equals(t.text, name, StringComparison.OrdinalIgnoreCase)));
            var button = target?.GetComponent<Button>();
            var position = button == null ? Vector2.zero : Geometry.CanvasPosition(target.transform.parent, target.transform.localPosition);
            var cover = Geometry.TopHit(canvas, position);
            if (button == null || cover != null && all.IndexOf(cover) > all.IndexOf(target) && !Geometry.PathOf(cover).StartsWith(Geometry.PathOf(target) + "/"))
            {
                Console.WriteLine("tap " + name + ": " + (button == null ? "no active button" : "covered by " + Geometry.PathOf(cover)));
                return false;
            }
            if (!button.interactable || !button.isActiveAndEnabled)
            {
                Console.WriteLine("tap " + name + ": not interactable");
                return false;
            }
            Input.SetMouse(position, false);
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
            {
                // Only the target's own IPointerClickHandler components get the click, with just
                // its position set, and Input never reports a press for it. Unity's EventSystem
                // would raycast, send pointer down and up, and pass the click to the nearest
                // parent with a click handler.
                Guard(() => handler.OnPointerClick(new PointerEventData(EventSystem.current) { position = position }));
            }
            RunFrames(5);
            return true;
        }

        /// <summary>
        /// Presses at the first point (the topmost graphic there, or the nearest of its parents
        /// with an IPointerDownHandler, gets it), moves through the others over 6 frames each and
        /// releases.
        /// </summary>
        public void Drag(params Vector2[] points)
        {
            Input.SetMouse(points[0], true);
            for (var t = Geometry.TopHit(canvas, points[0])?.transform; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<IPointerDownHandler>();
                foreach (var handler in handlers)
                {
                    // Only pointer down reaches the scripts. Unity's EventSystem would also send
                    // begin drag, drag, pointer up and end drag events, so here the moves and the
                    // release are seen only through Input.
                    Guard(() => handler.OnPointerDown(new PointerEventData(EventSystem.current) { position = points[0] }));
                }
                if (handlers.Length > 0)
                {
                    break;
                }
            }
            RunFrames(2);
            for (int i = 1; i < points.Length; i++)
            {
                for (int step = 1; step <= 6; step++)
                {
                    Input.SetMouse(Vector2.Lerp(points[i - 1], points[i], step / 6f), true);
                    RunFrames(1);
                }
            }
            Input.SetMouse(points[points.Length - 1], false);
            RunFrames(3);
        }

        public void Wait(float seconds)
        {
            RunFrames((int)Math.Round(seconds * 60f));
        }

        public void Pause()
        {
            Guard(() => PlayerLoop.SendApplicationPause(true));
        }

        public void Resume()
        {
            Guard(() => PlayerLoop.SendApplicationPause(false));
            RunFrames(1);
        }

        public void Network(bool on)
        {
            Application.SetInternetReachable(on);
        }

        public void Quit()
        {
            PlayerPrefs.Save();
            Console.WriteLine("PlayerPrefs saved");
        }

        public void Dispose()
        {
            Quit();
            PlayerLoop.Reset();
        }

        private static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Guard(PlayerLoop.RunFrame);
            }
        }

        /// <summary>
        /// An exception in a script is printed and play goes on, as in the Unity player.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("[exception] " + e);
            }
        }

        public List<Vector2> PointPositions()
        {
            var game = SceneData.GameRootController;
            return game.gameObject.activeInHierarchy
                ? game.pointControllers.Where(p => p.gameObject.activeInHierarchy).Select(p => Geometry.CanvasPosition(p.transform.parent, p.transform.localPosition)).ToList()
                : new List<Vector2>();
        }

        /// <summary>
        /// Every active object of the canvas, indented by depth: buttons in [brackets], texts in
        /// quotes, board points and lines with their positions; runs of identical lines once with a count.
        /// </summary>
        public string Screen()
        {
            var lines = new List<string>();
            Describe(canvas, "", lines);
            var sb = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "--- screen at {0:0.00}s ---\n", Time.time));
            for (int i = 0; i < lines.Count; i++)
            {
                int run = 1;
                while (i + run < lines.Count && lines[i + run] == lines[i])
                {
                    run++;
                }
                sb.AppendLine(lines[i] + (run > 1 ? " x" + run : ""));
                i += run - 1;
            }
            var points = PointPositions();
            if (points.Count > 0)
            {
                sb.AppendLine("board points (drag X Y): " + string.Join("  ", points.Select(Format)));
            }
            return sb.ToString();
        }

        private static void Describe(GameObject go, string indent, List<string> lines)
        {
            var label = indent + go.name;
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                label = indent + "[" + go.name + (button.interactable ? "]" : "] (disabled)");
            }
            var text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                label += " \"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"";
            }
            if (go.GetComponent<PointController>() != null)
            {
                label += " at " + Format(Geometry.CanvasPosition(go.transform.parent, go.transform.localPosition));
            }
            var line = go.GetComponent<LineController>();
            if (line != null && line.lineInfo != null)
            {
                label += " " + line.lineInfo.type + " " + Format(Geometry.CanvasPosition(go.transform.parent, line.lineInfo.beginPosition))
                         + (line.lineInfo.type == Main.Data.LineInfo.Type.OneWay ? " -> " : " - ")
                         + Format(Geometry.CanvasPosition(go.transform.parent, line.lineInfo.endPosition)) + " drawn " + line.drawLineCount;
            }
            lines.Add(label);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Describe(child.gameObject, indent + "  ", lines);
                }
            }
        }

        private static string Format(Vector2 p)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0} {1})", p.x, p.y);
        }
    }
}
