namespace WindowsZoneLite
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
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
        Process[] xlogos;
        public SystemWindow[] Platforms;

        /// <summary>
        /// Opens an xlogo window at each place, then starts the program from folder.
        /// </summary>
        public Desktop(string folder, params Rectangle[] places)
        {
            xlogos = places.Select(p => Process.Start("xlogo", string.Format("-bw 0 -geometry {0}x{1}+{2}+{3}", p.Width, p.Height, p.X, p.Y))).ToArray();
            Platforms = places.Select(p => Shown(w => w.Title == "xlogo" && w.Rectangle.ToRectangle() == p, "the platform is shown")).ToArray();
            Program = new Process();
            Program.StartInfo = new ProcessStartInfo("mono", "WindowsZoneLite.exe") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true };
            Program.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            Program.Start();
            Program.BeginOutputReadLine();
            Shown(w => w.Title == "WindowsZoneLite", "the character is shown");
        }

        public Desktop(params Rectangle[] places) : this(Folder, places)
        {
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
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
            foreach (Process process in xlogos.Concat(new[] { Program }).Where(p => !p.HasExited))
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
