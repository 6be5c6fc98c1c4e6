/*
 * Runs every test in one process on a simulated engine whose state is static, so parallel test
 * runs are turned off. World starts a game, steps frames, taps and reads scene objects, captures
 * console output, and flood-fills grids. Listener counts the Messenger events that tests send it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new game for each test: every object gone, saves in a new temporary folder, the start's scenes.
static class World
{
    public static void New(string scene = null)
    {
        // The engine is reset first, and then each test gets a new temporary folder, so no save
        // carries over between tests.
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
        if (scene != null)
        {
            Load(scene);
        }
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame runs so that the scene's start-up code has acted before the test continues.
        Wait(0);
    }

    public static void Wait(float seconds)
    {
        // Because of the <= test, Wait(0) runs one frame. Otherwise it runs about
        // seconds/FrameTime + 1 frames; with a frame time of 0.02, Wait(0.1) runs about 6, and
        // float sums can add or drop one.
        for (float t = 0; t <= seconds; t += Program.FrameTime)
        {
            Engine.Frame(Program.FrameTime);
        }
    }

    public static void Tap(string name) => Engine.Tap(Program.Find(name));
    public static Slider Slider(string name) => Program.Find(name).GetComponent<Slider>();
    /// <summary>
    /// An object counts as shown when Find returns something for its name.
    /// </summary>
    public static bool Shown(string name) => Program.Find(name) != null;
    public static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// The null fallback means a missing save reads as null.
    /// </summary>
    public static Data Saved => SaveHelper.Load<Data>("Data.bin", null);

    // What the action printed, errors too.
    public static string Output(Action action)
    {
        // Both streams go to one writer, and they are put back in finally even if the action
        // throws.
        TextWriter output = Console.Out, error = Console.Error;
        var captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return captured.ToString();
    }

    // The cells reached from (x, y) through open ones.
    public static HashSet<(int, int)> Flood(int x, int y, Func<int, int, bool> open)
    {
        var seen = new HashSet<(int, int)>();
        var todo = new Stack<(int x, int y)>();
        todo.Push((x, y));
        while (todo.Count > 0)
        {
            var c = todo.Pop();
            // The open check handles bounds, so closed or outside neighbours are pushed but
            // dropped when popped. Add returning false stops any cell from being visited twice.
            if (open(c.x, c.y) && seen.Add(c))
            {
                todo.Push((c.x + 1, c.y));
                todo.Push((c.x - 1, c.y));
                todo.Push((c.x, c.y + 1));
                todo.Push((c.x, c.y - 1));
            }
        }
        return seen;
    }
}

// A component that counts the messages it gets.
public class Listener : MonoBehaviour
{
    public int count;
    public object value;

    public void Count() => count++;

    [Messenger.Handler("OnPlayerRespawned")]
    [Messenger.Handler("Touched")]
    void Counted() => count++;

    /// <summary>
    /// Passing true lets this handler run while its object is inactive.
    /// </summary>
    [Messenger.Handler("WhileDisabled", true)]
    void CountedWhileDisabled() => count++;

    [Messenger.Handler("Valued")]
    void Valued(int v) => value = v;
}
