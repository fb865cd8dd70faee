// The start: registers the scenes (in build order) and the prefabs, sets up the layers, and runs the
// commands a player types. It does the Unity host's part and no more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class GameHost
{
    public const string Commands = "commands: screen | click PATH | type PATH TEXT | key NAME [NAME...] | mouse X Y | down | up | wait SECONDS | quit";

    public static void Setup()
    {
        EngineHost.RegisterScene("MainMenu", GameScenes.MainMenu);
        EngineHost.RegisterScene(Scenes.SelectLevel, GameScenes.SelectLevel);
        EngineHost.RegisterScene(Scenes.SkillsStore, GameScenes.SkillsStore);
        EngineHost.RegisterScene(Scenes.DesertScene, GameScenes.Level);
        EngineHost.RegisterScene(Scenes.ForestScene, GameScenes.Level);
        EngineHost.RegisterScene(Scenes.IcelandScene, GameScenes.Level);
        GamePrefabs.Register();
        // The game's layer setup: the gunner's shots pass him by, the enemies' shots pass them by.
        Physics2D.IgnoreLayerCollision(Build.GunnerShots, Build.Gunner);
        Physics2D.IgnoreLayerCollision(Build.EnemyShots, Build.Enemies);
    }

    /// <summary>Runs one command; every command but screen and wait is followed by one frame.</summary>
    public static string Execute(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string error = null;
        try
        {
            switch (w[0])
            {
                case "screen": return string.Join(Environment.NewLine, Screen());
                case "wait": EngineHost.Run(Number(w[1])); return "";
                case "click": error = EngineHost.Click(w[1]); break;
                case "type": error = EngineHost.TypeInto(w[1], string.Join(" ", w.Skip(2))); break;
                case "key": EngineHost.PressKeys(w.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true))); break;
                case "mouse": EngineHost.MoveMouse(Number(w[1]), Number(w[2])); break;
                case "down": EngineHost.PressMouse(); break;
                case "up": EngineHost.ReleaseMouse(); break;
                default: return "unknown command " + w[0] + "; " + Commands;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            return "bad command: " + line + "; " + Commands;
        }
        if (error != null) return error;
        // A scene that was loaded shows after its first frame, once its Start messages have run.
        if (EngineHost.Step()) EngineHost.Step();
        return "";
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>What the engine shows, then the gunner, robots and snipers at their screen positions.</summary>
    public static List<string> Screen()
    {
        List<string> lines = EngineHost.Describe();
        Camera camera = Camera.main;
        if (camera == null) return lines;
        Player p = Player.Instance;
        if (p != null)
            lines.Add("gunner at " + At(camera, p.transform) + " health " + p.health + " armor " + p.armor);
        foreach (GameObject g in EngineHost.Live().Where(g => g.activeInHierarchy))
        {
            Robot robot = g.GetComponent<Robot>();
            RobotSniper sniper = g.GetComponent<RobotSniper>();
            if (robot != null) lines.Add("robot " + g.name + " at " + At(camera, g.transform) + " hp " + robot.hp);
            if (sniper != null) lines.Add("sniper at " + At(camera, g.transform) + " hp " + sniper.hp);
        }
        return lines;
    }

    static string At(Camera camera, Transform t)
    {
        Vector3 s = camera.WorldToScreenPoint(t.position);
        return "(" + Math.Round(s.x) + ", " + Math.Round(s.y) + ")";
    }
}
