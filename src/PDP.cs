using UnityEngine;

/// <summary>
/// The folder where the game keeps its saved files (Application.persistentDataPath).
/// </summary>
public class PDP
{
    public static string persistentDataPath
    {
        get { return Application.persistentDataPath; }
    }
}
