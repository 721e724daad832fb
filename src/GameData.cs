/*
 * Static state shared by the form and the game objects, including the tracked windows, the player,
 * the desktop bounds and the key bindings, plus helpers. The Adjust methods turn screen
 * coordinates into coordinates relative to the top-left of screenbounds. The UnAdjust methods add
 * that corner back, so each undoes the other.
 */
namespace WindowsZoneLite
{
    using System;
    using System.Drawing;
    using System.Collections.ObjectModel;
    using System.Windows.Forms;

    static class GameData
    {
        public static Form1 MainForm;
        public static bool playsounds = true;
        public static Collection<Window> hwnds = new Collection<Window>();
        public static Player p1;
        public static Rectangle screenbounds = new Rectangle();
        public static Point playerrestart;
        public static Random randomgen = new Random();
        public static Keys upkey = Keys.Up;
        public static Keys leftkey = Keys.Left;
        public static Keys rightkey = Keys.Right;
        public static Keys downkey = Keys.Down;
        public static Keys jumpkey = Keys.Space;

        public static void PlaySound(string name)
        {
            // Does nothing when sounds are off; otherwise MainForm must already be set, which
            // Form1's constructor does.
            if (playsounds)
                MainForm.PlaySound(name);
        }

        public static bool isSet(uint value, uint flags)
        {
            // True only when every bit of flags is set in value: value 6 with flags 2 gives true,
            // with flags 3 false, and flags 0 always gives true.
            return (value & flags) == flags;
        }

        public static Point Center(this Rectangle a)
        {
            // Integer division truncates: Left 10 with Width 5 gives X 12.
            return new Point(a.Left + a.Width / 2, a.Top + a.Height / 2);
        }

        /// <summary>
        /// With screenbounds.X at -1280, AdjustH(-1280) is 0 and UnAdjustH(0) is -1280.
        /// </summary>
        public static int AdjustH(int X)
        {
            return X - screenbounds.X;
        }
        public static int AdjustV(int Y)
        {
            return Y - screenbounds.Y;
        }

        public static Point AdjustPoint(Point Point)
        {
            return new Point(AdjustH(Point.X), AdjustV (Point.Y));
        }

        public static Rectangle AdjustRect(Rectangle rect)
        {
            return new Rectangle(AdjustH(rect.X), AdjustV (rect.Y), rect.Width, rect.Height);
        }
        public static int UnAdjustH(int X)
        {
            return X + screenbounds.X;
        }
        public static int UnAdjustV(int Y)
        {
            return Y + screenbounds.Y;
        }

        public static Point UnAdjustPoint(Point Point)
        {
            return new Point(UnAdjustH(Point.X), UnAdjustV(Point.Y));
        }

        public static Rectangle UnAdjustRect(Rectangle rect)
        {
            return new Rectangle(UnAdjustH(rect.X), UnAdjustV(rect.Y), rect.Width, rect.Height);
        }

        public static Rectangle CurrentScreenBounds(Point point)
        {
            // Screen.FromPoint returns the nearest screen when the point lies on none.
            return Screen.FromPoint(point).Bounds;
        }
    }
}
