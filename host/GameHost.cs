using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // The screen stand-in: runs the frame loop and takes a person's (or a test's) typed input.
    // It builds the scenes (Scenes.cs) and fires the animation events the game's flow waits for (AnimationEvents.cs);
    // it holds no game logic.
    public partial class GameHost
    {
        VersionServerStandIn.VersionServer versionServer;
        GameObject pointed;

        public void Boot()
        {
            Engine.Reset();
            // The code names a fixed address for its version server; a setting points it at the stand-in on this machine.
            string url = Environment.GetEnvironmentVariable("ESPORTS_VERSION_URL");
            if (string.IsNullOrEmpty(url))
            {
                versionServer = new VersionServerStandIn.VersionServer(VersionServerKey());
                url = versionServer.Start();
            }
            VersionManage.serverGetUrl = url;
            VersionManage.serverUrl = string.Empty;
            // A setting that makes a run repeat itself: the seed of UnityEngine.Random.
            string seed = Environment.GetEnvironmentVariable("ESPORTS_SEED");
            if (!string.IsNullOrEmpty(seed))
            {
                UnityEngine.Random.InitState(int.Parse(seed));
            }
            // The project's script execution order: the battle's manager wakes before the units that read its singleton.
            Engine.executionOrder[typeof(BattleManage)] = -100;
            SceneManager.sceneBuilder = BuildScene;
            Resources.prefabMade = PrefabMade;
            Engine.onUpdate += FireAnimationEvents;
            SceneManager.LoadScene("Start");
            Engine.Step();
        }

        public void Stop()
        {
            if (versionServer != null)
            {
                versionServer.Stop();
            }
        }

        // The key the version server shares with the game to sign its answers.
        static string VersionServerKey()
        {
            FieldInfo key = typeof(VersionManage).GetField("md5Key", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)key.GetValue(null);
        }

        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                return "";
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (command)
                {
                    case "show":
                        return Show(rest);
                    case "click":
                        return Click(rest);
                    case "type":
                        int cut = rest.IndexOf(' ');
                        return cut < 0 ? Type(rest, "") : Type(rest.Substring(0, cut), rest.Substring(cut + 1));
                    case "drag":
                        string[] points = rest.Split(' ');
                        return Drag(new Vector2(Number(points[0]), Number(points[1])), new Vector2(Number(points[2]), Number(points[3])));
                    case "wait":
                        Wait(Number(rest));
                        return "";
                    default:
                        return "unknown command: " + command + " (show [path], click <path>, type <path> <text>, drag <x1> <y1> <x2> <y2>, wait <seconds>, quit)\n";
                }
            }
            catch (Exception e)
            {
                return "error: " + e.Message + "\n";
            }
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        // A finger pressed at one screen point, moved to another over a few frames and lifted, as a touch screen
        // reports it (TouchController drags the club's camera with it).
        public string Drag(Vector2 from, Vector2 to)
        {
            const int frames = 10;
            for (int i = 0; i <= frames + 1; i++)
            {
                Touch touch = new Touch();
                touch.position = (Vector3)from + (Vector3)(to - from) * (Mathf.Min(i, frames) / (float)frames);
                touch.phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SimulateTouch(touch);
                Input.SimulateMouseMove(new Vector3(touch.position.x, touch.position.y, 0f));
                Engine.Step();
            }
            return "";
        }

        public void Wait(float seconds)
        {
            Engine.Run(seconds);
        }

        // The active UI tree under a path, with what each Text, InputField, Toggle and Slider shows.
        public string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length == 0)
            {
                foreach (GameObject root in Engine.roots)
                {
                    if (root && root.activeSelf)
                    {
                        Print(root.transform, 0, sb);
                    }
                }
            }
            else
            {
                GameObject go = FindPath(path);
                if (go == null)
                {
                    return "not found: " + path + "\n";
                }
                Print(go.transform, 0, sb);
            }
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            // Components are read as they are: asking a placeholder for one it lacks would grow it.
            foreach (Component c in t.GetComponents<Component>())
            {
                if (c is Text && !string.IsNullOrEmpty(((Text)c).text))
                {
                    // The game writes no-break spaces between words of non-Chinese texts; on screen they are spaces.
                    sb.Append(" \"").Append(((Text)c).text.Replace("\n", "\\n").Replace('\u00A0', ' ')).Append('"');
                }
                else if (c is InputField)
                {
                    sb.Append(" [input \"").Append(((InputField)c).text).Append("\"]");
                }
                else if (c is Toggle)
                {
                    sb.Append(((Toggle)c).isOn ? " [on]" : " [off]");
                }
                else if (c is Slider)
                {
                    sb.Append(" [slider ").Append(Shown(((Slider)c).value)).Append(']');
                }
                else if (c is Camera)
                {
                    // Where the camera looks: what a drag of the club's view moves.
                    sb.Append(" [camera ").Append(Shown(t.position.x)).Append(' ').Append(Shown(t.position.y)).Append(']');
                }
                else if (c is BattlePlayer)
                {
                    // Where a unit stands on the battle map (lanes along x: top z=1.5, mid z=0, bot z=-1.5).
                    sb.Append(" [at ").Append(Shown(t.position.x)).Append(' ').Append(Shown(t.position.z)).Append(']');
                }
                else if (c is AudioSource && ((AudioSource)c).isPlaying)
                {
                    // The sound a source plays (the last one it was given) and its volume.
                    sb.Append(" [sound ").Append(((AudioSource)c).clip.name).Append(' ').Append(Shown(((AudioSource)c).volume)).Append(']');
                }
            }
            if (IsClickable(t.gameObject))
            {
                sb.Append(" [click]");
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Print(child, depth + 1, sb);
                }
            }
        }

        // A shown number: up to two decimals, a point as separator.
        static string Shown(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static bool IsClickable(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Button || c is Toggle || c is IPointerClickHandler)
                {
                    return true;
                }
            }
            return false;
        }

        // Clicks the object at a path as a mouse would: enter, down, up, click. A last segment `method(args)` calls that
        // public method of the object above directly, standing in for the inspector's button wiring (the host does not
        // look for a button wired to it).
        public string Click(string path)
        {
            GameObject go = FindPath(path);
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.button = PointerEventData.InputButton.Left;
            // The mouse leaves what it last pointed at before it clicks something else.
            if (pointed && pointed != go)
            {
                foreach (Component c in pointed.GetComponents<Component>())
                {
                    if (c is IPointerExitHandler)
                    {
                        ((IPointerExitHandler)c).OnPointerExit(pointer);
                    }
                }
            }
            pointed = go;
            if (go == null)
            {
                int cut = path.LastIndexOf('/');
                GameObject owner = cut < 0 ? null : FindPath(path.Substring(0, cut));
                string call = cut < 0 ? path : path.Substring(cut + 1);
                if (owner == null || !owner.activeInHierarchy || !InvokeInspectorButton(owner, call))
                {
                    return "not found: " + path + "\n";
                }
                Engine.Step();
                return "";
            }
            if (!go.activeInHierarchy)
            {
                return "not active: " + path + "\n";
            }
            bool clicked = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is IPointerEnterHandler)
                {
                    ((IPointerEnterHandler)c).OnPointerEnter(pointer);
                }
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is IPointerDownHandler)
                {
                    ((IPointerDownHandler)c).OnPointerDown(pointer);
                }
                if (c is IPointerUpHandler)
                {
                    ((IPointerUpHandler)c).OnPointerUp(pointer);
                }
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Button)
                {
                    Button button = (Button)c;
                    if (button.interactable)
                    {
                        button.onClick.Invoke();
                        clicked = true;
                    }
                }
                else if (c is Toggle)
                {
                    Toggle toggle = (Toggle)c;
                    toggle.isOn = !toggle.isOn;
                    clicked = true;
                }
                else if (c is IPointerClickHandler)
                {
                    ((IPointerClickHandler)c).OnPointerClick(pointer);
                    clicked = true;
                }
            }
            if (!clicked)
            {
                clicked = ClickInWorld(go);
            }
            Engine.Step();
            return clicked ? "" : "nothing to click at " + path + "\n";
        }

        // A world object that TouchController handles (a role in the club, a construction) has no UI handler: the mouse
        // is pressed over it and released a frame later, as on the screen; a role is pointed at on its body, above its feet.
        static bool ClickInWorld(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is RoleAnimation || c is construction)
                {
                    Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position) + (c is RoleAnimation ? new Vector3(0f, 50f, 0f) : Vector3.zero);
                    Input.SimulateMouseDown(screen);
                    Engine.Step();
                    Input.SimulateMouseUp(screen);
                    return true;
                }
            }
            return false;
        }

        static bool InvokeInspectorButton(GameObject owner, string call)
        {
            string name = call;
            string[] args = new string[0];
            int open = call.IndexOf('(');
            if (open >= 0 && call.EndsWith(")"))
            {
                name = call.Substring(0, open);
                string inner = call.Substring(open + 1, call.Length - open - 2).Trim();
                args = inner.Length == 0 ? new string[0] : inner.Split(',');
            }
            foreach (MonoBehaviour behaviour in owner.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != name || parameters.Length != args.Length)
                    {
                        continue;
                    }
                    object[] values = new object[args.Length];
                    for (int i = 0; i < args.Length; i++)
                    {
                        Type type = parameters[i].ParameterType;
                        values[i] = type.IsEnum ? Enum.Parse(type, args[i].Trim()) : Convert.ChangeType(args[i].Trim(), type, CultureInfo.InvariantCulture);
                    }
                    Button button = new GameObject(call).AddComponent<Button>();
                    button.onClick.AddListener(delegate { method.Invoke(behaviour, values); });
                    button.onClick.Invoke();
                    UnityEngine.Object.Destroy(button.gameObject);
                    return true;
                }
            }
            return false;
        }

        // Sets an InputField's text as typing would, then ends the edit.
        public string Type(string path, string text)
        {
            GameObject go = FindPath(path);
            InputField input = null;
            foreach (Component c in go == null ? new Component[0] : go.GetComponents<Component>())
            {
                input = c as InputField ?? input;
            }
            if (input == null)
            {
                return "no input field at " + path + "\n";
            }
            input.text = text;
            input.onEndEdit.Invoke(text);
            Engine.Step();
            return "";
        }

        // Finds an object by names joined with '/', from a scene root; an active object is preferred to an inactive one of the same name.
        public static GameObject FindPath(string path)
        {
            string[] names = path.Trim('/').Split('/');
            Transform current = null;
            foreach (GameObject root in Engine.roots)
            {
                if (root && root.name == names[0] && (current == null || (!current.gameObject.activeSelf && root.activeSelf)))
                {
                    current = root.transform;
                }
            }
            for (int i = 1; current != null && i < names.Length; i++)
            {
                Transform found = null;
                // `name#N` picks the N-th child of that name (the rows of a list are clones of one name).
                int hash = names[i].LastIndexOf('#'), nth = 0;
                string name = hash > 0 && int.TryParse(names[i].Substring(hash + 1), out nth) ? names[i].Substring(0, hash) : names[i];
                for (int c = 0; c < current.childCount; c++)
                {
                    Transform child = current.GetChild(c);
                    if (child.name == name && (nth > 0 ? --nth == 0 : found == null || (!found.gameObject.activeSelf && child.gameObject.activeSelf)))
                    {
                        found = child;
                        if (name != names[i])
                        {
                            break;
                        }
                    }
                }
                current = found;
            }
            return current == null ? null : current.gameObject;
        }
    }
}
