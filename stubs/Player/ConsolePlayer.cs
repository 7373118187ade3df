// Stand-in for the Unity player: loads the game's scene (SceneBuilder), runs its frames and takes
// a user's input from standard input, one command a line, printing what each gives.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Melvania.Player
{
    public static class ConsolePlayer
    {
        public const string Help = "commands: click PATH | type PATH TEXT | tap PATH | drag DX DY | key NAME | frames N | until PATH [SECONDS] | show [PATH] | quit";

        public static void Main()
        {
            Host.LoadScene(SceneBuilder.Build);
            Console.WriteLine("[player] scene loaded; " + Help);
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                try
                {
                    Console.WriteLine(Run(line));
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("[player] error: " + e.Message);
                }
            }
        }

        /// <summary>Runs one command and returns what it gives; an unknown path or command throws ArgumentException.</summary>
        public static string Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "":
                    return string.Empty;
                case "click":
                    return Click(Find(rest));
                case "type":
                    var typed = rest.Split(new[] { ' ' }, 2);
                    Find(typed[0]).GetComponent<InputField>().text = typed.Length > 1 ? typed[1] : string.Empty;
                    return "typed";
                case "tap":
                    return Tap(Find(rest));
                case "drag":
                    var d = rest.Split(' ').Select(float.Parse).ToArray();
                    return Drag(d[0], d[1]);
                case "key":
                    Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Host.Frame();
                    return "key " + rest;
                case "frames":
                    Frames(int.Parse(rest));
                    return "frames " + rest;
                case "until":
                    var until = rest.Split(' ');
                    return Until(until[0], until.Length > 1 ? double.Parse(until[1]) : 30);
                case "show":
                    return Show(rest);
            }

            throw new ArgumentException("unknown command: " + line + "\n" + Help);
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count && !Host.QuitRequested; i++) Host.Frame();
        }

        /// <summary>A UI click: a press over the UI for one frame, then the Button's onClick and the pointer-click handlers, then one frame.</summary>
        public static string Click(GameObject go)
        {
            if (!go.activeInHierarchy) return "not active: " + PathOf(go);
            var path = PathOf(go);
            Host.Pointer(Input.mousePosition, true, true, true);
            Host.Frame();
            Host.Pointer(Input.mousePosition, false, false);
            var handlers = Host.ComponentsOf(go).ToList();
            // Unlike Unity's EventSystem, which raycasts and sends a click to the topmost object
            // under the pointer, this calls the Button and pointer-click handlers of the named
            // object directly, whatever may cover it, and the press goes wherever the mouse
            // already is.
            Guard(() =>
            {
                foreach (var button in handlers.OfType<Button>().Where(x => x.interactable)) button.onClick.Invoke();
                // This PointerEventData carries no pointer position or click count, whereas
                // Unity's EventSystem fills those in before calling OnPointerClick.
                foreach (var handler in handlers.OfType<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData(EventSystem.current));
            });
            Host.Frame();
            return "clicked " + path;
        }

        /// <summary>A tap in the world: mouse button 0 down for one frame at the object's screen position.</summary>
        public static string Tap(GameObject go)
        {
            var collider = Host.ComponentsOf(go).OfType<BoxCollider2D>().FirstOrDefault();
            var world = collider != null ? collider.Center : go.transform.position;
            var screen = Camera.main.WorldToScreenPoint(world);
            Host.Pointer(screen, true, true);
            Host.Frame();
            Host.Pointer(screen, false, false);
            return "tapped " + PathOf(go);
        }

        public static string Drag(float dx, float dy)
        {
            const int steps = 10;
            var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Host.Pointer(start, true, true);
            Host.Frame();
            for (var i = 1; i <= steps; i++)
            {
                Host.Pointer(start + new Vector3(dx, dy, 0) * (i / (float)steps), false, true);
                Host.Frame();
            }

            Host.Pointer(start + new Vector3(dx, dy, 0), false, false);
            Host.Frame();
            var camera = Camera.main.transform.position;
            return $"dragged; camera at {camera}";
        }

        public static string Until(string path, double seconds)
        {
            var watch = Stopwatch.StartNew();
            var frames = 0;
            while (watch.Elapsed.TotalSeconds < seconds && !Host.QuitRequested)
            {
                var go = TryFind(path);
                if (go != null && go.activeInHierarchy) return $"reached {path} after {frames} frames";
                Host.Frame();
                frames++;
            }

            return $"not reached {path} after {frames} frames";
        }

        public static string Show(string path)
        {
            var roots = path == string.Empty ? Host.RootObjects() : new[] { Find(path) };
            var lines = new List<string>();
            foreach (var root in roots) Describe(root, lines);
            return string.Join("\n", lines);
        }

        private static void Describe(GameObject go, List<string> lines)
        {
            if (!go.activeInHierarchy) return;
            var line = PathOf(go);
            var components = Host.ComponentsOf(go).ToList();
            if (components.OfType<Button>().Any()) line += " [button]";
            if (components.OfType<BoxCollider2D>().Any()) line += " [tap]";
            var text = components.OfType<Text>().Select(x => x.text).Concat(components.OfType<TextMesh>().Select(x => x.text))
                .Concat(components.OfType<InputField>().Select(x => x.text)).FirstOrDefault(x => !string.IsNullOrEmpty(x));
            if (text != null) line += " = \"" + text.Replace("\n", "\\n") + "\"";
            lines.Add(line);
            foreach (var child in Host.ChildrenOf(go)) Describe(child, lines);
        }

        public static GameObject Find(string path)
        {
            return TryFind(path) ?? throw new ArgumentException("no object at " + path);
        }

        /// <summary>Names joined by '/', with [i] picking the i-th of that name; nothing is created.</summary>
        public static GameObject TryFind(string path)
        {
            IEnumerable<GameObject> candidates = Host.RootObjects();
            GameObject found = null;
            foreach (var part in path.Split('/'))
            {
                var m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
                var index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
                found = candidates.Where(x => x.name == m.Groups[1].Value).Skip(index).FirstOrDefault();
                if (found == null) return null;
                candidates = Host.ChildrenOf(found);
            }

            return found;
        }

        public static string PathOf(GameObject go)
        {
            var parent = go.transform.parent;
            var siblings = (parent == null ? Host.RootObjects() : Host.ChildrenOf(parent.gameObject)).Where(x => x.name == go.name).ToList();
            var part = siblings.Count > 1 ? $"{go.name}[{siblings.IndexOf(go)}]" : go.name;
            return parent == null ? part : PathOf(parent.gameObject) + "/" + part;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Host.Report(e);
            }
        }
    }
}
