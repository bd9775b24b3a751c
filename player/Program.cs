// The start: sets Application.dataPath, loads the boot scene from the scene table and runs frames
// until Application.Quit() or the frame limit, printing the log and each scene it loads.
//   dotnet run --project player -- [--data DIR] [--frames N]
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        int frames = 3000;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--frames") frames = int.Parse(args[++i]);
        }
        Debug.output = Console.WriteLine;
        Scenes.Boot(data);
        for (int i = 0; i < frames && !Application.quitRequested; i++) EngineHost.RunFrame();
        Console.WriteLine("Stopped after " + EngineHost.frameCount + " frames in scene " + EngineHost.loadedScenes[EngineHost.loadedScenes.Count - 1]);
        return 0;
    }
}
