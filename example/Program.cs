// The host's start: `dotnet run --project example [SAVE_FOLDER]` starts the game (menu first) with
// its saves in SAVE_FOLDER (./save by default), then plays the commands of standard input, one a
// line, until `quit`, the end of the input, or the game quits.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Start(args.Length > 0 ? args[0] : "./save");
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase)) break;
                Host.Execute(line);
            }
            return 0;
        }
    }
}
