using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static singletons, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new stand-in scene, empty preferences and no game singletons.
/// </summary>
public abstract class GameTest
{
    static readonly Type[] Singletons = {
        typeof(Singleton_Normal<AudioController>), typeof(Singleton_Normal<GameServerManager>),
        typeof(Singleton_Normal<ExitController>), typeof(BaseController<SOLDANO.Native.NativeController>)
    };

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json"));
        Host.Reset();
        PlayerPrefs.DeleteAll();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).Concat(Singletons))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsInitOnly && !field.IsLiteral && field.FieldType != typeof(string))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }
    }

    /// <summary>
    /// Lays out the example's scene and runs frames until the cover panel has been pushed.
    /// </summary>
    protected GameManager Launch(GameManager.VersionType version = GameManager.VersionType.Google, SystemLanguage language = SystemLanguage.English)
    {
        GameManager game = Scene.Layout(version, language);
        Play("wait 8");
        return game;
    }

    /// <summary>
    /// Runs the example's commands, as a player types them.
    /// </summary>
    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// What the game and the stand-ins print while the commands run.
    /// </summary>
    protected static string Printed(params string[] commands)
    {
        TextWriter old = Console.Out;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        try
        {
            Play(commands);
        }
        finally
        {
            Console.SetOut(old);
        }
        return text.ToString();
    }

    protected static T Find<T>(string path) where T : Component
    {
        return Program.Find(path).GetComponents<T>().First();
    }

    protected static GameDataManager._gameData Data
    {
        get { return GameDataManager.gameParam; }
    }
}
