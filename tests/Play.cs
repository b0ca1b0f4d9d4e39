using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts one of the example's scenes on a fresh stand-in engine and drives it frame by frame, as
/// the terminal loop does.
/// </summary>
static class Play
{
    public const float Step = 1 / 30f;
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "castle-platformer-tests", "prefs.txt");

    public static void Scene(int index, int seed = 1, bool keepPrefs = false, bool playing = true)
    {
        Engine.Reset();
        Application.isPlaying = playing;
        if (!keepPrefs && File.Exists(PrefsFile)) File.Delete(PrefsFile);
        PlayerPrefs.path = PrefsFile;
        UnityEngine.Random.InitState(seed);
        // The game keeps these in statics across scenes, as the engine would within one run
        RunningPoints.resetRunningPoints();
        RunningPoints.resetCurrentLevel();
        Scenes.Register();
        Engine.LoadScene(index);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(Step);
    }

    public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / Step)); }

    public static void Press(string button)
    {
        Input.SetButton(button, true);
        Frames(1);
        Input.SetButton(button, false);
        Frames(1);
    }

    public static void Key(string key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    public static void Walk(float direction, int frames)
    {
        Input.SetAxis("Horizontal", direction);
        Frames(frames);
        Input.SetAxis("Horizontal", 0);
    }

    /// <summary>Holds the player at x, by default high above the level, out of reach of tiles and pickups.</summary>
    public static void Hover(float x, int frames, float y = 25)
    {
        for (int i = 0; i < frames; i++)
        {
            Find("Player").transform.position = new Vector3(x, y, 0);
            Frames(1);
        }
    }

    /// <summary>Sets the player in the current door and waits out the fade, the new level and the fade back.</summary>
    public static void NextLevel()
    {
        Find("Player").transform.position = Position("Door");
        Seconds(10);
    }

    /// <summary>Takes the player to each world-building trigger in turn until the level's end is built.</summary>
    public static void BuildWholeLevel()
    {
        while (All<WorldBuildingTrigger>().Count > 0)
        {
            Hover(All<WorldBuildingTrigger>()[0].transform.position.x, 40);
        }
    }

    /// <summary>Every component of type T in the loaded scenes.</summary>
    public static List<T> All<T>()
    {
        List<T> found = new List<T>();
        foreach (GameObject go in Engine.Objects)
        {
            T component = go.GetComponent<T>();
            if (component != null) found.Add(component);
        }
        return found;
    }

    /// <summary>A copy of one of the example's prefabs, as a script would make it.</summary>
    public static GameObject Spawn(string prefab, float x, float y)
    {
        return UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/" + prefab), new Vector3(x, y, 0), Quaternion.identity);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static Player Player { get { return Find("Player").GetComponent<Player>(); } }
    public static Vector3 Position(string name) { return Find(name).transform.position; }
    public static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }
    public static string Image(string name) { return Find(name).GetComponent<UnityEngine.UI.Image>().sprite.name; }
    public static void MovePlayer(float x, float y) { Find("Player").transform.position = new Vector3(x, y, 0); }

    public static void NoErrors()
    {
        Assert.Empty(Engine.Errors);
    }
}
