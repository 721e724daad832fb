/*
 * Runs the game as a borderless form that shows only the player's sprite and follows it across the
 * desktop. Loading sets the working folder, prepares sound, loads the player from sonic.ini,
 * measures all monitors and records the top-level windows that act as platforms. Each timer tick
 * refreshes that window list, then moves the player and fits this form to the player's current
 * image.
 */
namespace WindowsZoneLite
{
    using System;
    using System.Windows.Forms;
    using Microsoft.DirectX.DirectSound;
    using System.IO;
    using System.Drawing;
    using ManagedWinapi.Windows;

    public partial class Form1 : Form
    {
        /// <summary>
        /// PlaySound only works after Form1_Load has set this device's cooperative level on this
        /// form's handle.
        /// </summary>
        Device snddev = new Device();

        public Form1()
        {
            InitializeComponent();
            // GameData.PlaySound reaches the sound device through this reference.
            GameData.MainForm = this;
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Relative paths such as sonic.ini resolve against the executable's folder.
            System.Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            snddev.SetCooperativeLevel(this.Handle, CooperativeLevel.Priority);
            GameData.p1 = Player.FromINI("sonic.ini");
            foreach (Screen screen in Screen.AllScreens)
            {
                // The union spans the whole desktop: a 1920x1080 screen at (0,0) plus a 1280-wide
                // one at (-1280,0) gives X=-1280, Width=3200.
                GameData.screenbounds = Rectangle.Union(GameData.screenbounds, screen.Bounds);
            }
            foreach (SystemWindow window in SystemWindow.AllToplevelWindows)
            {
                // Leaves out this form and any Button-class window titled Start.
                if (!(window.ClassName == "Button" & window.Title == "Start") & window.HWnd != this.Handle)
                {
                    GameData.hwnds.Add(new Window (window));
                }
            }
            // Places the player centred horizontally and 10 pixels above the desktop top; with the
            // bounds above, X = 3200/2 - 1280 = 320.
            GameData.p1.X = (decimal)(GameData.screenbounds.Width) / 2 + GameData.screenbounds.Left;
            GameData.p1.Y = GameData.screenbounds.Y - 10;
            GameData.playerrestart = Point.Round(GameData.p1.Position);
            timer1.Start();
        }

        internal void PlaySound(string name)
        {
            // Each call loads the named file into a new buffer; GlobalFocus lets the sound play
            // while another window has focus.
            SecondaryBuffer snd = new SecondaryBuffer(name, new BufferDescription() { GlobalFocus = true }, snddev);
            snd.Play(0, BufferPlayFlags.Default);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            bool addwindow;
            int index = 0;
            SystemWindow[] windows = SystemWindow.AllToplevelWindows;
            // Marks each tracked window for removal unless it is still listed. The index advances
            // only when nothing was removed, because RemoveAt shifts the next window into the same
            // slot.
            while (index < GameData.hwnds.Count)
            {
                GameData.hwnds[index].delete = true;
                foreach (SystemWindow window in windows)
                {
                    if (GameData.hwnds[index].WindowObj.HWnd == window.HWnd)
                    {
                        GameData.hwnds[index].delete = false;
                        // The old bounds are saved before the new rectangle is stored, so the
                        // window's movement this tick can be passed on to a player standing on it.
                        GameData.hwnds[index].lastpos = GameData.hwnds[index].Bounds;
                        GameData.hwnds[index].curbnds = window.Rectangle.ToRectangle();
                        GameData.hwnds[index].MoveObjectsStandingOn();
                    }
                }
                if (GameData.hwnds[index].delete)
                {
                    GameData.hwnds.RemoveAt(index);
                }
                else
                {
                    index ++;
                }
            }
            foreach (SystemWindow window in windows)
            {
                // A Win32Exception while reading a window's details skips that window for this
                // tick.
                try
                {
                    addwindow = true;
                    index = 0;
                    while (index < GameData.hwnds.Count)
                    {
                        if (GameData.hwnds[index].WindowObj.HWnd == window.HWnd)
                        {
                            addwindow = false;
                        }
                        index++;
                    }
                    if (addwindow & !(window.ClassName == "Button" & window.Title == "Start") & window.HWnd != this.Handle)
                    {
                        GameData.hwnds.Add(new Window(window));
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            }
            // Saved before Act so that collision checks compare this tick's position with the
            // previous one.
            GameData.p1.lastpos = GameData.p1.Bounds;
            GameData.p1.Act();
            this.Bounds = GameData.p1.ImageBounds;
            pictureBox1.Image = GameData.p1.CurrentImage;
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Converted to screen coordinates because dragging compares it with
                // Cursor.Position.
                GameData.p1.Click(pictureBox1.PointToScreen(e.Location));
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            GameData.p1.Unclick();
        }
    }
}
