/*
 * End-to-end start-up tests that run SOLNEVEX.exe under mono and count its top-level X windows by
 * title with xwininfo, so they need an X display. They check the delay before the main window
 * appears and that a second copy only brings up an Error window. They also check that a mismatched
 * library stops start-up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class StartTests : TestBase
    {
        /// <summary>Names of the top-level X windows on the test display.</summary>
        private static string windowNames()
        {
            ProcessStartInfo info = new ProcessStartInfo("xwininfo", "-root -children") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        private static int windowCount(string name)
        {
            // Splitting on the quoted title counts exact matches: two "SOLNEVEX" entries give
            // three parts, so the result is 2.
            string[] parts = windowNames().Split(new string[] { "\"" + name + "\"" }, StringSplitOptions.None);
            return parts.Length - 1;
        }

        /// <summary>Waits until one more window of that name is shown than there was before.</summary>
        private static bool waitForWindow(string name, int before)
        {
            // Polls every 200 ms for up to 60 seconds; false means the count never rose above
            // before.
            for (DateTime end = DateTime.Now.AddSeconds(60); DateTime.Now < end; Thread.Sleep(200))
            {
                if (windowCount(name) > before) return true;
            }
            return false;
        }

        private static Process start(string folder)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "SOLNEVEX.exe") { UseShellExecute = false, WorkingDirectory = folder };
            // MONO_IOMAP=all makes Mono resolve file paths without regard to case, and a fresh
            // XDG_CONFIG_HOME gives each run its own config folder.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Support.NewFolder();
            return Process.Start(info);
        }

        [Fact]
        public void ProgramShowsMainWindowAfterSplashAndRefusesSecondCopy()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The counts are taken first so that windows already on the display are not counted.
            int mains = windowCount("SOLNEVEX"), errors = windowCount("Error");
            Stopwatch watch = Stopwatch.StartNew();
            Process first = start(bin), second = null;
            try
            {
                Assert.True(waitForWindow("SOLNEVEX", mains));
                // The main window must not appear sooner than three seconds after launch.
                Assert.True(watch.ElapsedMilliseconds >= 3000);

                second = start(bin);
                Assert.True(waitForWindow("Error", errors));
                // The second copy is expected to add an Error window but no main window.
                Assert.Equal(mains + 1, windowCount("SOLNEVEX"));
            }
            finally
            {
                first.Kill();
                second?.Kill();
            }
        }

        [Fact]
        public void VersionMismatchStopsStart()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string copy = Support.NewFolder();
            foreach (string file in Directory.GetFiles(bin))
            {
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            }
            // Overwriting plk_j1.dll with another assembly from the build is expected to stop
            // start-up with an Error window and no main window.
            File.Copy(Path.Combine(bin, "DragDropController.dll"), Path.Combine(copy, "plk_j1.dll"), true);
            int mains = windowCount("SOLNEVEX"), errors = windowCount("Error");
            Process process = start(copy);
            try
            {
                Assert.True(waitForWindow("Error", errors));
                Assert.Equal(mains, windowCount("SOLNEVEX"));
            }
            finally
            {
                process.Kill();
            }
        }
    }
}
