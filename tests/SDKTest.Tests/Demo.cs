using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

// Keys go to the focused window, so only one demo runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SDKTest.Tests
{
    /// <summary>
    /// The built demo, started as its users start it, against the camera stand-in with the given
    /// CYVELIN_SIM_DEVICES, in a working folder of its own, and in the given locale where one is
    /// named. Its standard output is collected line by line; keys and clicks go to its OpenCV
    /// windows through xdotool.
    /// </summary>
    public sealed class Demo : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        readonly Process process;
        readonly List<string> lines = new List<string>();
        int read;
        bool ended;

        public string WorkDir { get; } = Directory.CreateTempSubdirectory("sdktest-").FullName;

        public Demo(string devices, string? locale = null)
        {
            string demoDir = typeof(Demo).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(a => a.Key == "DemoDir").Value!;
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = WorkDir, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(demoDir, "SDKTest.dll"));
            start.Environment["CYVELIN_SIM_DEVICES"] = devices;
            if (locale != null) start.Environment["LC_ALL"] = locale;
            process = new Process { StartInfo = start };
            process.OutputDataReceived += (_, e) =>
            {
                lock (lines)
                {
                    if (e.Data == null) ended = true; else lines.Add(e.Data);
                    Monitor.PulseAll(lines);
                }
            };
            process.Start();
            process.BeginOutputReadLine();
        }

        public List<string> Output
        {
            get { lock (lines) return lines.ToList(); }
        }

        /// <summary>
        /// Waits for the next line, after those already taken, that starts with the prefix, and
        /// returns it; fails when none comes in time.
        /// </summary>
        public string Next(string prefix)
        {
            DateTime end = DateTime.Now + Timeout;
            lock (lines)
            {
                while (true)
                {
                    for (; read < lines.Count; read++)
                        if (lines[read].StartsWith(prefix))
                            return lines[read++];
                    TimeSpan left = end - DateTime.Now;
                    if (ended || left <= TimeSpan.Zero)
                        Assert.Fail($"no line starting with \"{prefix}\"; output:\n{string.Join("\n", lines)}");
                    Monitor.Wait(lines, left);
                }
            }
        }

        /// <summary>
        /// Waits for the shown window with this exact name and returns its X id. The search is
        /// repeated, since xdotool fails when a window it is reading closes meanwhile.
        /// </summary>
        public string Window(string name)
        {
            DateTime end = DateTime.Now + Timeout;
            while (true)
            {
                string found = Xdotool(false, "search", "--onlyvisible", "--name", $"^{name}$");
                if (found != "") return found.Split('\n')[0];
                Assert.True(DateTime.Now < end, $"no window {name}");
                Thread.Sleep(100);
            }
        }

        public void Key(string window, string key) => Xdotool(true, "windowfocus", "--sync", Window(window), "key", key);

        /// <summary>Raises the window, since windows open on top of each other, and clicks in it.</summary>
        public void Click(string window, int x, int y)
        {
            string id = Window(window);
            Xdotool(true, "windowraise", id, "mousemove", "--window", id, x.ToString(), y.ToString(), "click", "1");
        }

        public int WaitForExit()
        {
            Assert.True(process.WaitForExit(Timeout), "the demo did not end");
            process.WaitForExit();
            return process.ExitCode;
        }

        static string Xdotool(bool mustSucceed, params string[] args)
        {
            var start = new ProcessStartInfo("xdotool") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string arg in args) start.ArgumentList.Add(arg);
            using var xdotool = Process.Start(start)!;
            bool done = xdotool.WaitForExit(Timeout);
            if (!done) xdotool.Kill();
            Assert.True(!mustSucceed || (done && xdotool.ExitCode == 0),
                $"xdotool {string.Join(" ", args)} failed: {(done ? xdotool.StandardError.ReadToEnd() : "no answer")}");
            return done ? xdotool.StandardOutput.ReadToEnd().Trim() : "";
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill(true);
            process.WaitForExit();
            process.Dispose();
            Directory.Delete(WorkDir, true);
        }
    }
}
