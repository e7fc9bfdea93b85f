using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: sets the engine's paths, loads the scene and runs the player loop until the
    /// program quits, or for the frames given with --frames N.
    /// </summary>
    public static class Program
    {
        private const float FRAME_TIME = 1f / 60f;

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
            // Frames are paced to the frame time, so that game time follows real time.
            var clock = Stopwatch.StartNew();
            for (var frame = 0; frame != frames && EngineHost.Step(FRAME_TIME); frame++)
            {
                var ahead = (frame + 1) * FRAME_TIME - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            return 0;
        }
    }
}
