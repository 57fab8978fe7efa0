using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's world is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the play program's scenes through the engine stand-in, as the play program does.
/// </summary>
static class Session
{
    // Points the persistent data folder at a temporary one before any script reads it.
    [ModuleInitializer]
    internal static void Register() {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests").FullName);
        Scenes.Register();
    }

    // Boots afresh with these saved files (none when null) and opens the scene; the spawner waits unless spawning.
    public static void Start(string scene, string progress = null, string settings = null, bool spawning = false) {
        Engine.Reset();
        Save("progress.dat", progress);
        Save("settings.dat", settings);
        SceneManager.LoadScene(0);
        Run(3);
        if (scene == "MainMenu") return;
        SceneManager.LoadScene(scene);
        Run(2);
        if (!spawning) Get<SpawnEnemies>("Game").toNextSpawn = int.MaxValue;
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static string Saved(string file) => File.ReadAllText(Path.Combine(Application.persistentDataPath, file));

    static void Save(string file, string text) {
        string path = Path.Combine(Application.persistentDataPath, file);
        if (text == null) File.Delete(path); else File.WriteAllText(path, text);
    }

    public static void Run(int frames) {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    // Runs frames until the condition holds, at most the given number; true when it held.
    public static bool RunUntil(Func<bool> done, int frames) {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        return done();
    }

    public static void Hold(params KeyCode[] keys) {
        Input.held.Clear();
        Input.held.UnionWith(keys);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
    public static void Click(string name, string method, string arg = null) => GameObject.Find(name).SendMessage(method, arg);

    // Puts the object there at rest.
    public static void Place(string name, float x, float y) {
        Find(name).transform.position = new Vector3(x, y);
        if (Get<Rigidbody2D>(name) != null) Get<Rigidbody2D>(name).velocity = Vector2.zero;
    }
}
