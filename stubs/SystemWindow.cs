// Stand-in for the ManagedWinapi library's window access, which no package registry serves. It
// holds only what Form1 and Window call, and works on this machine's X display through libX11.
namespace ManagedWinapi.Windows
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Imitates ManagedWinapi's SystemWindow on an X display. The type opens one libX11 display
    /// connection when it loads and installs an error handler that does nothing. Each property then
    /// makes one or two requests about the window id. Rectangle, Visible and Movable read a window
    /// that is gone as empty, hidden or not movable, while Title and ClassName throw Win32Exception
    /// first. Child lists and strings that Xlib allocates are copied into managed memory and then
    /// released with XFree.
    /// </summary>
    public struct RECT
    {
        public int Left, Top, Right, Bottom;

        public Rectangle ToRectangle()
        {
            return Rectangle.FromLTRB(Left, Top, Right, Bottom);
        }
    }

    public class SystemWindow
    {
        [StructLayout(LayoutKind.Sequential)]
        struct XWindowAttributes
        {
            public int x, y, width, height, border_width, depth;
            public IntPtr visual, root;
            public int c_class, bit_gravity, win_gravity, backing_store;
            public IntPtr backing_planes, backing_pixel;
            public int save_under;
            public IntPtr colormap;
            public int map_installed, map_state;
            public IntPtr all_event_masks, your_event_mask, do_not_propagate_mask;
            public int override_redirect;
            public IntPtr screen;
        }
        delegate int XErrorHandler(IntPtr display, IntPtr errorevent);

        [DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")]
        static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")]
        static extern IntPtr XSetErrorHandler(XErrorHandler handler);
        [DllImport("libX11.so.6")]
        static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")]
        static extern int XGetWindowAttributes(IntPtr display, IntPtr w, out XWindowAttributes attributes);
        [DllImport("libX11.so.6")]
        static extern int XFetchName(IntPtr display, IntPtr w, out IntPtr name);
        [DllImport("libX11.so.6")]
        static extern int XGetClassHint(IntPtr display, IntPtr w, IntPtr[] hint);
        [DllImport("libX11.so.6")]
        static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyifexists);
        [DllImport("libX11.so.6")]
        static extern int XGetWindowProperty(IntPtr display, IntPtr w, IntPtr property, IntPtr offset, IntPtr length, bool delete, IntPtr type,
            out IntPtr actualtype, out int actualformat, out IntPtr count, out IntPtr bytesafter, out IntPtr data);
        [DllImport("libX11.so.6")]
        static extern int XMoveWindow(IntPtr display, IntPtr w, int x, int y);
        [DllImport("libX11.so.6")]
        static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")]
        static extern int XFree(IntPtr data);

        static IntPtr display = XOpenDisplay(null);
        // A request about a window that is already gone must not end the program: the failed
        // call's own result says so.
        static XErrorHandler ignoreerrors = (d, e) => 0;
        static IntPtr setignoreerrors = XSetErrorHandler(ignoreerrors);
        static IntPtr wmstate = XInternAtom(display, "WM_STATE", false);

        IntPtr id;
        IntPtr hwnd;

        /// <summary>
        /// Under Mono a form's Handle is the single child of its top-level X window, so for this
        /// program's own forms HWnd is that child.
        /// </summary>
        public SystemWindow(IntPtr window)
        {
            id = hwnd = window;
            foreach (IntPtr child in Children(window))
            {
                if (Control.FromHandle(child) != null)
                {
                    hwnd = child;
                }
            }
        }

        static IntPtr[] Children(IntPtr window)
        {
            IntPtr root, parent, children;
            int count;
            if (XQueryTree(display, window, out root, out parent, out children, out count) == 0 || count == 0)
            {
                return new IntPtr[0];
            }
            IntPtr[] list = new IntPtr[count];
            Marshal.Copy(children, list, 0, count);
            XFree(children);
            return list;
        }

        public static SystemWindow[] AllToplevelWindows
        {
            get
            {
                return Array.ConvertAll(Children(XDefaultRootWindow(display)), w => new SystemWindow(w));
            }
        }

        public IntPtr HWnd
        {
            get
            {
                return hwnd;
            }
        }

        /// <summary>
        /// False for a window that is gone.
        /// </summary>
        bool GetAttributes(out XWindowAttributes attributes)
        {
            return XGetWindowAttributes(display, id, out attributes) != 0;
        }

        void CheckExists()
        {
            XWindowAttributes a;
            if (!GetAttributes(out a))
            {
                throw new Win32Exception("The window no longer exists.");
            }
        }

        /// <summary>
        /// The window's place on the screen, border included; empty for a window that is gone.
        /// </summary>
        public RECT Rectangle
        {
            get
            {
                XWindowAttributes a;
                if (!GetAttributes(out a))
                {
                    return new RECT();
                }
                return new RECT() { Left = a.x, Top = a.y, Right = a.x + a.width + 2 * a.border_width, Bottom = a.y + a.height + 2 * a.border_width };
            }
        }

        public Point Location
        {
            set
            {
                XMoveWindow(display, id, value.X, value.Y);
                XFlush(display);
            }
        }

        public string Title
        {
            get
            {
                IntPtr name;
                CheckExists();
                XFetchName(display, id, out name);
                return TakeString(name);
            }
        }

        public string ClassName
        {
            get
            {
                IntPtr[] hint = new IntPtr[2];
                CheckExists();
                // Where ManagedWinapi returns the Win32 window class, this returns the second
                // string of the X WM_CLASS hint; the first string is freed and dropped.
                XGetClassHint(display, id, hint);
                TakeString(hint[0]);
                return TakeString(hint[1]);
            }
        }

        static string TakeString(IntPtr text)
        {
            if (text == IntPtr.Zero)
            {
                return "";
            }
            string value = Marshal.PtrToStringAnsi(text);
            XFree(text);
            return value;
        }

        /// <summary>
        /// Mapped and viewable; a window that is gone reads as hidden.
        /// </summary>
        public bool Visible
        {
            get
            {
                XWindowAttributes a;
                return GetAttributes(out a) && a.map_state == 2;
            }
        }

        /// <summary>
        /// Minimized while the window's WM_STATE says iconic (3).
        /// </summary>
        public FormWindowState WindowState
        {
            get
            {
                IntPtr type, count, after, data;
                int format;
                XGetWindowProperty(display, id, wmstate, IntPtr.Zero, (IntPtr)1, false, IntPtr.Zero,
                    out type, out format, out count, out after, out data);
                bool iconic = data != IntPtr.Zero && count != IntPtr.Zero && Marshal.ReadInt32(data) == 3;
                if (data != IntPtr.Zero)
                {
                    XFree(data);
                }
                return iconic ? FormWindowState.Minimized : FormWindowState.Normal;
            }
        }

        /// <summary>
        /// A window the window manager leaves alone (override-redirect) cannot be moved.
        /// </summary>
        public bool Movable
        {
            get
            {
                XWindowAttributes a;
                return GetAttributes(out a) && a.override_redirect == 0;
            }
        }
    }
}
