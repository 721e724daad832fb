namespace WindowsZoneLite
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using ManagedWinapi.Windows;
    using Xunit;

    /// <summary>
    /// The test's X display: the built program started under mono as its user starts it, other
    /// windows as platforms, and xdotool for the keyboard and mouse.
    /// </summary>
    sealed class Desktop : IDisposable
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly Rectangle Screen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
        public Process Program;
        StringBuilder output = new StringBuilder();
        List<Process> xlogos = new List<Process>();
        public List<SystemWindow> Platforms = new List<SystemWindow>();

        /// <summary>
        /// Opens a movable xlogo window at each place.
        /// </summary>
        public Desktop(params Rectangle[] places)
        {
            foreach (Rectangle place in places)
            {
                Open(place, "");
            }
        }

        /// <summary>
        /// Opens an xlogo window that cannot be moved (override-redirect).
        /// </summary>
        public Desktop Wall(Rectangle place)
        {
            Open(place, "-xrm \"xlogo.overrideRedirect: true\" ");
            return this;
        }

        void Open(Rectangle place, string options)
        {
            xlogos.Add(Process.Start("xlogo", string.Format("{0}-bw 0 -geometry {1}x{2}+{3}+{4}", options, place.Width, place.Height, place.X, place.Y)));
            Platforms.Add(Shown(w => w.Rectangle.ToRectangle() == place, "the platform is shown"));
        }

        /// <summary>
        /// Starts the program from folder, the test's own output folder unless named.
        /// </summary>
        public void Run(string folder = null)
        {
            Program = new Process();
            Program.StartInfo = new ProcessStartInfo("mono", "WindowsZoneLite.exe") { WorkingDirectory = folder ?? Folder, UseShellExecute = false, RedirectStandardOutput = true };
            Program.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            Program.Start();
            Program.BeginOutputReadLine();
            Shown(w => w.Title == "WindowsZoneLite", "the character is shown");
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public void Printed(string line)
        {
            WaitFor(() => Output.Contains(line + Environment.NewLine), "the program prints " + line);
        }

        /// <summary>
        /// Waits until the character has not moved for a fifth of a second.
        /// </summary>
        public void WaitStill()
        {
            Rectangle last = Rectangle.Empty;
            int still = 0;
            WaitFor(() =>
            {
                Rectangle now = Character;
                still = now == last ? still + 1 : 0;
                last = now;
                return still == 10;
            }, "the character stands still");
        }

        /// <summary>
        /// Where the character's window is on the screen.
        /// </summary>
        public Rectangle Character
        {
            get
            {
                SystemWindow window = Find(w => w.Title == "WindowsZoneLite");
                return window == null ? Rectangle.Empty : window.Rectangle.ToRectangle();
            }
        }

        /// <summary>
        /// The first visible top-level window that matches, or null.
        /// </summary>
        public static SystemWindow Find(Func<SystemWindow, bool> match)
        {
            return SystemWindow.AllToplevelWindows.FirstOrDefault(w => { try { return w.Visible && match(w); } catch (System.ComponentModel.Win32Exception) { return false; } });
        }

        public static SystemWindow Shown(Func<SystemWindow, bool> match, string what)
        {
            SystemWindow window = null;
            WaitFor(() => (window = Find(match)) != null, what);
            return window;
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < 30, "timed out waiting until " + what);
                Thread.Sleep(20);
            }
        }

        public static void Xdotool(string arguments)
        {
            Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit();
        }

        public void Dispose()
        {
            Xdotool("keyup Left Right Up Down space mouseup 1");
            foreach (Process process in xlogos.Concat(new[] { Program }).Where(p => p != null && !p.HasExited))
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
