// The start: does the Unity player's part for this app. It sets the application paths and
// platform, runs the before-scene-load methods, builds the scene Unity would load and runs frames
// until a script calls CS.UnityEngine.Application.Quit().
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: player STREAMING_ASSETS PERSISTENT_DATA ENTRANCE_FILE [PLATFORM]");
            return 2;
        }
        Application.streamingAssetsPath = Path.GetFullPath(args[0]);
        Application.persistentDataPath = Path.GetFullPath(args[1]);
        Application.platform = args.Length > 3
            ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[3])
            : RuntimePlatform.LinuxPlayer;
        Directory.CreateDirectory(Application.persistentDataPath);

        EngineLoop.RunInitializeOnLoadMethods(typeof(AppController).Assembly, RuntimeInitializeLoadType.BeforeSceneLoad);
        LoadScene(File.ReadAllText(args[2]));

        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!Application.quitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            EngineLoop.Step((float)Math.Max(now - last, 1e-4));
            last = now;
            double wait = 1.0 / 60 - (clock.Elapsed.TotalSeconds - now);
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }
        EngineLoop.SendApplicationQuit();
        return 0;
    }

    /// <summary>The scene: AppController with its entrance and base prefab, and WebResourceManager.</summary>
    public static void LoadScene(string entrance)
    {
        // A prefab is no scene object: the template sits under an inactive holder, out of Find's reach.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var basePrefab = new GameObject("AppRoot");
        basePrefab.transform.SetParent(prefabs.transform);
        var app = new GameObject("AppController");
        var controller = app.AddComponent<AppController>();
        controller.entrance = new TextAsset(entrance);
        controller.basePrefab = basePrefab;
        app.AddComponent<NativeMessageComponet>();
        new GameObject("WebResourceManager").AddComponent<WebResourceManager>();
    }
}
