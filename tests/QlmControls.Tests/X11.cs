using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QlmControls.Tests
{
    /// <summary>
    /// A user's hands on the X display of the tests: finds windows by name, clicks, types and closes
    /// a window as the window manager does (libX11 and libXtst, on which Mono's Windows Forms
    /// depends). A window that closes while it is looked at raises an X error, which is ignored.
    /// </summary>
    internal sealed class X11 : IDisposable
    {
        private static readonly ErrorHandler IgnoreErrors = (d, e) => 0;

        private readonly IntPtr display;
        private readonly IntPtr previousHandler;

        public X11()
        {
            display = XOpenDisplay(null);
            Assert.NotEqual(IntPtr.Zero, display);
            previousHandler = XSetErrorHandler(Marshal.GetFunctionPointerForDelegate(IgnoreErrors));
        }

        public void Dispose()
        {
            XCloseDisplay(display);
            XSetErrorHandler(previousHandler);
        }

        private delegate int ErrorHandler(IntPtr display, IntPtr error);

        /// <summary>
        /// The first shown window whose name is the given one and that is at least minWidth wide,
        /// inside the given window (the program's own, not the test's forms) or anywhere.
        /// </summary>
        public IntPtr WaitForWindow(string name, Process process, int minWidth = 0, IntPtr within = default(IntPtr))
        {
            for (int i = 0; i < 600 && !process.HasExited; i++)
            {
                IntPtr window = Find(within == IntPtr.Zero ? XDefaultRootWindow(display) : within, name, minWidth);
                if (window != IntPtr.Zero)
                    return window;
                Thread.Sleep(100);
            }
            throw new Exception("no window " + name + (process.HasExited ? ", the program ended with " + process.ExitCode : string.Empty));
        }

        /// <summary>Whether a window of that name shows.</summary>
        public bool Shows(string name)
        {
            return Find(XDefaultRootWindow(display), name, 0) != IntPtr.Zero;
        }

        /// <summary>Waits until no window of that name shows (the wizard's loading overlay, say).</summary>
        public void WaitForWindowGone(string name, Process process)
        {
            for (int i = 0; i < 600 && !process.HasExited && Find(XDefaultRootWindow(display), name, 0) != IntPtr.Zero; i++)
                Thread.Sleep(100);
        }

        private IntPtr Find(IntPtr window, string name, int minWidth)
        {
            IntPtr text;
            if (XFetchName(display, window, out text) != 0 && text != IntPtr.Zero)
            {
                bool found = Marshal.PtrToStringAnsi(text) == name;
                XFree(text);
                int[] attributes = Attributes(window);
                if (found && attributes[IntPtr.Size == 8 ? 23 : 17] == 2 && attributes[2] >= minWidth)
                    return window;
            }
            IntPtr root, parent, children;
            int count;
            if (XQueryTree(display, window, out root, out parent, out children, out count) == 0)
                return IntPtr.Zero;
            IntPtr result = IntPtr.Zero;
            for (int i = 0; i < count && result == IntPtr.Zero; i++)
                result = Find(Marshal.ReadIntPtr(children, i * IntPtr.Size), name, minWidth);
            if (children != IntPtr.Zero)
                XFree(children);
            return result;
        }

        /// <summary>XWindowAttributes as ints: x, y, width, height, ..., map_state.</summary>
        private int[] Attributes(IntPtr window)
        {
            int[] attributes = new int[64];
            XGetWindowAttributes(display, window, attributes);
            return attributes;
        }

        private IntPtr TopLevel(IntPtr window)
        {
            IntPtr top = window, root, parent, children;
            int count;
            while (XQueryTree(display, top, out root, out parent, out children, out count) != 0 && parent != root)
            {
                if (children != IntPtr.Zero)
                    XFree(children);
                top = parent;
            }
            return top;
        }

        /// <summary>
        /// Presses and releases the left button at the point x, y of the window, after raising
        /// its top-level window above the windows of other tests.
        /// </summary>
        public void Click(IntPtr window, int x, int y)
        {
            XRaiseWindow(display, TopLevel(window));
            int rootX, rootY;
            IntPtr child;
            XTranslateCoordinates(display, window, XDefaultRootWindow(display), x, y, out rootX, out rootY, out child);
            ClickAt(rootX, rootY);
        }

        /// <summary>Clicks the middle of the window.</summary>
        public void Click(IntPtr window)
        {
            int[] attributes = Attributes(window);
            Click(window, attributes[2] / 2, attributes[3] / 2);
        }

        private void ClickAt(int rootX, int rootY)
        {
            XTestFakeMotionEvent(display, -1, rootX, rootY, IntPtr.Zero);
            XTestFakeButtonEvent(display, 1, true, IntPtr.Zero);
            XTestFakeButtonEvent(display, 1, false, IntPtr.Zero);
            XFlush(display);
        }

        /// <summary>Types the text (letters, digits and '-') on the keyboard, into the focused window.</summary>
        public void Type(string text, Action pause)
        {
            uint shift = XKeysymToKeycode(display, XStringToKeysym("Shift_L"));
            foreach (char c in text)
            {
                uint key = XKeysymToKeycode(display, XStringToKeysym(c == '-' ? "minus" : char.ToLowerInvariant(c).ToString()));
                if (char.IsUpper(c))
                    XTestFakeKeyEvent(display, shift, true, IntPtr.Zero);
                XTestFakeKeyEvent(display, key, true, IntPtr.Zero);
                XTestFakeKeyEvent(display, key, false, IntPtr.Zero);
                if (char.IsUpper(c))
                    XTestFakeKeyEvent(display, shift, false, IntPtr.Zero);
                XFlush(display);
                pause();
            }
        }

        /// <summary>Asks the window to close as a window manager does: WM_DELETE_WINDOW to its top-level window.</summary>
        public void CloseByWindowManager(IntPtr window)
        {
            IntPtr top = TopLevel(window);
            IntPtr[] message = new IntPtr[24];
            message[0] = (IntPtr)33;                                  // ClientMessage
            message[3] = display;
            message[4] = top;
            message[5] = XInternAtom(display, "WM_PROTOCOLS", false);
            message[6] = (IntPtr)32;                                  // format
            message[7] = XInternAtom(display, "WM_DELETE_WINDOW", false);
            XSendEvent(display, top, false, IntPtr.Zero, message);
            XFlush(display);
        }

        /// <summary>
        /// A user's click on a control of a form of this process: the real pointer, at the control's
        /// middle, while this process's message loop runs.
        /// </summary>
        public static void Click(Control control)
        {
            using (X11 x = new X11())
            {
                XRaiseWindow(x.display, x.TopLevel(control.FindForm().Handle));
                Point p = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
                x.ClickAt(p.X, p.Y);
            }
            Pump(300);
        }

        /// <summary>A user's typing into this process's focused control, while its message loop runs.</summary>
        public static void Type(string text)
        {
            using (X11 x = new X11())
                x.Type(text, () => Pump(20));
            Pump(300);
        }

        private static void Pump(int milliseconds)
        {
            for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < milliseconds; Thread.Sleep(10))
                Application.DoEvents();
        }

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);
        [DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, int[] attributes);
        [DllImport("libX11.so.6")] private static extern int XTranslateCoordinates(IntPtr display, IntPtr from, IntPtr to, int x, int y, out int toX, out int toY, out IntPtr child);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, IntPtr delay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, IntPtr delay);
        [DllImport("libX11.so.6")] private static extern IntPtr XStringToKeysym(string name);
        [DllImport("libX11.so.6")] private static extern uint XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, IntPtr[] e);
        [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XSetErrorHandler(IntPtr handler);
        [DllImport("libX11.so.6")] private static extern int XRaiseWindow(IntPtr display, IntPtr window);
    }
}
