// A stand-in for the Unity player: runs frames and takes a person's commands, one a line
// (wait S, tap X, release X, show, quit), as the start and the tests drive the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        // Runs that many seconds of frames.
        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Engine.Frame();
        }

        // The mouse button comes up at screen x on the next frame.
        public static void Release(float x)
        {
            Input.release = x;
        }

        // Clicks the Button on the object that show numbers so, or that has this name, as a finger
        // would; says why not when it can't.
        public static string Tap(string what)
        {
            List<GameObject> shown = Shown();
            GameObject o = int.TryParse(what, out int n) && n >= 1 && n <= shown.Count ? shown[n - 1]
                : Engine.objects.Where(g => g.name == what && !g.hidden)
                    .OrderByDescending(g => g.activeInHierarchy && g.GetComponent<Button>() != null).FirstOrDefault();
            if (o == null) return "no object " + what;
            Button b = o.GetComponent<Button>();
            if (!o.activeInHierarchy) return o.name + " is not active";
            if (b == null) return o.name + " has no button";
            if (!b.enabled) return o.name + "'s button is disabled";
            if (!b.interactable) return o.name + "'s button is not interactable";
            try { b.onClick.Invoke(); }
            catch (Exception e) { Debug.LogError(o.name + ": " + e); }
            return "tapped " + o.name;
        }

        // The active objects as an indented tree, each numbered, with its position and widgets.
        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            List<GameObject> shown = Shown();
            for (int i = 0; i < shown.Count; i++)
            {
                GameObject o = shown[i];
                int depth = 0;
                for (Transform p = o.transform.parent; p != null; p = p.parent) depth++;
                s.Append(new string(' ', 2 * depth)).Append(i + 1).Append(' ').Append(o.name).Append(' ').Append(o.transform.position);
                foreach (Component c in o.components)
                {
                    if (c is Text t) s.Append(" text \"").Append(t.text).Append(t.enabled ? "\"" : "\" hidden");
                    if (c is Image m) s.Append(m.enabled ? " image shown" : " image hidden").Append(m.sprite == null ? "" : " " + m.sprite.name)
                        .Append(" fill ").Append(m.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                    if (c is Button b) s.Append(b.enabled ? " button enabled" : " button disabled").Append(b.interactable ? " interactable" : " not interactable");
                    if (c is Animation a) s.Append(" speeds ").Append(string.Join(",", a.Cast<AnimationState>().Select(x => x.speed)));
                }
                s.AppendLine();
            }
            return s.ToString();
        }

        static List<GameObject> Shown()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.hidden))
                Add(o, all);
            return all;
        }

        static void Add(GameObject o, List<GameObject> all)
        {
            if (!o.activeSelf) return;
            all.Add(o);
            foreach (Transform c in o.transform.children) Add(c.gameObject, all);
        }

        // Reads commands until quit or the end of input, then saves the prefs as Unity does on quit.
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(' ', 2);
                string arg = w.Length > 1 ? w[1].Trim() : "";
                if (w[0] == "quit") break;
                else if (w[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Wait(s);
                else if (w[0] == "tap" && arg != "") output.WriteLine(Tap(arg));
                else if (w[0] == "release" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) Release(x);
                else if (w[0] == "show") output.Write(Show());
                else if (w[0] != "") output.WriteLine("commands: wait S, tap X, release X, show, quit");
            }
            PlayerPrefs.Save();
        }
    }
}
