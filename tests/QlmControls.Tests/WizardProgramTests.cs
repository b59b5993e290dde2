using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace QlmControls.Tests
{
    /// <summary>
    /// The licence-wizard program (QlmControls.exe), started with mono as a user starts it, on the
    /// X display of the tests. Its windows are found and clicked through X11.
    /// </summary>
    public class WizardProgramTests
    {
        private const string UnsupportedOption = "s42990";

        private static Process Start(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QlmControls.exe") + "\" " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return Process.Start(info);
        }

        /// <summary>
        /// Starts the program, drives its windows and returns its exit code; a program still
        /// running at the end is stopped.
        /// </summary>
        private static int Run(string[] args, Action<X11, Process> drive)
        {
            Process process = Start(args);
            try
            {
                using (X11 x = new X11())
                {
                    drive(x, process);
                }
                Assert.True(process.WaitForExit(60000), "the program did not end");
                return process.ExitCode;
            }
            finally
            {
                if (!process.HasExited)
                    process.Kill();
            }
        }

        [Fact]
        public void UnsupportedOption_ShowsWizardThenExitsWith3()
        {
            int code = Run(new[] { UnsupportedOption }, (x, process) =>
            {
                Assert.NotEqual(IntPtr.Zero, x.WaitForWindow("QlmLicenseWizard2", process));
                x.Click(x.WaitForWindow("OK", process), 5, 5);
            });
            Assert.Equal(3, code);
        }

        [Fact]
        public void Cancel_ExitsWith4()
        {
            int code = Run(new string[0], (x, process) =>
            {
                IntPtr wizard = x.WaitForWindow("QlmLicenseWizard2", process);
                // The loading overlay covers the wizard until its settings are read. Two footer
                // buttons read Cancel: the one in the Next column carries the page's Cancel action.
                Thread.Sleep(3000);
                x.Click(wizard, 560, 530);
            });
            Assert.Equal(4, code);
        }

        /// <summary>
        /// The corner button closes the wizard; with no licence key the state is invalid, code 1.
        /// </summary>
        [Fact]
        public void Close_ExitsWithInvalidLicenceCode()
        {
            int code = Run(new string[0], (x, process) =>
            {
                IntPtr wizard = x.WaitForWindow("QlmLicenseWizard2", process);
                Thread.Sleep(3000);
                x.Click(wizard, 740, 17);
            });
            Assert.Equal(1, code);
        }

        /// <summary>
        /// Finds windows by name and clicks them (libX11 and libXtst, on which Mono's Windows Forms
        /// depends). A window that closes while it is looked at raises an X error, which is ignored.
        /// </summary>
        private sealed class X11 : IDisposable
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

            public IntPtr WaitForWindow(string name, Process process)
            {
                for (int i = 0; i < 600 && !process.HasExited; i++)
                {
                    IntPtr window = Find(XDefaultRootWindow(display), name);
                    if (window != IntPtr.Zero)
                        return window;
                    Thread.Sleep(100);
                }
                throw new Exception("no window " + name + (process.HasExited ? ", the program ended with " + process.ExitCode : string.Empty));
            }

            private IntPtr Find(IntPtr window, string name)
            {
                IntPtr text;
                if (XFetchName(display, window, out text) != 0 && text != IntPtr.Zero)
                {
                    bool found = Marshal.PtrToStringAnsi(text) == name;
                    XFree(text);
                    if (found && IsViewable(window))
                        return window;
                }
                IntPtr root, parent, children;
                int count;
                if (XQueryTree(display, window, out root, out parent, out children, out count) == 0)
                    return IntPtr.Zero;
                IntPtr result = IntPtr.Zero;
                for (int i = 0; i < count && result == IntPtr.Zero; i++)
                    result = Find(Marshal.ReadIntPtr(children, i * IntPtr.Size), name);
                if (children != IntPtr.Zero)
                    XFree(children);
                return result;
            }

            private bool IsViewable(IntPtr window)
            {
                int[] attributes = new int[64];
                XGetWindowAttributes(display, window, attributes);
                return attributes[IntPtr.Size == 8 ? 23 : 17] == 2;
            }

            /// <summary>
            /// Presses and releases the left button at the point x, y of the window, after raising
            /// its top-level window above the windows of other tests.
            /// </summary>
            public void Click(IntPtr window, int x, int y)
            {
                IntPtr top = window, root, parent, children;
                int count;
                while (XQueryTree(display, top, out root, out parent, out children, out count) != 0 && parent != root)
                {
                    if (children != IntPtr.Zero)
                        XFree(children);
                    top = parent;
                }
                XRaiseWindow(display, top);
                int rootX, rootY;
                IntPtr child;
                XTranslateCoordinates(display, window, XDefaultRootWindow(display), x, y, out rootX, out rootY, out child);
                XTestFakeMotionEvent(display, -1, rootX, rootY, IntPtr.Zero);
                XTestFakeButtonEvent(display, 1, true, IntPtr.Zero);
                XTestFakeButtonEvent(display, 1, false, IntPtr.Zero);
                XFlush(display);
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
            [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr display);
            [DllImport("libX11.so.6")] private static extern IntPtr XSetErrorHandler(IntPtr handler);
            [DllImport("libX11.so.6")] private static extern int XRaiseWindow(IntPtr display, IntPtr window);
        }
    }
}
