using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh stand-in engine: no objects, time at 0, empty PlayerPrefs and a new
/// temporary persistentDataPath, with the game's scenes registered as the start registers them.
/// The test plays the host: it gives input and delivers contacts as the engine's physics would.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Reset();
        Scenes.Register();
    }

    protected static GameManager StartGame(int vehicle = 1)
    {
        PlayerPrefs.SetInt("Vehicle", vehicle);
        Host.LoadScene("GameColor3");
        Host.Frame();
        return GameManager.instance;
    }

    /// <summary>A scene of the test's own, loaded and run for its first frame.</summary>
    protected static void Scene(System.Action build)
    {
        Host.AddScene("Test", build);
        Host.LoadScene("Test");
        Host.Frame();
    }

    protected static T Add<T>(string name = "Test", string tag = "Untagged") where T : Component, new() => Scenes.Make(name, tag: tag).AddComponent<T>();

    /// <summary>A collider of another object, for the contacts that the engine's physics would report.</summary>
    protected static Collider Other(string tag, string name = "Other") => Add<BoxCollider>(name, tag);

    protected static void Press(KeyCode key)
    {
        Input.down.Add(key);
        Host.Frame();
    }

    protected static void Touch(float x, float y, TouchPhase phase)
    {
        Input.touchList.Add(new UnityEngine.Touch { position = new Vector2(x, y), phase = phase });
        Host.Frame();
    }
}
