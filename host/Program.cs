using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: sets the engine's paths, loads the scene and runs the player loop until the
    /// program quits, or for the frames given with --frames N.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var frames = -1;
            var index = Array.IndexOf(args, "--frames");
            if (index >= 0 && (index + 1 >= args.Length || !int.TryParse(args[index + 1], out frames)))
            {
                Console.Error.WriteLine("usage: Host [--frames N]");
                return 2;
            }

            EngineHost.SetPaths(AppContext.BaseDirectory,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ergonomics"));
            Scene.Load();
            EngineHost.Run(frames);
            return 0;
        }
    }
}
