// The engine's part: builds the scenes, runs the frames and turns typed commands into taps, drags and
// stick moves. One command a line; see the README for the list.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public class Host
    {
        /// <summary>
        /// Engine.Reset runs first, and the api_url preference is written before any scene is
        /// registered or built, so the login scene is built with the URL already stored. Settle
        /// then runs frames until that scene's startup traffic is done.
        /// </summary>
        public Host(string apiUrl)
        {
            Engine.Reset();
            PlayerPrefs.SetString("api_url", apiUrl);
            Scenes.Register();
            Engine.BuildScene("login");
            Settle();
        }

        /// <summary>Runs frames until the replies that are on their way are in and a new scene stands.</summary>
        public void Settle()
        {
            // quiet counts consecutive frames with no pending WWW request and no scene load, and
            // drops back to 0 whenever either is seen. The loop stops after two quiet frames in a
            // row or after 1000 frames in all: busy, busy, idle, idle stops it after four frames.
            int quiet = 0;
            for (int i = 0; i < 1000 && quiet < 2; i++)
            {
                Engine.Frame();
                quiet = WWW.Pending > 0 || Engine.SceneLoadPending ? 0 : quiet + 1;
            }
        }

        /// <summary>A GameObject path from a root; a step may end in #N for the N-th child of that name.</summary>
        public static GameObject Find(string path)
        {
            Transform at = null;
            // Leading and trailing slashes are trimmed, so "/UI Root/Grid/" and "UI Root/Grid" are
            // the same path. The first step is matched against the scene roots, and each later
            // step against the children of the previous match, inactive ones included.
            foreach (string step in path.Trim('/').Split('/'))
            {
                string name = step;
                int nth = 1, hash = step.LastIndexOf('#');
                // Only a '#' after the first character counts, and only when a number follows:
                // "Row#2" means the second child named Row. A failed parse leaves nth at 0, and
                // Skip of 0 or less removes nothing, so the first match is taken. In that case the
                // whole step, '#' included, is the name.
                if (hash > 0 && int.TryParse(step.Substring(hash + 1), out nth)) name = step.Substring(0, hash);
                var candidates = at == null ? Engine.Roots().Select(g => g.transform) : at.Cast<Transform>();
                // A missing step ends the search with null rather than throwing; Need turns that
                // null into an error message.
                at = candidates.Where(t => t.name == name).Skip(nth - 1).FirstOrDefault();
                if (at == null) return null;
            }
            return at.gameObject;
        }

        /// <summary>Runs one command; false once it is "quit".</summary>
        public bool Do(string line)
        {
            // Only the first space splits the line, so rest keeps its inner spaces for Split to
            // sort out. A blank line, or one whose first word starts with '#', is skipped and the
            // session goes on.
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
            if (verb == "" || verb.StartsWith("#")) return true;
            if (verb == "quit") return false;
            // An exception from a command, such as a missing object or a bad number, is printed
            // after "! " and the session continues, so one failing line does not stop a script.
            try { Run(verb, rest); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
            return true;
        }

        void Run(string verb, string rest)
        {
            switch (verb)
            {
                case "scene": SceneManager.LoadScene(rest); break;
                // DontRequireReceiver lets a click on an object without an OnClick handler pass
                // silently, while call below passes RequireReceiver.
                case "click": Need(rest, true).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); break;
                case "call":
                    {
                        string path, tail = Split(rest, out path);
                        string[] p = tail.Split(new[] { ' ' }, 2);
                        object arg = null;
                        int n;
                        // An argument that parses as an int is sent as an int, any other as the
                        // raw string: "call Grid/Card setLevel 3" sends 3, "setLevel 3.5" sends
                        // "3.5". With no argument, null is sent.
                        if (p.Length > 1) arg = int.TryParse(p[1], out n) ? (object)n : p[1];
                        Need(path, true).SendMessage(p[0], arg, SendMessageOptions.RequireReceiver);
                        break;
                    }
                case "type":
                    {
                        string path, text = Split(rest, out path);
                        // The object must carry a UIInput; without one GetComponent gives null,
                        // and the resulting exception is reported by Do.
                        Need(path, true).GetComponent<UIInput>().value = text;
                        break;
                    }
                // open and close accept inactive objects, since reaching a hidden object is their
                // purpose; every other command insists on an active one.
                case "open": Need(rest, false).SetActive(true); break;
                case "close": Need(rest, false).SetActive(false); break;
                case "stick":
                    {
                        string path;
                        // Two numbers must follow the path, parsed with the invariant culture; a
                        // missing one throws and is reported by Do.
                        string[] p = Split(rest, out path).Split(' ');
                        Need(path, true).GetComponent<UIJoystick>().position = new Vector2(Num(p[0]), Num(p[1]));
                        break;
                    }
                case "drag":
                    {
                        string path, target = Split(rest, out path);
                        GameObject item = Need(path, true), to = Need(target, true);
                        var from = item.transform.parent;
                        // worldPositionStays false keeps the item's local placement under its new
                        // parent. The UIGrid on the old parent and on the new one, where present,
                        // is repositioned so that each layout closes or opens its gap. A root item
                        // has no old parent, so null is filtered out.
                        item.transform.SetParent(to.transform, false);
                        foreach (var grid in new[] { from, to.transform }.Where(t => t != null).Select(t => t.GetComponent<UIGrid>()).Where(g => g != null))
                            grid.Reposition();
                        break;
                    }
                case "pause": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); break;
                case "wait": Engine.Run(Num(rest)); break;
                // show returns before Settle, so it prints the current state without advancing any
                // frames; an unknown verb returns early the same way.
                case "show": Console.Write(Show(rest)); return;
                default: Console.WriteLine("! unknown command: " + verb); return;
            }
            // Every other command ends by settling, so the next line sees the results of the
            // replies and scene loads that command started.
            Settle();
        }

        /// <summary>Paths may hold spaces: the path is the longest leading part that names an object.</summary>
        static string Split(string rest, out string path)
        {
            // Candidates run from the whole text to ever shorter prefixes that end before a space,
            // longest first. For "UI Root/Panel/Name Field hello world" it tries the whole text,
            // then "UI Root/Panel/Name Field hello", then "UI Root/Panel/Name Field", which, if
            // found, leaves "hello world" as the tail.
            for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
                if (Find(rest.Substring(0, i)) != null)
                {
                    path = rest.Substring(0, i);
                    return rest.Substring(i).Trim();
                }
            // When no prefix names an object, the whole text becomes the path and the tail is
            // empty, so Need then reports the full text as missing.
            path = rest;
            return "";
        }

        static string Nth(Transform t)
        {
            // This is the 1-based index among siblings of the same name, in the #N form that Find
            // reads: the third child named StageRow gives "StageRow#3". t must have a parent.
            var same = t.parent.Cast<Transform>().Where(c => c.name == t.name).ToList();
            return t.name + "#" + (same.IndexOf(t) + 1);
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static GameObject Need(string path, bool active)
        {
            GameObject go = Find(path);
            // With active set, the object must also be active in the hierarchy, so a child of a
            // hidden panel counts as missing.
            if (go == null || (active && !go.activeInHierarchy)) throw new ArgumentException("no " + (active ? "active " : "") + "object at " + path);
            return go;
        }

        /// <summary>Each active object under the path, indented, with what it shows.</summary>
        public static string Show(string path = "")
        {
            var sb = new StringBuilder();
            // An empty path lists every root whose own active flag is set; any other path must
            // name an active object.
            if (path == "") foreach (var t in Engine.Roots().Where(g => g.activeSelf)) Draw(t.transform, 0, sb);
            else { var go = Need(path, true); Draw(go.transform, 0, sb); }
            return sb.ToString();
        }

        static void Draw(Transform t, int depth, StringBuilder sb)
        {
            // Indentation is two spaces per depth level. Each component adds at most one note, and
            // the order of the else-if chain decides which.
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            var go = t.gameObject;
            foreach (var c in go.GetComponents<Component>())
            {
                // Newlines in label text are escaped so that each object stays on one output line,
                // and an alpha below 0.01 adds "(faded)".
                if (c is UILabel l) sb.Append(" \"").Append(l.text.Replace("\n", "\\n")).Append('"').Append(l.alpha < 0.01f ? " (faded)" : "");
                else if (c is UISprite s) sb.Append(" sprite:").Append(s.spriteName);
                else if (c is UISlider sl) sb.Append(" slider:").Append(sl.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is UIToggle tg) sb.Append(tg.value ? " [on]" : " [off]");
                else if (c is UIInput i) sb.Append(" input:\"").Append(i.value).Append('"');
                else if (c is UICenterOnChild cc && cc.centeredObject != null) sb.Append(" centred:").Append(Nth(cc.centeredObject.transform));
                else if (c is InfoSender info) sb.Append(" hp:").Append(info.getHP());
                else if (c is AudioSource a && a.isPlaying && a.clip != null) sb.Append(" plays:").Append(a.clip.name);
                else if (c is AudioSource b && b.lastPlayed != null) sb.Append(" played:").Append(b.lastPlayed.name);
                else if (c is UIWidget w && w.GetType() == typeof(UIWidget)) sb.Append(" width:").Append(w.width);
            }
            // Only a root outside Ui.UiLayer prints its world position, which keeps UI roots free
            // of coordinates.
            if (go.layer != Ui.UiLayer && t.parent == null) sb.Append(" at ").Append(t.position);
            sb.Append('\n');
            // Children are drawn only when their own active flag is set, so a hidden panel's whole
            // subtree is left out.
            foreach (Transform child in t)
                if (child.gameObject.activeSelf) Draw(child, depth + 1, sb);
        }
    }
}
