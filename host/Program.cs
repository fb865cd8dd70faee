// Console start of the game: loads the first scene, then reads commands, one a line, typed or piped in.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        GameHost.Setup();
        EngineHost.LoadFirstScene();
        EngineHost.Step();
        Console.WriteLine(GameHost.Commands);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string reply = GameHost.Execute(line);
            if (reply != "") Console.WriteLine(reply);
        }
    }
}
