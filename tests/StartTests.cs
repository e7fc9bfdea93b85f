/*
 * Two smoke tests check that the program starts. One runs the loaded scene in this process and
 * checks that the main controllers came up without any logged exception or error. The other starts
 * Host.dll as a child process for 60 frames and checks its exit code, its output and the database
 * file it creates.
 */
using System;
using System.Diagnostics;
using System.IO;
using CYTATOR.Syverio.Database;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : EngineScene
    {
        [Fact]
        public void SceneRunsSixtyFramesWithoutException()
        {
            LoadScene();
            Assert.Equal(59, EngineHost.Run(59));

            Assert.Equal(0, EngineHost.ExceptionCount);
            Assert.Equal(0, EngineHost.ErrorCount);
            Assert.True(ErgoController.Instantiated);
            Assert.True(TakeManager.Instantiated);
            Assert.True(DataService.Initialized);
            Assert.NotNull(GuiPanelsManager.GetPanel(GuiPanelType.Projects));
        }

        [Fact]
        public void HostStartsAndRunsTheGivenFrames()
        {
            // The command line passes the built Host.dll path in quotes, plus a frame count.
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" --frames 60")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
            };
            // HOME and XDG_DATA_HOME point at the test's user folder, so the child writes its
            // database where the last assertion looks for it.
            start.Environment["HOME"] = UserFolder;
            start.Environment["XDG_DATA_HOME"] = UserFolder;
            using var host = Process.Start(start);
            // Standard output is drained asynchronously while standard error is read. This stops
            // either pipe from filling and blocking the child.
            var output = host.StandardOutput.ReadToEndAsync();
            var errors = host.StandardError.ReadToEnd();
            // Waits up to 60 seconds. A hung host fails here rather than stalling the run.
            Assert.True(host.WaitForExit(60000));

            Assert.Equal(0, host.ExitCode);
            Assert.DoesNotContain("Exception", errors + output.Result);
            Assert.True(File.Exists(Path.Combine(UserFolder, "Ergonomics", "Database", DataService.DB_FULL_NAME)));
        }
    }
}
