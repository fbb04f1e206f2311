using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the app as the player does, in a fresh engine and a temporary StreamingAssets /
/// persistentDataPath, and steps its frames. Every log line (Lua's print included) is kept.
/// </summary>
public sealed class LuaApp : IDisposable
{
    public readonly string Root;
    public readonly string StreamingAssets;
    public readonly string PersistentData;
    public readonly List<string> Log = new List<string>();

    public LuaApp(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        EngineLoop.Reset();
        Root = Path.Combine(Path.GetTempPath(), "luaapp-" + Guid.NewGuid().ToString("N"));
        StreamingAssets = Path.Combine(Root, "StreamingAssets");
        PersistentData = Path.Combine(Root, "persistent");
        Directory.CreateDirectory(StreamingAssets);
        Directory.CreateDirectory(PersistentData);
        Application.streamingAssetsPath = StreamingAssets;
        Application.persistentDataPath = PersistentData;
        Application.platform = platform;
        Application.logMessageReceived += (message, stack, type) =>
            Log.Add(type == LogType.Log ? message : type + ": " + message);
    }

    /// <summary>Writes a script under StreamingAssets/program, e.g. Script("main.lua", "...").</summary>
    public LuaApp Script(string relativePath, string lua)
    {
        string path = Path.Combine(StreamingAssets, "program", relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, lua);
        return this;
    }

    /// <summary>Runs the before-scene-load methods, builds the player's scene and steps frames.</summary>
    public LuaApp Start(string entrance = "require \"main\"", int frames = 1)
    {
        EngineLoop.RunInitializeOnLoadMethods(typeof(AppController).Assembly, RuntimeInitializeLoadType.BeforeSceneLoad);
        Program.LoadScene(entrance);
        return Step(frames);
    }

    public LuaApp Step(int frames = 1, float deltaTime = 1f / 60)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(deltaTime);
        }
        return this;
    }

    /// <summary>Steps frames (real time passing) until the condition holds or the time runs out.</summary>
    public bool StepUntil(Func<bool> condition, double seconds = 10)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
            {
                return false;
            }
            EngineLoop.Step(1f / 60);
            System.Threading.Thread.Sleep(5);
        }
        return true;
    }

    public bool Logged(string line) => Log.Contains(line);

    public void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
