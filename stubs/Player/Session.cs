/*
 * Stand-in for the Unity player's part around the game: one run of the game on simulated time.
 * Start applies the settings, builds the scene and runs frames until the home screen is up; the
 * commands then act as a person on the device would (tap, drag, wait, pause, network) and Screen
 * prints what is on the display as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Main.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace OneLinePlayer
{
    public sealed class Session : IDisposable
    {
        private const int FramesAfterTap = 5;
        private const int FramesPerDragStep = 6;
        private const int FramesAfterPress = 2;
        private const int FramesAfterRelease = 3;

        private static WebStandIn web;

        private GameObject canvas;

        private Session()
        {
        }

        /// <summary>
        /// Base URL of the web stand-in this process started, or UNITY_WEB_BASE when none was started.
        /// </summary>
        public static string WebBase
        {
            get { return web != null ? web.BaseUrl : Environment.GetEnvironmentVariable("UNITY_WEB_BASE"); }
        }

        public static Session Start(string prefsPath = null, string language = "English", bool network = true)
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS", string.IsNullOrEmpty(prefsPath) ? null : prefsPath);
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", string.IsNullOrEmpty(language) ? "English" : language);
            if (web == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WEB_BASE")))
            {
                web = new WebStandIn();
                web.Start();
                Environment.SetEnvironmentVariable("UNITY_WEB_BASE", web.BaseUrl);
            }

            PlayerLoop.Reset();
            Application.SetInternetReachable(network);
            SceneBuilder.Build();

            var session = new Session();
            for (int i = 0; i < 600 && !session.HomeIsUp(); i++)
            {
                RunFrames(1);
            }
            RunFrames(3);
            return session;
        }

        private bool HomeIsUp()
        {
            var sceneData = UnityEngine.Object.FindObjectOfType<SceneData>();
            if (sceneData == null)
            {
                return false;
            }
            canvas = sceneData.gameObject;
            return SceneData.IsGameState(SceneData.GameState.Home);
        }

        // ---- commands ----

        /// <summary>
        /// Runs one typed command and returns what it printed (stand-in prints included).
        /// </summary>
        public string Execute(string commandLine)
        {
            var original = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(new TeeWriter(original, captured));
            try
            {
                Console.WriteLine("> " + commandLine);
                Run(commandLine.Trim());
            }
            finally
            {
                Console.SetOut(original);
            }
            return captured.ToString();
        }

        private void Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "tap":
                    Tap(rest);
                    break;
                case "drag":
                    var numbers = rest.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                    if (numbers.Length < 4 || numbers.Length % 2 != 0)
                    {
                        Console.WriteLine("drag takes pairs of coordinates: drag X Y X Y ...");
                        return;
                    }
                    var points = new Vector2[numbers.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = new Vector2(numbers[2 * i], numbers[2 * i + 1]);
                    }
                    Drag(points);
                    break;
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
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
                    if (rest != "on" && rest != "off")
                    {
                        Console.WriteLine("network on|off");
                        return;
                    }
                    Network(rest == "on");
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + command +
                                      " (tap NAME, drag X Y X Y..., wait SECONDS, screen, pause, resume, network on|off, quit)");
                    break;
            }
        }

        public bool Tap(string name)
        {
            var target = FindTappable(name);
            if (target == null)
            {
                Console.WriteLine("tap " + name + ": no active object of that name");
                return false;
            }
            var button = target.GetComponent<Button>();
            if (button != null && !(button.interactable && button.enabled))
            {
                Console.WriteLine("tap " + name + ": not interactable");
                return false;
            }
            var handlers = target.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToArray();
            if (button == null && handlers.Length == 0)
            {
                Console.WriteLine("tap " + name + ": not a button");
                return false;
            }
            var position = Geometry.CanvasCentre(target.transform);
            var cover = Geometry.TopHit(canvas, position);
            if (cover != null && !Geometry.IsSelfOrDescendant(cover, target)
                && Geometry.DrawIndex(canvas, cover) > Geometry.DrawIndex(canvas, target))
            {
                Console.WriteLine("tap " + name + ": covered by " + Geometry.PathOf(cover));
                return false;
            }

            Input.SetMouse(position, false);
            if (button != null)
            {
                Guard(() => button.Tap());
            }
            else
            {
                var eventData = new PointerEventData(EventSystem.current) { position = position };
                foreach (var handler in handlers)
                {
                    Guard(() => handler.OnPointerClick(eventData));
                }
            }
            RunFrames(FramesAfterTap);
            return true;
        }

        public void Drag(params Vector2[] points)
        {
            if (points == null || points.Length == 0)
            {
                return;
            }
            Input.SetMouse(points[0], true);
            var pressed = Geometry.TopHit(canvas, points[0]);
            var eventData = new PointerEventData(EventSystem.current) { position = points[0] };
            SendPointer(pressed, "UnityEngine.EventSystems.IPointerDownHandler", "OnPointerDown", eventData);
            RunFrames(FramesAfterPress);
            for (int i = 1; i < points.Length; i++)
            {
                for (int step = 1; step <= FramesPerDragStep; step++)
                {
                    Input.SetMouse(Vector2.Lerp(points[i - 1], points[i], (float)step / FramesPerDragStep), true);
                    RunFrames(1);
                }
            }
            var last = points[points.Length - 1];
            Input.SetMouse(last, false);
            eventData.position = last;
            SendPointer(pressed, "UnityEngine.EventSystems.IPointerUpHandler", "OnPointerUp", eventData);
            RunFrames(FramesAfterRelease);
        }

        /// <summary>
        /// Sends a pointer event to the nearest handler from the object hit upwards, as the event
        /// system does; the interface is looked up by name, as not every one exists in the stand-in.
        /// </summary>
        private static void SendPointer(GameObject hit, string interfaceName, string method, PointerEventData eventData)
        {
            var handlerType = typeof(IPointerClickHandler).Assembly.GetType(interfaceName);
            if (handlerType == null)
            {
                return;
            }
            for (var t = hit != null ? hit.transform : null; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<MonoBehaviour>().Where(handlerType.IsInstanceOfType).ToArray();
                if (handlers.Length == 0)
                {
                    continue;
                }
                foreach (var handler in handlers)
                {
                    Guard(() => handlerType.GetMethod(method).Invoke(handler, new object[] { eventData }));
                }
                return;
            }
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
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Console.WriteLine("[exception] " + e);
            }
        }

        // ---- finding objects ----

        /// <summary>
        /// Active objects by name or path (a/b/c, matching the end of the path); NAME#n picks the
        /// n-th of several with that name, in draw order; failing those, a button whose text reads
        /// NAME. Among several, the topmost.
        /// </summary>
        private GameObject FindTappable(string name)
        {
            var all = Geometry.DrawOrder(canvas).ToList();
            int index = 0;
            var hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
            {
                name = name.Substring(0, hash);
            }
            var matches = all.Where(go => go.name == name || Geometry.PathOf(go).EndsWith("/" + name)).ToList();
            if (matches.Count == 0)
            {
                matches = all.Where(go => go.GetComponent<Button>() != null
                                          && go.GetComponentsInChildren<Text>().Any(t => string.Equals(t.text, name, StringComparison.OrdinalIgnoreCase)))
                    .ToList();
            }
            if (index > 0)
            {
                return index <= matches.Count ? matches[index - 1] : null;
            }
            return matches.LastOrDefault();
        }

        public List<Vector2> PointPositions()
        {
            var result = new List<Vector2>();
            var game = SceneData.GameRootController;
            if (game == null || !game.gameObject.activeInHierarchy)
            {
                return result;
            }
            foreach (var point in game.pointControllers)
            {
                if (point != null && point.gameObject.activeInHierarchy)
                {
                    result.Add(Geometry.Round(Geometry.CanvasPosition(point.transform)));
                }
            }
            return result;
        }

        // ---- the screen as text ----

        public string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "--- screen at {0:0.00}s ---", Time.time));
            var names = Geometry.DrawOrder(canvas).GroupBy(go => go.name).Where(g => g.Count() > 1)
                .ToDictionary(g => g.Key, g => g.ToList());
            foreach (var line in Describe(canvas, names))
            {
                sb.AppendLine(line);
            }
            var points = PointPositions();
            if (points.Count > 0)
            {
                sb.AppendLine("board points (drag X Y): " + string.Join("  ", points.Select(Format)));
            }
            return sb.ToString();
        }

        private static List<string> Describe(GameObject go, Dictionary<string, List<GameObject>> duplicates)
        {
            var lines = new List<string> { Label(go, duplicates) };
            var childBlocks = new List<List<string>>();
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    childBlocks.Add(Describe(child.gameObject, duplicates));
                }
            }
            // Runs of identical leaves (pooled particles, blank rows) are printed once with a count.
            for (int i = 0; i < childBlocks.Count; i++)
            {
                int run = 1;
                while (i + run < childBlocks.Count && childBlocks[i].Count == 1 && childBlocks[i + run].Count == 1
                       && childBlocks[i][0] == childBlocks[i + run][0])
                {
                    run++;
                }
                var block = childBlocks[i];
                lines.Add("  " + block[0] + (run > 1 ? " x" + run : ""));
                lines.AddRange(block.Skip(1).Select(l => "  " + l));
                i += run - 1;
            }
            return lines;
        }

        private static string Label(GameObject go, Dictionary<string, List<GameObject>> duplicates)
        {
            string name = go.name;
            List<GameObject> same;
            if (duplicates.TryGetValue(name, out same) && go.GetComponent<Button>() != null)
            {
                name += "#" + (same.IndexOf(go) + 1);
            }
            var sb = new StringBuilder();
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                sb.Append("[").Append(name).Append(button.interactable ? "]" : "] (disabled)");
            }
            else
            {
                sb.Append(name);
            }
            var text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                sb.Append(" \"").Append(text.text.Replace("\r", "").Replace("\n", "\\n")).Append("\"");
            }
            var point = go.GetComponent<PointController>();
            if (point != null)
            {
                sb.Append(" at ").Append(Format(Geometry.Round(Geometry.CanvasPosition(go.transform))));
            }
            var line = go.GetComponent<LineController>();
            if (line != null && line.lineInfo != null)
            {
                var lineParent = go.transform.parent;
                sb.Append(" ").Append(line.lineInfo.type)
                    .Append(" ").Append(Format(Geometry.Round(Geometry.CanvasPosition(lineParent, line.lineInfo.beginPosition))))
                    .Append(line.lineInfo.type == Main.Data.LineInfo.Type.OneWay ? " -> " : " - ")
                    .Append(Format(Geometry.Round(Geometry.CanvasPosition(lineParent, line.lineInfo.endPosition))))
                    .Append(" drawn ").Append(line.drawLineCount);
            }
            return sb.ToString();
        }

        private static string Format(Vector2 p)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0} {1})", p.x, p.y);
        }

        /// <summary>
        /// Writes to the console and keeps a copy, so Execute can return what a command printed.
        /// </summary>
        private sealed class TeeWriter : TextWriter
        {
            private readonly TextWriter first;
            private readonly TextWriter second;

            public TeeWriter(TextWriter first, TextWriter second)
            {
                this.first = first;
                this.second = second;
            }

            public override Encoding Encoding
            {
                get { return first.Encoding; }
            }

            public override void Write(char value)
            {
                first.Write(value);
                second.Write(value);
            }

            public override void Write(string value)
            {
                first.Write(value);
                second.Write(value);
            }

            public override void WriteLine(string value)
            {
                first.WriteLine(value);
                second.WriteLine(value);
            }

            public override void Flush()
            {
                first.Flush();
            }
        }
    }
}
