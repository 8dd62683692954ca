// Stand-in for the game engine (not available on these machines): the phone around the scripts —
// frames, touch (tap, drag), focus, the screen as text, and the console that drives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Everything logged as an error, exceptions from game code included.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void LogException(Exception e)
        {
            Errors.Add(e.ToString());
            Console.Error.WriteLine("Exception: " + e);
        }

        public static void RunFrame() { World.RunFrame(); }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) World.RunFrame();
        }

        /// <summary>Destroys every object and forgets queued work; game time starts again at 0.</summary>
        public static void Reset()
        {
            World.Clear();
            Errors.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Names joined by '/': the first among all active objects (the topmost wins), each
        /// next among the children of the last; a number picks a child by index.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            GameObject found = null;
            foreach (GameObject go in World.AllObjects())
                if (go.activeInHierarchy && Matches(go, parts[0])) found = go;
            for (int i = 1; i < parts.Length && found != null; i++)
            {
                Transform t = found.transform;
                found = null;
                if (int.TryParse(parts[i], out int index)) found = index < t.childCount ? t.GetChild(index).gameObject : null;
                else
                    foreach (Transform c in t.children)
                        if (c.gameObject.activeInHierarchy && Matches(c.gameObject, parts[i])) found = c.gameObject;
            }
            return found;
        }

        static bool Matches(GameObject go, string name) { return go.name == name || go.name == name + "(Clone)"; }

        /// <summary>Clicks the button at path and runs one frame; returns why not, or null.</summary>
        public static string Tap(string path)
        {
            GameObject go = Find(path);
            Button button = go?.GetComponent<Button>();
            if (button == null || !button.enabled || !go.activeInHierarchy) return "no active button at " + path;
            button.onClick.Invoke();
            World.RunFrame();
            return null;
        }

        /// <summary>Drags the handlers at path by dx, ends the drag and runs one frame.</summary>
        public static string Drag(string path, float dx)
        {
            GameObject go = Find(path);
            if (go == null) return "nothing at " + path;
            var data = new PointerEventData { delta = new Vector2(dx, 0) };
            bool any = false;
            foreach (Component c in go.components.ToArray())
                if (c is IDragHandler h) { any = true; Guard(() => h.OnDrag(data)); }
            foreach (Component c in go.components.ToArray())
                if (c is IEndDragHandler h) Guard(() => h.OnEndDrag(data));
            if (!any) return "no drag handler at " + path;
            World.RunFrame();
            return null;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        /// <summary>OnApplicationQuit to every active behaviour, then the preferences are written.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (Behaviour b in World.Behaviours(true))
                if (World.Live(b)) World.Call(b, method, args);
        }

        /// <summary>The active hierarchy (or path's subtree), one object a line: name, its Text's
        /// text, its Image's shown sprite, its world position.</summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null)
                foreach (GameObject root in World.roots.ToArray()) Print(root, 0, sb);
            else
            {
                GameObject go = Find(path);
                if (go == null) return "nothing at " + path + "\n";
                Print(go, 0, sb);
            }
            return sb.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            Text text = go.GetComponent<Text>();
            if (text != null) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            Image image = go.GetComponent<Image>();
            if (image != null && image.overrideSprite != null) sb.Append(" [").Append(image.overrideSprite.name).Append(']');
            Vector3 p = go.transform.position;
            sb.AppendFormat(CultureInfo.InvariantCulture, " ({0:0}, {1:0})", Math.Round(p.x) + 0, Math.Round(p.y) + 0).Append('\n');
            foreach (Transform c in go.transform.children.ToArray()) Print(c.gameObject, depth + 1, sb);
        }

        /// <summary>Reads commands until quit or the end of input: tap PATH, drag PATH DX,
        /// wait SECONDS, focus on|off, show [PATH], quit.</summary>
        public static void RunConsole(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                string answer;
                switch (w[0])
                {
                    case "tap" when w.Length == 2: answer = Tap(w[1]); break;
                    case "drag" when w.Length == 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx):
                        answer = Drag(w[1], dx);
                        break;
                    case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s):
                        Wait(s);
                        answer = null;
                        break;
                    case "focus" when w.Length == 2 && (w[1] == "on" || w[1] == "off"):
                        Focus(w[1] == "on");
                        answer = null;
                        break;
                    case "show": output.Write(Show(w.Length > 1 ? w[1] : null)); answer = null; break;
                    case "quit": Quit(); return;
                    default: answer = "unknown command: " + line.Trim() + " (tap PATH, drag PATH DX, wait SECONDS, focus on|off, show [PATH], quit)"; break;
                }
                if (answer != null) output.WriteLine(answer);
                output.Flush();
            }
            Quit();
        }
    }
}
