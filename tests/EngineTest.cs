using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine stand-in is static state: each test starts from a reset engine with the example's
/// scenes registered, the repo root as working folder and the console captured.
/// </summary>
public abstract class EngineTest : IDisposable
{
    public const float FrameLength = 1f / 60;
    static readonly TextWriter Standard = Console.Out;
    public static readonly string Root = FindRoot();
    protected readonly StringWriter Log = new StringWriter();

    protected EngineTest()
    {
        Boot();
        Console.SetOut(Log);
        Directory.SetCurrentDirectory(Root);
    }

    public void Dispose()
    {
        Console.SetOut(Standard);
    }

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    protected static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>Loads a scene as the example does at start: it is built at the end of one frame.</summary>
    protected static void Start(int index)
    {
        SceneManager.LoadScene(index);
        Engine.Frame(FrameLength);
    }

    protected static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameLength); i > 0; i--) Engine.Frame(FrameLength);
    }

    protected static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame(FrameLength);
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        Engine.Frame(FrameLength);
    }

    /// <summary>The named object, active or not.</summary>
    protected static GameObject Named(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.name == name);
    }

    protected static T Named<T>(string name)
    {
        return Named(name).GetComponent<T>();
    }

    /// <summary>From the intro to the main menu, through Skip.</summary>
    protected static void BootToMenu()
    {
        Start(0);
        Wait(0.1f);
        Click("Skip");
        Wait(0.2f);
    }

    /// <summary>Into the runner through the main menu's Start.</summary>
    protected static void BootToLevel()
    {
        BootToMenu();
        Click("ButtonStart");
        Wait(0.1f);
    }

    protected static GameObject MakeInactive(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }
}
