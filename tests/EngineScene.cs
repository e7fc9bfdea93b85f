using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The engine's state is global: each test starts from a clean engine with its own user data
    /// folder, and loads the host's scene when it needs it.
    /// </summary>
    public abstract class EngineScene : IDisposable
    {
        protected readonly string UserFolder = Path.Combine(Path.GetTempPath(), "ergonomics-tests", Guid.NewGuid().ToString("N"));

        protected EngineScene()
        {
            EngineHost.Reset();
            EngineHost.SetPaths(AppContext.BaseDirectory, UserFolder);
        }

        /// <summary>
        /// Loads the host's scene and runs its first frame.
        /// </summary>
        protected static void LoadScene()
        {
            Host.Scene.Load();
            EngineHost.Step();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            try
            {
                Directory.Delete(UserFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
