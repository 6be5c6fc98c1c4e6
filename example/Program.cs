// The start: does the engine's part. It loads the Menu scene, runs frames and reads typed lines:
// load SCENE, tap NAME, slide NAME VALUE, send EVENT, wait SECONDS, quit. After each line it prints
// the screen as text. NAME#2 is the second active object of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1 / 30f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Frame(FrameTime);
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("Not done: " + e.Message);
            }
            Engine.Frame(FrameTime);
            PrintScreen();
        }
    }

    static void Run(string[] words)
    {
        string command = words.FirstOrDefault(), name = words.Length > 1 ? words[1] : "";
        GameObject target = Find(name);
        if ((command == "tap" || command == "slide") && target == null)
        {
            Console.WriteLine("Nothing active is named " + name);
        }
        else if (command == "load")
        {
            SceneManager.LoadScene(name);
        }
        else if (command == "tap")
        {
            Engine.Tap(target);
        }
        else if (command == "slide")
        {
            target.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
        }
        else if (command == "send")
        {
            Messenger.Invoke(name);
        }
        else if (command == "wait")
        {
            for (float t = float.Parse(name, CultureInfo.InvariantCulture); t > 0; t -= FrameTime)
            {
                Engine.Frame(FrameTime);
            }
        }
        else if (command != null)
        {
            Console.WriteLine("Unknown line: " + string.Join(" ", words));
        }
    }

    // The active object of that name; NAME#2 is the second one.
    public static GameObject Find(string name) =>
        Shown(Engine.Roots, 0).Select(s => s.Item1).Where(g => g.name == name.Split('#')[0])
            .Skip(name.Contains('#') ? int.Parse(name.Split('#')[1]) - 1 : 0).FirstOrDefault();

    // The active scene, then each active object with its text, slider value or position, and the
    // tiles of a tilemap.
    static void PrintScreen()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? " (paused)" : ""));
        foreach ((GameObject g, int depth) in Shown(Engine.Roots, 0))
        {
            string shown = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text ?? g.GetComponent<Slider>()?.value.ToString();
            string at = g.transform.position.Equals(Vector3.zero) ? "" : " at " + g.transform.position;
            Console.WriteLine(new string(' ', depth * 2) + g.name + (shown != null ? ": " + shown : "") + at);
            Tilemap map = g.GetComponent<Tilemap>();
            for (int y = map?.MaxGridY ?? 0; map != null && map.MaxGridX > map.MinGridX && y >= map.MinGridY; y--)
            {
                Console.WriteLine(string.Concat(Enumerable.Range(map.MinGridX, map.MaxGridX - map.MinGridX + 1)
                    .Select(x => map.GetTileData(x, y) == uint.MaxValue ? ' ' : '#')));
            }
        }
    }

    static IEnumerable<(GameObject, int)> Shown(IEnumerable<GameObject> objects, int depth) =>
        objects.Where(g => g.activeSelf).SelectMany(g => new[] { (g, depth) }
            .Concat(Shown(Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject), depth + 1)));
}
