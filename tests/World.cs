using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new game for each test: every object gone, saves in a new temporary folder, the start's scenes.
static class World
{
    public static void New()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frame();
    }

    public static void Frame() => Engine.Frame(Program.FrameTime);

    public static void Tap(string name) => Engine.Tap(Program.Find(name));
}
