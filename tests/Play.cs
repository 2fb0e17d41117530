/*
 * Harness for the tests. Each Play makes its own temp folder, writes the given lines as the
 * ES2.txt save file, sends console output to a buffer and boots a Game on that folder. Do runs
 * script lines and returns only the output they produced, and Saved reads a key back from the save
 * file. Dispose restores the console and deletes the folder. Tests share the console and static
 * game state, so they run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the Player's Game on a fresh save folder, as `dotnet run --project Player FOLDER` does.</summary>
public sealed class Play : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "spin-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter _out = new StringWriter();
    readonly TextWriter _console = Console.Out;
    public Game Game;

    /// <summary>Save lines ("key\tvalue") written to the save file before the start.</summary>
    public Play(params string[] save)
    {
        Console.SetOut(_out);
        Directory.CreateDirectory(Folder);
        File.WriteAllLines(Path.Combine(Folder, "ES2.txt"), save);
        // The tests' mouse coordinates assume this size; 320,568 is its centre.
        Screen.SetResolution(640, 1136, true);
        Start();
    }

    public string Output { get { return _out.ToString(); } }

    /// <summary>
    /// A new Game on the same folder, so a restart keeps the saved data.
    /// </summary>
    public void Start()
    {
        Game = new Game(Folder);
        Game.Boot();
    }

    public string Do(params string[] lines)
    {
        // Marks the buffer's length, so the returned text covers only these lines.
        int from = _out.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Game.Do(line);
        }
        return _out.ToString().Substring(from);
    }

    public string Saved(string key)
    {
        // Returns the field after the first tab on the first line with the key, or null when no
        // line has it.
        return File.ReadAllLines(Path.Combine(Folder, "ES2.txt")).Select(l => l.Split('\t')).FirstOrDefault(a => a[0] == key)?[1];
    }

    public static GameObject Find(string path)
    {
        return Game.Find(path);
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    public static string Sprite(string path)
    {
        return Find(path).GetComponent<Image>().sprite.name;
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Directory.Delete(Folder, true);
    }
}
