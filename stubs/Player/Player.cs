// Stand-in for the engine's player program (the host): sets the data folder, points the score client
// at this machine, hands the scene composition to the engine stand-in, loads the first scene and then
// runs frames and the commands typed on standard input, one a line:
//   call OBJECT Component.Method [ARG]   click OBJECT   tap   key NAME   type OBJECT TEXT
//   frames N   show   quit
// OBJECT is a name, a path (A/B), or the text shown on the object or on a child of it; quote it when
// it has spaces. Debug.Log and print lines are printed as they come.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "data");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data")
                data = args[i + 1];
        Directory.CreateDirectory(data);
        Start(Path.GetFullPath(data));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(line))
                    break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
        }
        return 0;
    }

    /// <summary>Starts the game as the engine does: settings, scene composition, first scene.</summary>
    public static void Start(string dataFolder)
    {
        Engine.Reset();
        Application.persistentDataPath = dataFolder;
        Config.LoopBack = true;
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadNow(Scenes.First, LoadSceneMode.Single);
        Engine.RunFrames(1);
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Run(string line)
    {
        List<string> words = Split(line);
        string cmd = words[0];
        int frames = 1;
        switch (cmd)
        {
            case "quit":
                return false;
            case "frames":
                frames = words.Count > 1 ? int.Parse(words[1]) : 1;
                break;
            case "show":
                Show();
                return true;
            case "tap":
                Input.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "type":
            {
                GameObject go = Resolve(words[1], typeof(InputField));
                go.GetComponentInChildren<InputField>().text = string.Join(" ", words.Skip(2));
                break;
            }
            case "click":
            {
                GameObject go = Resolve(string.Join(" ", words.Skip(1)), typeof(MonoBehaviour));
                Input.Tap(Camera.main.WorldToScreenPoint(go.transform.position));
                foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
                    go.SendMessage(m);
                break;
            }
            case "call":
                Call(words);
                break;
            default:
                Console.WriteLine("unknown command: " + cmd);
                return true;
        }
        Engine.RunFrames(frames);
        return !Engine.QuitRequested;
    }

    static void Call(List<string> words)
    {
        int at = words.FindIndex(1, w => w.Contains('.') && words.IndexOf(w) > 1);
        string[] target = words[at].Split('.');
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => t.Name == target[0] && typeof(Component).IsAssignableFrom(t));
        GameObject go = Resolve(string.Join(" ", words.Skip(1).Take(at - 1)), type);
        // The button's Inspector wiring may point at a script on the object, above it, or elsewhere.
        Component c = go.GetComponents<Component>().FirstOrDefault(x => type.IsInstanceOfType(x))
            ?? (Component)typeof(GameObject).GetMethod("GetComponentInParent").MakeGenericMethod(type).Invoke(go, null)
            ?? (Component)UnityEngine.Object.FindObjectOfType(type);
        string arg = words.Count > at + 1 ? string.Join(" ", words.Skip(at + 1)) : null;
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(x => x.Name == target[1] && x.GetParameters().Length == (arg == null ? 0 : 1)).First();
        object[] values = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
        object result = m.Invoke(c, values);
        if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
            mb.StartCoroutine(routine);
    }

    static object Convert(string s, Type t)
    {
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        string rest = line.Trim();
        while (rest.Length > 0)
        {
            int end;
            if (rest[0] == '"')
            {
                end = rest.IndexOf('"', 1);
                end = end < 0 ? rest.Length : end;
                words.Add(rest.Substring(1, end - 1));
                end++;
            }
            else
            {
                end = rest.IndexOf(' ');
                end = end < 0 ? rest.Length : end;
                words.Add(rest.Substring(0, end));
            }
            rest = end >= rest.Length ? "" : rest.Substring(end).TrimStart();
        }
        return words;
    }

    static string PathOf(GameObject go)
    {
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    static string TextOf(GameObject go)
    {
        Text t = go.GetComponents<Text>().FirstOrDefault(x => x.enabled);
        if (t != null) return t.text;
        TextMesh m = go.GetComponents<TextMesh>().FirstOrDefault();
        if (m != null) return m.text;
        InputField f = go.GetComponents<InputField>().FirstOrDefault();
        return f == null ? null : f.text;
    }

    /// <summary>Finds an object by path, name, or the text on it or a child; one holding the wanted component first.</summary>
    public static GameObject Resolve(string what, Type wanted)
    {
        List<GameObject> live = Engine.ObjectsOf(null).Where(g => g.activeInHierarchy).ToList();
        List<GameObject> found = live.Where(g => PathOf(g) == what || PathOf(g).EndsWith("/" + what)).ToList();
        found.AddRange(live.Where(g => g.name == what));
        foreach (GameObject g in live.Where(g => TextOf(g) == what))
        {
            found.Add(g);
            if (g.transform.parent != null)
                found.Add(g.transform.parent.gameObject);
        }
        GameObject best = found.FirstOrDefault(g => g.GetComponents<Component>().Any(c => wanted.IsInstanceOfType(c)))
            ?? found.FirstOrDefault();
        if (best == null)
            throw new ArgumentException("no object " + what);
        return best;
    }

    // Shown unless a canvas above it or its own renderer is switched off.
    static bool Visible(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.gameObject.GetComponents<Canvas>().Any(c => !c.enabled))
                return false;
        return !go.GetComponents<Renderer>().Any(r => !r.enabled);
    }

    static void Show()
    {
        foreach (string scene in Engine.LoadedScenes)
        {
            Console.WriteLine("scene " + scene);
            foreach (GameObject go in Engine.ObjectsOf(scene).Where(g => g.activeInHierarchy))
            {
                string scripts = string.Join(",", go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(Engine).Assembly).Select(c => c.GetType().Name));
                string text = Visible(go) ? TextOf(go) : null;
                if (scripts.Length == 0 && string.IsNullOrEmpty(text))
                    continue;
                Console.WriteLine("  " + PathOf(go) + (scripts.Length > 0 ? " [" + scripts + "]" : "") + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\""));
            }
        }
    }
}
