using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Points the game at the server, composes the scene, and runs the player's
/// commands from a script or standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: host URL [SCRIPT]   (URL: the game's API, e.g. http://127.0.0.1:5000/api/v1/)");
            return 1;
        }
        cfgConnection.Connection = args[0];
        EngineLoop.Paced = true;
        Scene.Compose();
        EngineLoop.RunUntilIdle();

        TextReader input = args.Length > 1 ? File.OpenText(args[1]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Commands.Run(line);
        }
        return 0;
    }
}
