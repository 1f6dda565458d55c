using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace GamePlayer
{
    /// <summary>
    /// The start: does Unity's part and no more. It builds the scenes, runs frames, turns typed lines into
    /// touches, taps and keys, and prints what the screen shows.
    /// </summary>
    public class Player
    {
        readonly TextWriter output;
        int urlsPrinted;

        public Player(TextWriter output) { this.output = output; }

        /// <summary>Starts the game as Unity would: the Loading scene first, run until it hands over to Game.</summary>
        public void Start(string saveFile)
        {
            // A game that ran before in this process keeps what it saved, as when its program ended.
            PlayerPrefs.FlushIfDirty();
            PlayerPrefs.Path = saveFile;
            Scenes.Register();
            Engine.Boot("Loading", typeof(GameManager).Assembly);
            string last = null;
            for (int i = 0; i < 60 * 20 && SceneManager.ActiveSceneName != "Game"; i++)
            {
                Engine.Frame();
                Text loading = FindText("LoadingText");
                if (loading != null && loading.text != last && !string.IsNullOrEmpty(loading.text))
                    output.WriteLine("loading: " + (last = loading.text));
            }
            Engine.Frame();
        }

        static Text FindText(string name) => GameObject.Find(name)?.GetComponent<Text>();

        public bool Ended => Engine.Ended;

        /// <summary>Runs one typed line. A wrong line gets one line of error and the game goes on.</summary>
        public void Execute(string line)
        {
            string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || Ended) return;
            try
            {
                switch (p[0])
                {
                    case "wait" when p.Length == 2: Engine.RunSeconds(Number(p[1])); break;
                    case "swipe" when p.Length == 5: Swipe(Number(p[1]), Number(p[2]), Number(p[3]), Number(p[4])); break;
                    case "click" when p.Length == 2: Press(p[1], 0); break;
                    case "hold" when p.Length == 3: Press(p[1], Number(p[2])); break;
                    case "back" when p.Length == 1: Input.PressKey(KeyCode.Escape); Engine.Frame(); break;
                    case "screen" when p.Length == 1: PrintScreen(); break;
                    case "quit" when p.Length == 1: Application.Quit(); Engine.Frame(); break;
                    default: throw new ArgumentException($"unknown line '{line.Trim()}' (wait S, swipe X1 Y1 X2 Y2, click NAME, hold NAME S, back, screen, quit)");
                }
            }
            catch (ArgumentException e) { output.WriteLine("error: " + e.Message); }
            catch (FormatException) { output.WriteLine($"error: not a number in '{line.Trim()}'"); }
            for (; urlsPrinted < Application.OpenedURLs.Count; urlsPrinted++) output.WriteLine("opened URL: " + Application.OpenedURLs[urlsPrinted]);
            if (Ended) output.WriteLine("the game has ended");
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>A drag across the screen, in pixels from the bottom-left corner: press, move 20 pixels a frame,
        /// release.</summary>
        void Swipe(float x1, float y1, float x2, float y2)
        {
            var from = new Vector2(x1, y1);
            var to = new Vector2(x2, y2);
            int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(from, to) / 20f));
            for (int i = 0; i <= steps; i++)
            {
                Input.SetPointer(Vector2.Lerp(from, to, (float)i / steps), true);
                Engine.Frame();
            }
            Input.SetPointer(to, false);
            Engine.Frame();
            Engine.Frame();
        }

        /// <summary>A tap on the active button so named (pointer down, up, click), or a press held for some seconds.</summary>
        void Press(string name, float seconds)
        {
            Button button = FindButton(name);
            var trigger = button.GetComponent<EventTrigger>();
            trigger?.pointerDown.Invoke();
            if (seconds > 0) Engine.RunSeconds(seconds);
            trigger?.pointerUp.Invoke();
            if (button.enabled && button.gameObject.activeInHierarchy) button.onClick.Invoke();
            Engine.Frame();
        }

        static List<Button> ActiveButtons() =>
            Engine.LiveComponents<Button>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();

        Button FindButton(string name)
        {
            List<Button> buttons = ActiveButtons();
            var found = buttons.Where(b => PathOf(b.transform).EndsWith("/" + name) || b.name == name).ToList();
            if (found.Count == 0) throw new ArgumentException($"no active button '{name}'");
            if (found.Count > 1) throw new ArgumentException($"'{name}' names {found.Count} buttons; use the name screen shows");
            return found[0];
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>The shortest end of each object's path that no other listed object shares.</summary>
        static List<string> UniqueNames(List<Transform> items)
        {
            var paths = items.Select(t => PathOf(t).Split('/')).ToList();
            var names = new List<string>();
            foreach (string[] path in paths)
            {
                for (int n = 1; n <= path.Length; n++)
                {
                    string tail = string.Join("/", path.Skip(path.Length - n));
                    if (n == path.Length || paths.Count(o => o != path && string.Join("/", o.Skip(o.Length - n)) == tail) == 0)
                    {
                        names.Add(tail);
                        break;
                    }
                }
            }
            return names;
        }

        /// <summary>Whether a UI element overlaps its canvas, or a world object is inside the main camera's view.</summary>
        static bool OnScreen(Transform t)
        {
            Transform root = t.root;
            if (t is RectTransform rect && root is RectTransform canvas)
            {
                Vector3 at = canvas.InverseTransformPoint(rect.position);
                float scale = rect.lossyScale.x / canvas.lossyScale.x;
                Vector2 size = rect.sizeDelta * scale;
                return at.x < canvas.sizeDelta.x && at.x + size.x > 0 && at.y < canvas.sizeDelta.y && at.y + size.y > 0;
            }
            Camera camera = GameObject.Find("Main Camera")?.GetComponent<Camera>();
            if (camera == null) return true;
            Vector3 v = camera.WorldToViewportPoint(t.position);
            return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }

        /// <summary>An image as it looks: its sprite, how full it is when not full, its tint when not white.</summary>
        static string Describe(Image image)
        {
            string look = image.sprite.name;
            if (image.fillAmount < 0.995f) look += $" {image.fillAmount:P0}".Replace(" %", "%");
            Color c = image.color;
            if (c.r < 0.99f || c.g < 0.99f || c.b < 0.99f)
                look += $" #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";
            return look;
        }

        /// <summary>Prints every visible text as "name: text", the OnGUI labels, the visible images as "name=sprite",
        /// then the active buttons' names.</summary>
        public void PrintScreen()
        {
            var texts = new List<(Transform t, string text)>();
            foreach (Component c in Engine.LiveComponents<Component>())
            {
                if (!c.gameObject.activeInHierarchy || !OnScreen(c.transform)) continue;
                if (c is Text ui && ui.enabled && ui.color.a > 0.01f && !string.IsNullOrEmpty(ui.text)) texts.Add((c.transform, ui.text));
                if (c is TextMeshPro tmp && tmp.enabled && !string.IsNullOrEmpty(tmp.text)) texts.Add((c.transform, tmp.text));
            }
            List<string> names = UniqueNames(texts.Select(t => t.t).ToList());
            output.WriteLine("--- screen ---");
            for (int i = 0; i < texts.Count; i++) output.WriteLine($"{names[i]}: {texts[i].text.Replace("\n", "\\n")}");
            foreach (string label in GUI.labels) output.WriteLine("OnGUI: " + label);
            var images = Engine.LiveComponents<Image>()
                .Where(i => i.enabled && i.sprite != null && i.color.a > 0.01f && i.gameObject.activeInHierarchy && OnScreen(i.transform)).ToList();
            List<string> imageNames = UniqueNames(images.Select(i => i.transform).ToList());
            output.WriteLine("images: " + string.Join(", ", images.Select((img, i) => imageNames[i] + "=" + Describe(img))));
            output.WriteLine("buttons: " + string.Join(", ", UniqueNames(ActiveButtons().Select(b => b.transform).ToList())));
        }
    }
}
