using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scene that player/ builds, with PlayerPrefs and exports in a temporary folder.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected static readonly string Root = MenuScene.FindProjectRoot();
    protected readonly string TempFolder = Directory.CreateTempSubdirectory("menu-tests").FullName;
    protected MenuScene Scene;

    protected string PrefsFile => Path.Combine(TempFolder, "PlayerPrefs.json");

    /// <summary>
    /// Loads the scene on the shipped Assets, or on a copy with config values replaced.
    /// </summary>
    protected void Start(params (string key, string value)[] config)
    {
        string assets = Path.Combine(Root, "Assets");
        if (config.Length > 0)
        {
            string copy = Path.Combine(TempFolder, "Assets");
            foreach (var file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(copy, Path.GetRelativePath(assets, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            string configFile = Path.Combine(copy, "Resources", "Generated", "GeneralConfig.json");
            var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(configFile));
            foreach (var (key, value) in config)
            {
                json[key] = Newtonsoft.Json.Linq.JToken.Parse(value);
            }

            File.WriteAllText(configFile, json.ToString());
            assets = copy;
        }

        Scene = MenuScene.Load(assets, PrefsFile);
    }

    protected void ToMainMenu(params (string key, string value)[] config)
    {
        Start(config);
        Run("wait 6.2", "press AcceptLegal", "press AnyButton");
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Scene.Run(command);
        }
    }

    /// <summary>
    /// What the console shows while the commands run; input lines answer prompts.
    /// </summary>
    protected string Output(string input, params string[] commands)
    {
        var output = new StringWriter();
        var (oldOut, oldIn) = (Console.Out, Console.In);
        Console.SetOut(output);
        Console.SetIn(new StringReader(input));
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetIn(oldIn);
        }

        return output.ToString();
    }

    protected static GameObject Find(string name) => Host.Find(name);

    /// <summary>
    /// A component of the named object of the scene, active or not.
    /// </summary>
    protected static T Get<T>(string name) => Host.Find(name, true).GetComponent<T>();

    /// <summary>
    /// The hints the button strip shows now.
    /// </summary>
    protected static string[] Hints()
    {
        var bar = Find("MouseBar") ?? Find("GamepadBar");
        return bar == null ? new string[0] : Enumerable.Range(0, bar.transform.childCount).Select(bar.transform.GetChild)
            .Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    protected static string Selected => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name;

    protected static string ImageShown => Find("MediaImage")?.GetComponent<UnityEngine.UI.Image>().sprite.name;

    protected static string Playing => Get<AudioSource>("Jukebox").clip?.name;

    public void Dispose()
    {
        Directory.Delete(TempFolder, true);
    }
}
