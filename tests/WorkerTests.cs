/*
 * Runs the worker against a temporary project folder with no zenon Runtime running, where values
 * arrive only through a UI-thread timer reading Values.txt, so the tests must pump messages while
 * they wait.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExternalWorker.Tests
{
    public class WorkerTests
    {
        [Fact]
        public void MainAppEndsWithoutZenonRuntime()
        {
            Assert.Empty(Process.GetProcessesByName("ZenRt32"));
            Stopwatch watch = Stopwatch.StartNew();
            // If this timer fires, ExitThread ends Run at about 20 s and the elapsed check fails,
            // so a pass means MainApp ended first.
            using (System.Windows.Forms.Timer limit = new System.Windows.Forms.Timer { Interval = 20000 })
            {
                limit.Tick += (sender, e) => Application.ExitThread();
                limit.Start();
                Application.Run(new MainApp());
            }
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void ListedVariableChangesAreLoggedAndLogStartsAgain()
        {
            string project = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string text = Path.Combine(project, "FILES", "zenon", "custom", "text");
            string values = Path.Combine(project, "Values.txt");
            string log = Path.Combine(text, "Variables.txt");
            Directory.CreateDirectory(text);
            // Only Level and Temperature are listed, so Pressure must never reach the log.
            File.WriteAllLines(Path.Combine(text, "VariablesToAdd.txt"), new[] { "Level", "Temperature" });
            File.WriteAllLines(values, new[] { "Level=5", "Pressure=1.2", "Temperature=20" });
            Directory.SetCurrentDirectory(project);
            int listeners = Trace.Listeners.Count;

            _ = zenonAccess.Instance;
            PumpUntil(() => File.Exists(log) && File.ReadAllText(log).Contains(" - Level = 5") && File.ReadAllText(log).Contains(" - Temperature = 20"));
            Assert.DoesNotContain("Pressure", File.ReadAllText(log));

            // Appending 10001 characters and then changing only Level expects a restarted log
            // holding one line, because Temperature stays 20 and raises no new change.
            File.AppendAllText(log, new string('x', 10001));
            File.WriteAllLines(values, new[] { "Level=6", "Pressure=1.2", "Temperature=20" });
            PumpUntil(() => File.ReadAllText(log).Contains("Level = 6"));
            string[] lines = File.ReadAllLines(log);
            Assert.Single(lines);
            Assert.EndsWith(" - Level = 6", lines[0]);
            // Restarting the log must leave the Trace listener count as it was before Instance was
            // first read.
            Assert.Equal(listeners, Trace.Listeners.Count);
        }

        static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                // DoEvents lets the Windows Forms timer that polls Values.txt tick on this thread.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(done());
        }
    }
}
