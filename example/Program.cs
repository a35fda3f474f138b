// The start: plays Unity's part for the game (see Host), reading commands from standard input.
// Options: --data FOLDER (where the store and the preferences save; ./data by default), --reset (Main's Reset switch).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        bool reset = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else if (args[i] == "--reset")
                reset = true;
        }
        Host.Start(data, reset);
        Console.WriteLine("scene: " + Application.loadedLevelName);
        Console.WriteLine(Host.Help);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            Host.Run(line, Console.Out);
        return 0;
    }
}
