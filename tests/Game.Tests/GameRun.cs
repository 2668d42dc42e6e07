using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game as the player does, in a fresh data folder: the game's static settings are set back
/// to their start values first, as a new process has them.
/// </summary>
public abstract class GameRun : DataFolder
{
    protected GameRun()
    {
        Fresh(typeof(Config));
        Fresh(typeof(Config).Assembly.GetType("PokerBot.EngineConfig"));
    }

    // The runtime runs a type initializer once only (invoking it again does nothing), so the start
    // values are read from a fresh copy of the game's assembly.
    static void Fresh(Type t)
    {
        AssemblyLoadContext context = new AssemblyLoadContext(null, true);
        Type fresh = context.LoadFromAssemblyPath(t.Assembly.Location).GetType(t.FullName);
        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (!f.IsLiteral && !f.IsInitOnly)
            {
                object v = fresh.GetField(f.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
                f.SetValue(null, v != null && v.GetType().IsEnum ? Enum.ToObject(f.FieldType, Convert.ToInt64(v)) : v);
            }
        context.Unload();
    }

    /// <summary>Starts the game from its first scene and runs frames until the next scene is up.</summary>
    protected void Start(int frames = 5)
    {
        Player.Start(Dir);
        Engine.RunFrames(frames);
    }

    /// <summary>One player command line, e.g. "call Next LoginScript.OnNextClick".</summary>
    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            Player.Run(line);
    }

    protected static void Frames(int n) { Engine.RunFrames(n); }

    /// <summary>Logs in by name from the Login scene and waits for the menu.</summary>
    protected void LoginAs(string name)
    {
        Do("type InputField " + name, "call Next LoginScript.OnNextClick", "frames 5");
    }

    protected static T Script<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static bool SceneLoaded(string name) { return Engine.LoadedScenes.Contains(name); }

    /// <summary>The text on a named object or its first child text.</summary>
    protected static string TextOf(string path)
    {
        GameObject go = Player.Resolve(path, typeof(Text));
        Text t = go.GetComponentsInChildren<Text>(true).FirstOrDefault();
        if (t != null)
            return t.text;
        TextMesh m = go.GetComponentsInChildren<TextMesh>(true).FirstOrDefault();
        return m == null ? null : m.text;
    }
}
