/*
 * Base class for the scene tests: the constructor clears PlayerPrefs and resets engine timing and
 * game statics, Load opens a scene and runs setup steps, and small helpers look up objects, text
 * and animators by name. Tests run one at a time because they share this static state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs a scene that example/ builds; the engine and the game keep static state, so it
/// is reset first.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test and counters
    /// or unlock flags cannot carry over between tests.
    /// </summary>
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Time.fixedDeltaTime = 0.02f;
        HealthScript.prisonerDeathCount = 0;
        LoadingTimer.iterator = 0;
        MilkManager.emptyCount = 0;
        LevelSelection.canCheckText = false;
        GSSAndroidInApp.AndroidInAppPurchases.answersPaid = false;
    }

    protected static void Load(string scene, params string[] steps)
    {
        Scenes.Load(scene);
        Do(steps);
        // A final "0" step runs after the setup steps and before any assertion.
        Do("0");
    }

    protected static void Do(params string[] steps)
    {
        foreach (string step in steps) Scenes.Do(step);
    }

    protected static GameObject Obj(string name) { return Scenes.Obj(name); }
    /// <summary>
    /// GameObject.Find returns only active objects, so a deactivated object counts as not shown.
    /// </summary>
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return Obj(name).GetComponent<Text>().text; }
    protected static Animator Anim(string name) { return Obj(name).GetComponent<Animator>(); }

    protected static string Output(Action action)
    {
        // The previous writer is restored in finally, so Console output goes back to it even if
        // the action throws.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
