using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, as the host does, with no saved progress and nothing paid.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        UM_InAppPurchaseManager.ClearPaidForTest();
        GameHost.Setup();
        EngineHost.LoadFirstScene();
    }

    public void Dispose()
    {
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Runs the commands as a player types them and fails on a refused one.</summary>
    protected void Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            string reply = GameHost.Execute(c);
            Assert.True(reply == "", c + ": " + reply);
        }
    }

    /// <summary>What the game printed while the commands ran.</summary>
    protected string Output(params string[] commands)
    {
        var writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    protected static List<string> Screen { get { return GameHost.Screen(); } }

    protected static bool Shows(string prefix) { return Screen.Any(l => l.StartsWith(prefix)); }

    /// <summary>Runs frames until the condition holds or the time is up; returns the condition.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / EngineHost.FrameTime && !condition(); i++) EngineHost.Step();
        return condition();
    }

    protected static T[] All<T>() where T : Component
    {
        return EngineHost.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    protected static Vector3 ScreenPoint(Component c) { return Camera.main.WorldToScreenPoint(c.transform.position); }

    protected void Aim(Component target)
    {
        Vector3 p = ScreenPoint(target);
        Do("mouse " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected void Login(string name = "bob")
    {
        Do("click CreateProfile", "type LoginInput " + name, "key Return", "click Ok");
    }

    protected void StartLevel(string region, int level)
    {
        Login();
        Do("click Play", "click " + region + "/" + level);
    }

    /// <summary>Holds the button, keeping the pointer on the target, until done or time runs out.</summary>
    protected bool ShootAt(Func<Component> target, Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / EngineHost.FrameTime && !done(); i++)
        {
            Component t = target();
            if (t != null) Aim(t); else Do("wait 0.02");
            if (!Input.GetMouseButton(0)) Do("down");
        }
        Do("up");
        return done();
    }

    protected static bool Ended { get { return GameUI.instance.endWindow.panel.activeInHierarchy; } }

    /// <summary>Shoots the first enemy alive, then the next, until the level ends.</summary>
    protected bool Fight(float seconds)
    {
        return ShootAt(() => All<AlienBase>().FirstOrDefault(a => a is Robot r ? r.hp > 0 : ((RobotSniper)a).hp > 0), () => Ended, seconds);
    }
}
