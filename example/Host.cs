// The host's part of the game that Unity's editor and player would play: it makes the assets,
// registers the scenes "Menu" and "Game", points Application.persistentDataPath at the save folder,
// loads the menu and runs frames; Execute plays one command of the keyboard, the mouse or the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using EditorExtension.CuriousInspector;
using Example.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Start must run before any Execute, since it sets up the engine, the assets and the scenes
    /// that the commands act on. Most commands that act end with EngineLoop.Frame, so the next
    /// command sees their effect. Screen, Inspect, Quit and the error replies run no frame.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// The UI object the pointer rests on after a Hover, or null. It lets enter events fire
        /// once per object and exit events fire when the pointer moves on. LeaveHovered, Start and
        /// Execute clear it, the last when the object is no longer active in the hierarchy.
        /// </summary>
        private static GameObject hovered;

        /// <summary>The save folder (full path) of the last Start.</summary>
        public static string SaveFolder { get; private set; }

        /// <summary>
        /// Starts the game as entering play mode does: resets the engine and the scripts' statics,
        /// makes the assets, registers the scenes, loads "Menu" and runs one frame.
        /// </summary>
        public static void Start(string saveFolder)
        {
            // The engine and the game scripts' statics are reset first, so nothing from an earlier
            // Start in the same process carries over. hovered is cleared by hand so that no object
            // from the old run gets an exit event.
            EngineLoop.Reset();
            DomainReload.ResetStatics();
            hovered = null;

            // A null or empty folder falls back to "./save". The full path is resolved against the
            // current directory now, e.g. "" becomes "<cwd>/save", so SaveFolder stays valid
            // later. CreateDirectory does nothing if the folder already exists.
            SaveFolder = Path.GetFullPath(string.IsNullOrEmpty(saveFolder) ? "./save" : saveFolder);
            Directory.CreateDirectory(SaveFolder);
            // This is set before any scene loads, so code that reads persistentDataPath while a
            // scene is being built already sees the save folder.
            Application.persistentDataPath = SaveFolder;

            // Layers and assets are made before the scenes are registered and loaded, because the
            // scene builders may use them while the scene is built.
            Layers.Register();
            Assets.Create();
            SceneManager.RegisterScene(MenuScene.Name, MenuScene.Build);
            SceneManager.RegisterScene(GameScene.Name, GameScene.Build);

            // A fixed starting mouse point, so the first frame reads a defined position before any
            // mouse command.
            Input.mousePosition = new Vector3(960, 540, 0);
            SceneManager.LoadScene(MenuScene.Name);
            // One frame runs so the menu's scripts have started before the first command.
            EngineLoop.Frame();
        }

        /// <summary>
        /// Runs one command line (see README): wait S, hold KEY S, press KEY, mouse X Y,
        /// click NAME [right], hover NAME, type NAME TEXT, inspect OBJECT, button OBJECT LABEL,
        /// screen, quit. Prints and returns what the command shows ("" for most; the screen for
        /// `screen`; a message for a bad command).
        /// </summary>
        public static string Execute(string line)
        {
            // Null becomes empty. Blank lines and lines starting with '#' return "" at once, with
            // no frame run and no hover check.
            line = (line ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            // The command is the first space-separated word, lowercased, and rest is everything
            // after it, trimmed. For example, "Hold Space 2" gives command "hold" and rest "Space
            // 2". Extra spaces between words leave an empty-free rest, because of the Trim.
            string command = line.Split(' ')[0].ToLowerInvariant();
            string rest = line.Substring(command.Length).Trim();
            string result;
            try
            {
                // Each handler returns "" on success or a message, and an unknown word yields a
                // message rather than an exception.
                result = command switch
                {
                    "wait" => Wait(rest),
                    "hold" => Hold(rest),
                    "press" => Press(rest),
                    "mouse" => Mouse(rest),
                    "click" => Click(rest),
                    "hover" => Hover(rest),
                    "type" => TypeText(rest),
                    "inspect" => Inspect(rest),
                    "button" => InspectorButton(rest),
                    "screen" => Screen(),
                    "quit" => Quit(),
                    _ => "unknown command: " + command,
                };
            }
            catch (FormatException e)
            {
                // Only FormatException is turned into a message; the parse helpers throw it for
                // malformed arguments. Any other exception from a handler or from game code leaves
                // Execute to the caller.
                result = "bad command '" + line + "': " + e.Message;
            }
            // the pointer has left a UI object that is hidden: a later hover enters it anew
            if (hovered != null && !hovered.activeInHierarchy) LeaveHovered();
            // Empty results print nothing; any other result is printed and also returned, so a
            // caller can check it.
            if (result.Length > 0) Console.WriteLine(result);
            return result;
        }

        // ------------------------------------------------------------ time and keys

        private static string Wait(string rest)
        {
            // Seconds has already rejected text that is not a number and negatives, so Run only
            // gets a time of zero or more.
            EngineLoop.Run(Seconds(rest));
            return "";
        }

        private static string Hold(string rest)
        {
            // Exactly two words are needed, e.g. "hold D 1.5", so a key name can hold no spaces.
            string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2) throw new FormatException("hold KEY SECONDS");
            KeyCode key = Key(parts[0]);
            // The key stays down for the whole run. After release, one more frame runs so the
            // scripts see the key come up.
            Input.SetKey(key, true);
            EngineLoop.Run(Seconds(parts[1]));
            Input.SetKey(key, false);
            EngineLoop.Frame();
            return "";
        }

        private static string Press(string rest)
        {
            // The key is down for exactly one frame, and a second frame runs with it up, so one
            // press shows as a single down frame followed by an up frame.
            KeyCode key = Key(rest);
            Input.SetKey(key, true);
            EngineLoop.Frame();
            Input.SetKey(key, false);
            EngineLoop.Frame();
            return "";
        }

        /// <summary>Points the mouse at a world point: it stays on that screen point as the camera moves.</summary>
        private static string Mouse(string rest)
        {
            // Numbers are parsed with the invariant culture, so "1.5" works whatever the machine's
            // locale. The point is taken at z = 0 and converted to a screen position once, with
            // the current camera.
            string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2
                || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                throw new FormatException("mouse X Y takes two numbers (world units)");
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            EngineLoop.Frame();
            return "";
        }

        private static float Seconds(string s)
        {
            // The text is trimmed and parsed invariantly. Zero passes, so "wait 0" still runs the
            // loop for no time, and a negative number throws.
            if (!float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                throw new FormatException("'" + s + "' is not a number of seconds");
            return seconds;
        }

        private static KeyCode Key(string s)
        {
            s = s.Trim();
            // A lone digit is mapped to its Alpha key, e.g. "1" becomes "Alpha1".
            if (s.Length == 1 && char.IsDigit(s[0])) s = "Alpha" + s;
            // Enum parsing ignores case, so "space" gives KeyCode.Space. Because Enum.TryParse
            // would also accept a plain number as the enum's value, numeric text such as "32" is
            // rejected separately.
            if (!Enum.TryParse(s, true, out KeyCode key) || int.TryParse(s, out _))
                throw new FormatException("'" + s + "' is not a KeyCode name");
            return key;
        }

        // ------------------------------------------------------------ the mouse on the UI

        private static string Click(string rest)
        {
            // Left is the default. A trailing word "right", in any case, switches to the right
            // button and is cut off, e.g. "Inventory right" becomes target "Inventory".
            var button = PointerEventData.InputButton.Left;
            if (rest.EndsWith(" right", StringComparison.OrdinalIgnoreCase))
            {
                button = PointerEventData.InputButton.Right;
                rest = rest.Substring(0, rest.Length - " right".Length).Trim();
            }
            // A UI object's name is tried first. Only if none matches is the text shown on screen
            // used.
            GameObject target = FindUi(rest) ?? ShowingText(rest);
            if (target == null) return "no active UI object named '" + rest + "'";

            // The target comes from its name, not from a raycast, so no enter or exit events are
            // sent. Down and up handlers get the same event data, and Button.onClick fires only
            // for a left click on an enabled Button.
            var data = new PointerEventData { button = button };
            foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            if (button == PointerEventData.InputButton.Left)
            {
                foreach (Button b in target.GetComponents<Button>())
                {
                    if (b != null && b.enabled) b.onClick.Invoke();
                }
            }
            EngineLoop.Frame();
            return "";
        }

        /// <summary>
        /// What the mouse hits on an active Text that shows exactly this text: the nearest object,
        /// from the Text up, that takes clicks (Unity passes a click up the hierarchy).
        /// </summary>
        private static GameObject ShowingText(string text)
        {
            // The first active object, in SceneObjects order, whose Text equals the text exactly
            // and with case. The walk up then stops at the first object with a pointer-down
            // handler or a Button. If none is found, the label itself is returned; with no label
            // the loop never runs and null is returned.
            GameObject label = EngineLoop.SceneObjects.FirstOrDefault(go => go != null && go.activeInHierarchy && go.GetComponent<Text>()?.text == text);
            for (Transform t = label?.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<IPointerDownHandler>() != null || t.GetComponent<Button>() != null) return t.gameObject;
            }
            return label;
        }

        private static string Hover(string rest)
        {
            // Unlike Click, Hover matches only names, not shown text.
            GameObject target = FindUi(rest);
            if (target == null) return "no active UI object named '" + rest + "'";
            // Hovering the same object again sends no new enter event, but a frame still runs.
            if (hovered != null && hovered != target) LeaveHovered();
            if (hovered != target)
            {
                foreach (IPointerEnterHandler h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData());
            }
            hovered = target;
            EngineLoop.Frame();
            return "";
        }

        private static void LeaveHovered()
        {
            // Every exit handler on the object is called before hovered is cleared.
            foreach (IPointerExitHandler h in hovered.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData());
            hovered = null;
        }

        private static string TypeText(string rest)
        {
            // the longest leading run of words that names an active InputField (not read-only)
            string[] words = rest.Split(' ');
            for (int n = words.Length; n >= 1; n--)
            {
                string name = string.Join(" ", words.Take(n));
                // Only fields that exist and are not read-only count, so a read-only field with
                // the same name is passed over.
                GameObject target = FindUi(name, go => go.GetComponent<InputField>() != null && !go.GetComponent<InputField>().readOnly);
                if (target == null) continue;
                string text = string.Join(" ", words.Skip(n));
                InputField field = target.GetComponent<InputField>();
                // The text replaces the field's content outright, and onEndEdit is then invoked
                // with it, as when a user finishes editing.
                field.text = text;
                field.onEndEdit.Invoke(field.text);
                EngineLoop.Frame();
                return "";
            }
            return "no active editable input field in '" + rest + "'";
        }

        /// <summary>The active UI object of that name (exact first, then ignoring case).</summary>
        public static GameObject FindUi(string name, Func<GameObject, bool> filter = null)
        {
            name = name.Trim();
            // Candidates are non-null objects that are active in the hierarchy, have a
            // RectTransform (UI) and pass the optional filter. An exact-case match anywhere wins
            // over a case-insensitive one; among equal matches, SceneObjects order decides.
            List<GameObject> ui = EngineLoop.SceneObjects
                .Where(go => go != null && go.activeInHierarchy && go.transform is RectTransform && (filter == null || filter(go)))
                .ToList();
            return ui.FirstOrDefault(go => go.name == name)
                ?? ui.FirstOrDefault(go => string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase));
        }

        // ------------------------------------------------------------ the inspector

        /// <summary>
        /// Draws each component of the object as the inspector does, through InspectorLayout: the
        /// fields one a line under their tab or group, with the drawn label and the value (hidden
        /// ones left out, display-only ones and colours marked), then the buttons.
        /// </summary>
        private static string Inspect(string name)
        {
            // Any object can be inspected, not only UI objects. Every component is listed by type
            // name, but only MonoBehaviours get fields and buttons.
            GameObject go = FindObject(name);
            if (go == null) return "no object named '" + name + "'";
            var sb = new StringBuilder(go.name);
            foreach (Component component in go.GetComponents<Component>())
            {
                sb.Append("\n  ").Append(component.GetType().Name);
                if (!(component is MonoBehaviour mb)) continue;
                var layout = new InspectorLayout(mb);
                // A field is shown only when its settings mark it displayed and it has no
                // HideInInspector attribute.
                var shown = layout.fields.Where(f => f.settings.display && !f.field.IsDefined(typeof(HideInInspector)));
                // The sort key is false for fields with no tab and no group and true for the rest,
                // so ungrouped fields come first. OrderBy is stable, so the other containers keep
                // the order in which they first appear. A header reads, for example, tab "A" /
                // group "B".
                foreach (var container in shown.GroupBy(f => (f.tab, f.group)).OrderBy(g => g.Key.tab != null || g.Key.group != null))
                {
                    string indent = "    ";
                    if (container.Key.tab != null || container.Key.group != null)
                    {
                        sb.Append("\n    ").Append(container.Key.tab != null ? "tab \"" + container.Key.tab + "\"" : "")
                          .Append(container.Key.tab != null && container.Key.group != null ? " / " : "")
                          .Append(container.Key.group != null ? "group \"" + container.Key.group + "\"" : "");
                        indent = "      ";
                    }
                    foreach (InspectorLayout.Field field in container)
                    {
                        sb.Append('\n').Append(indent).Append(field.settings.label.text).Append(" = ").Append(Value(field.field.GetValue(mb)));
                        if (field.settings.displayonly) sb.Append(" (display only)");
                        // Text colour is noted only when it is not opaque black, and background
                        // colour only when it is not white.
                        if (field.settings.textColor != new Color(0f, 0f, 0f, 1f)) sb.Append(" text").Append(Rgb(field.settings.textColor));
                        if (field.settings.backgroundColor != Color.white) sb.Append(" background").Append(Rgb(field.settings.backgroundColor));
                    }
                }
                // Buttons follow all field lines of the component, one line each.
                foreach (InspectorLayout.ButtonMethod button in layout.buttons)
                {
                    sb.Append("\n    button \"").Append(button.settings.label.text).Append('"');
                    if (button.settings.backgroundColor != Color.white) sb.Append(" background").Append(Rgb(button.settings.backgroundColor));
                }
            }
            return sb.ToString();
        }

        private static string Value(object value)
        {
            switch (value)
            {
                case null:
                    return "None";
                // A Unity object that compares equal to null prints as None, like a missing
                // reference.
                case UnityEngine.Object o:
                    return o == null ? "None" : o.name + " (" + o.GetType().Name + ")";
                // The string case must come before IEnumerable, since a string is also an
                // IEnumerable and would otherwise print as a list of characters.
                case string text:
                    return "\"" + text + "\"";
                case float f:
                    return F(f);
                case System.Collections.IEnumerable list:
                    // Elements are formatted recursively, e.g. a list of 1 and 2.5f prints "[1,
                    // 2.5]".
                    return "[" + string.Join(", ", list.Cast<object>().Select(Value)) + "]";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Alpha is left out; only r, g and b are printed.
        /// </summary>
        private static string Rgb(Color color) => "=(" + F(color.r) + ", " + F(color.g) + ", " + F(color.b) + ")";

        /// <summary>The object of that name, an active one first.</summary>
        private static GameObject FindObject(string name)
        {
            // The name match is exact and case-sensitive. An active object wins; otherwise an
            // inactive one of that name is returned, and null if there is none.
            return EngineLoop.SceneObjects.FirstOrDefault(o => o != null && o.name == name && o.activeInHierarchy)
                ?? EngineLoop.SceneObjects.FirstOrDefault(o => o != null && o.name == name);
        }

        private static string InspectorButton(string rest)
        {
            // OBJECT may have spaces: try the longest object name first
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Starting at Length - 1 always leaves at least one word for the label. For example,
            // "Chest Box Open" tries object "Chest Box" with label "Open", then object "Chest"
            // with label "Box Open". With a single word the loop never runs.
            for (int n = words.Length - 1; n >= 1; n--)
            {
                string objectName = string.Join(" ", words.Take(n));
                string label = string.Join(" ", words.Skip(n));
                GameObject go = FindObject(objectName);
                // The first object name that matches ends the search: if it has no matching
                // button, the error comes back without trying shorter names.
                if (go == null) continue;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    // the button the inspector draws with that label (or for that method)
                    InspectorLayout.ButtonMethod button = new InspectorLayout(mb).buttons.FirstOrDefault(b => b.method.GetParameters().Length == 0
                        && (string.Equals(b.settings.label.text, label, StringComparison.OrdinalIgnoreCase) || string.Equals(b.method.Name, label, StringComparison.OrdinalIgnoreCase)));
                    if (button == null) continue;
                    button.method.Invoke(mb, null);
                    EngineLoop.Frame();
                    return "";
                }
                return "'" + objectName + "' has no inspector button '" + label + "'";
            }
            return "no object in '" + rest + "'";
        }

        private static string Quit()
        {
            // No frame runs after the quit request.
            Application.Quit();
            return "";
        }

        // ------------------------------------------------------------ the screen

        /// <summary>
        /// What a screenshot would show: the camera's place, the active UI objects (texts, slider
        /// values, image sprites), the world objects in the camera's view with their sprites, the
        /// lights' intensities, the sounds playing and the particle systems playing.
        /// </summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            Camera camera = Camera.main;
            if (camera == null)
            {
                sb.Append("camera: none\n");
            }
            else
            {
                Vector3 p = camera.transform.position;
                sb.Append("camera: ").Append(Pos(p.x, p.y)).Append('\n');
            }

            sb.Append("ui:\n");
            // Only UI roots are walked here; AppendUi skips inactive objects and their children.
            foreach (GameObject root in EngineLoop.SceneObjects.Where(go => go != null && go.transform.parent == null))
            {
                if (root.transform is RectTransform) AppendUi(sb, root.transform, 1);
            }

            sb.Append("world:\n");
            if (camera != null)
            {
                Vector3 c = camera.transform.position;
                // The camera is treated as orthographic, so the view is the camera position plus
                // or minus these half sizes. For example, size 5 with aspect 16/9 gives halfWidth
                // ≈ 8.89.
                float halfHeight = camera.orthographicSize;
                float halfWidth = halfHeight * camera.aspect;
                var seen = new List<(SpriteRenderer r, Vector3 pos)>();
                foreach (GameObject go in EngineLoop.SceneObjects)
                {
                    if (go == null || !go.activeInHierarchy) continue;
                    SpriteRenderer r = go.GetComponent<SpriteRenderer>();
                    if (r == null || !r.enabled || r.sprite == null) continue;
                    Vector3 pos = go.transform.position;
                    Vector3 scale = go.transform.lossyScale;
                    // Half sizes in world units: pixels over pixels per unit, times the world
                    // scale, with Abs so negative (flipped) scales still give positive sizes. A
                    // 32×32 sprite at 32 pixels per unit and scale 1 has half size 0.5. The box is
                    // taken centred on the object's position.
                    float w = Math.Abs(r.sprite.rect.width / r.sprite.pixelsPerUnit * scale.x) / 2f;
                    float h = Math.Abs(r.sprite.rect.height / r.sprite.pixelsPerUnit * scale.y) / 2f;
                    // An object is kept if any part of its box overlaps the view, and dropped only
                    // when it lies wholly outside on one axis.
                    if (pos.x + w < c.x - halfWidth || pos.x - w > c.x + halfWidth) continue;
                    if (pos.y + h < c.y - halfHeight || pos.y - h > c.y + halfHeight) continue;
                    seen.Add((r, pos));
                }
                // Sprites are listed by sortingOrder, then from top to bottom, then from left to
                // right, so the list order is fixed for equal inputs.
                foreach (var (r, pos) in seen.OrderBy(s => s.r.sortingOrder).ThenByDescending(s => s.pos.y).ThenBy(s => s.pos.x))
                {
                    sb.Append("  ").Append(r.gameObject.name).Append(' ').Append(Pos(pos.x, pos.y))
                      .Append(" sprite=").Append(r.sprite.name);
                    // A tint is printed when any of r, g or b is below 1; alpha is reported on its
                    // own.
                    if (r.color.r < 1f || r.color.g < 1f || r.color.b < 1f) sb.Append(" tint=(").Append(F(r.color.r)).Append(", ").Append(F(r.color.g)).Append(", ").Append(F(r.color.b)).Append(')');
                    if (r.color.a < 1f) sb.Append(" alpha=").Append(F(r.color.a));
                    if (r.flipX) sb.Append(" flipX");
                    if (r.flipY) sb.Append(" flipY");
                    Animator animator = r.GetComponent<Animator>();
                    if (animator != null && animator.CurrentClip.Length > 0) sb.Append(" clip=").Append(animator.CurrentClip);
                    sb.Append('\n');
                }

                // tile maps (roofs) in view, with their tint's alpha
                foreach (GameObject go in EngineLoop.SceneObjects)
                {
                    // Tile maps are tested by their position only, not their extent, so a map
                    // whose origin lies outside the view is left out.
                    UnityEngine.Tilemaps.Tilemap map = go != null && go.activeInHierarchy ? go.GetComponent<UnityEngine.Tilemaps.Tilemap>() : null;
                    if (map == null || !map.enabled) continue;
                    Vector3 pos = go.transform.position;
                    if (Math.Abs(pos.x - c.x) > halfWidth || Math.Abs(pos.y - c.y) > halfHeight) continue;
                    sb.Append("  ").Append(go.name).Append(' ').Append(Pos(pos.x, pos.y)).Append(" tilemap");
                    if (map.color.a < 1f) sb.Append(" alpha=").Append(F(map.color.a));
                    sb.Append('\n');
                }

                // world-space canvases (hints above objects) in view
                foreach (GameObject go in EngineLoop.SceneObjects)
                {
                    // These are UI roots parented to a non-UI (world) object. They are listed
                    // under the parent's name, and only when something under them shows non-empty
                    // text.
                    if (go == null || !(go.transform is RectTransform) || go.transform.parent == null) continue;
                    if (go.transform.parent is RectTransform || !go.activeInHierarchy) continue;
                    Vector3 pos = go.transform.position;
                    if (Math.Abs(pos.x - c.x) > halfWidth || Math.Abs(pos.y - c.y) > halfHeight) continue;
                    if (!ShowsText(go.transform)) continue;
                    sb.Append("  ").Append(go.transform.parent.name).Append(" ui:\n");
                    AppendUi(sb, go.transform, 2);
                }
            }

            // what lights the picture, and what is heard
            List<GameObject> live = EngineLoop.SceneObjects.Where(go => go != null && go.activeInHierarchy).ToList();
            // Each enabled light adds " name=intensity". With none, the line is just "lights:".
            sb.Append("lights:").Append(string.Concat(live.SelectMany(go => go.GetComponents<Light>())
                .Where(l => l.enabled).Select(l => " " + l.name + "=" + F(l.intensity)))).Append('\n');
            // Playing sources are listed with their clip name and volume.
            sb.Append("sounds:").Append(string.Concat(live.SelectMany(go => go.GetComponents<AudioSource>())
                .Where(a => a.isPlaying).Select(a => " " + a.name + "(" + a.clip.name + " " + F(a.volume) + ")"))).Append('\n');
            sb.Append("particles:").Append(string.Concat(live.SelectMany(go => go.GetComponents<ParticleSystem>())
                .Where(p => p.isPlaying).Select(p => " " + p.name))).Append('\n');
            // The last line's newline is trimmed so the result ends without a blank line.
            return sb.ToString().TrimEnd('\n');
        }

        private static void AppendUi(StringBuilder sb, Transform t, int depth)
        {
            GameObject go = t.gameObject;
            // An object that is inactive by itself hides its whole subtree, since the recursion
            // stops here.
            if (!go.activeSelf) return;
            // Indentation is two spaces per level: roots are printed at depth 1 (two spaces), and
            // each child level adds two more.
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (Component comp in go.GetComponents<Component>())
            {
                // All matching components go on the same line in GetComponents order, e.g. an
                // image followed by [button].
                switch (comp)
                {
                    case Text text:
                        // Newlines are escaped so each object stays on one line of the screen
                        // text.
                        sb.Append(" text=\"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
                        AppendColor(sb, text.color);
                        break;
                    case Slider slider:
                        sb.Append(" slider=").Append(F(slider.value)).Append('/').Append(F(slider.maxValue));
                        break;
                    case Image image:
                        sb.Append(" image=").Append(image.sprite != null ? image.sprite.name : "none");
                        AppendColor(sb, image.color);
                        break;
                    case InputField field:
                        sb.Append(" input=\"").Append(field.text).Append('"');
                        break;
                    case Button _:
                        sb.Append(" [button]");
                        break;
                }
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                // Only RectTransform children are walked, so world objects under a UI object are
                // not listed.
                if (child is RectTransform) AppendUi(sb, child, depth + 1);
            }
        }

        /// <summary>A color other than white (tints: can craft, cannot, armor kinds, fading).</summary>
        private static void AppendColor(StringBuilder sb, Color color)
        {
            // Only opaque white is skipped; any other colour prints all four channels.
            if (color.r == 1f && color.g == 1f && color.b == 1f && color.a == 1f) return;
            sb.Append(" color=(").Append(F(color.r)).Append(", ").Append(F(color.g)).Append(", ")
              .Append(F(color.b)).Append(", ").Append(F(color.a)).Append(')');
        }

        private static bool ShowsText(Transform t)
        {
            // An inactive object cuts off its whole branch; otherwise any non-empty Text or
            // InputField at any depth below counts.
            if (!t.gameObject.activeInHierarchy) return false;
            Text text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) return true;
            InputField field = t.GetComponent<InputField>();
            if (field != null && !string.IsNullOrEmpty(field.text)) return true;
            for (int i = 0; i < t.childCount; i++)
            {
                if (ShowsText(t.GetChild(i))) return true;
            }
            return false;
        }

        private static string Pos(float x, float y) => "(" + F(x) + ", " + F(y) + ")";

        /// <summary>
        /// The value is rounded to at most two decimals with trailing zeros dropped, in the
        /// invariant culture: 1.5f gives "1.5", 2f gives "2", 0.333f gives "0.33".
        /// </summary>
        private static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
