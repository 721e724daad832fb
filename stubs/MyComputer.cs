// Stand-in for the Rat234 library's keyboard query, which no package registry serves. On this
// machine it asks the X server through libX11 whether a key is down, whichever window has focus.
namespace Rat234
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public static class MyComputer
    {
        [DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")]
        static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport("libX11.so.6")]
        static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

        static IntPtr display = XOpenDisplay(null);

        /// <summary>
        /// The arrow keys map to the keysyms 0xff51 to 0xff54; Space, letters and digits to their
        /// ASCII keysyms.
        /// </summary>
        public static bool get_isKeyPressed(Keys key)
        {
            int keysym = (key >= Keys.Left && key <= Keys.Down) ? 0xff51 + (key - Keys.Left) : (int)key;
            byte code = XKeysymToKeycode(display, (IntPtr)keysym);
            byte[] keys = new byte[32];
            XQueryKeymap(display, keys);
            return code != 0 && (keys[code / 8] & (1 << (code % 8))) != 0;
        }
    }
}
