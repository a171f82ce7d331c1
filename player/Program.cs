using System;
using System.IO;

/// <summary>
/// Starts the menu program: builds the scene on the shipped Assets folder, then runs one command
/// a line from standard input until the input ends or the program quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string root = MenuScene.FindProjectRoot();
        var scene = MenuScene.Load(Path.Combine(root, "Assets"), Path.Combine(root, "Library", "PlayerPrefs.json"));

        string line;
        while ((line = Console.ReadLine()) != null && scene.Run(line))
        {
        }
    }
}
