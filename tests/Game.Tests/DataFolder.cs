using System;
using System.IO;

/// <summary>A fresh engine and a fresh temp data folder (Application.persistentDataPath) per test.</summary>
public abstract class DataFolder : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected DataFolder()
    {
        UnityEngine.Engine.Reset();
        Directory.CreateDirectory(Dir);
        UnityEngine.Application.persistentDataPath = Dir;
    }

    public void Dispose()
    {
        UnityEngine.Engine.Reset();
        Directory.Delete(Dir, true);
    }
}
