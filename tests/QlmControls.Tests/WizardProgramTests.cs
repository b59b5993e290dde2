using System;
using System.Diagnostics;
using System.IO;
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

        /// <summary>
        /// Starts the program with its own local data folder (where the licensing library keeps the
        /// keys of this computer), holding the keys given, if any.
        /// </summary>
        private static Process Start(string keys, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QlmControls.exe") + "\" " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            info.EnvironmentVariables["XDG_DATA_HOME"] = DataFolder;
            Directory.CreateDirectory(Path.GetDirectoryName(KeysFile));
            File.WriteAllText(KeysFile, keys ?? "<LicenseKeys />");
            return Process.Start(info);
        }

        private static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "qlmwizard-" + Guid.NewGuid().ToString("N"));

        /// <summary>The keys file of the product that the settings file beside the program names.</summary>
        private static string KeysFile
        {
            get { return Path.Combine(DataFolder, "QlmLicenseLib", "Demo", "LicenseKeys.user.xml"); }
        }

        /// <summary>
        /// Starts the program, drives its windows and returns its exit code; a program still
        /// running at the end is stopped.
        /// </summary>
        private static int Run(string[] args, Action<X11, Process> drive, string keys = null)
        {
            Process process = Start(keys, args);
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

        /// <summary>The wizard's window, once the loading overlay that covers it while the settings load has gone.</summary>
        private static IntPtr WaitForWizard(X11 x, Process process)
        {
            IntPtr wizard = x.WaitForWindow("QlmLicenseWizard2", process);
            x.WaitForWindow("Please wait...", process);
            x.WaitForWindowGone("Please wait...", process);
            return wizard;
        }

        private static void Pause()
        {
            Thread.Sleep(50);
        }

        [Fact]
        public void UnsupportedOption_ShowsWizardThenExitsWith3()
        {
            int code = Run(new[] { UnsupportedOption }, (x, process) =>
            {
                Assert.NotEqual(IntPtr.Zero, x.WaitForWindow("QlmLicenseWizard2", process));
                // The wizard's delayed start can raise its window over the error box, so a click
                // that misses the box is repeated while the box shows.
                IntPtr ok = x.WaitForWindow("OK", process);
                for (int i = 0; i < 5; i++)
                {
                    x.Click(ok);
                    if (process.WaitForExit(2000) || !x.Shows("OK"))
                        break;
                }
            });
            Assert.Equal(3, code);
        }

        /// <summary>On the welcome page the footer button in the Next column reads Cancel and cancels.</summary>
        [Fact]
        public void Cancel_ExitsWith4()
        {
            int code = Run(new string[0], (x, process) =>
            {
                x.Click(x.WaitForWindow("Cancel", process, 0, WaitForWizard(x, process)));
            });
            Assert.Equal(4, code);
        }

        /// <summary>
        /// The corner button closes the wizard; with no licence key the state is invalid, code 1.
        /// </summary>
        [Fact]
        public void Close_ExitsWithInvalidLicenceCode()
        {
            int code = Run(new string[0], (x, process) => x.Click(WaitForWizard(x, process), 740, 17));
            Assert.Equal(1, code);
        }

        [Fact]
        public void WindowManagerClose_ExitsWithTheCloseButtonsCode()
        {
            int code = Run(new string[0], (x, process) => x.CloseByWindowManager(WaitForWizard(x, process)));
            Assert.Equal(1, code);
        }

        /// <summary>
        /// A key typed into the online page (validated as it is typed) and activated: the licensing
        /// library's answer shows.
        /// </summary>
        [Fact]
        public void OnlineActivation_TypedKey_EndsAtTheLicensingLibrarysAnswer()
        {
            int code = Run(new string[0], (x, process) =>
            {
                IntPtr wizard = WaitForWizard(x, process);
                x.Click(x.WaitForWindow("Next", process, 0, wizard));
                x.WaitForWindow("Online activation", process, 0, wizard);
                x.Type("A1B2C-3D4E5-F6G7H-8I9J0", Pause);
                x.Click(x.WaitForWindow("s5964", process, 80, wizard));
                x.WaitForWindow("The license key is invalid.", process, 0, wizard);
                x.CloseByWindowManager(wizard);
            });
            Assert.Equal(1, code);
        }

        [Fact]
        public void Back_ReturnsToThePageBefore()
        {
            int code = Run(new string[0], (x, process) =>
            {
                IntPtr wizard = WaitForWizard(x, process);
                x.Click(x.WaitForWindow("Next", process, 0, wizard));
                x.WaitForWindow("Online activation", process, 0, wizard);
                x.Click(x.WaitForWindow("Back", process, 0, wizard));
                x.WaitForWindow("Installed version", process, 0, wizard);
                x.CloseByWindowManager(wizard);
            });
            Assert.Equal(1, code);
        }

        /// <summary>
        /// The welcome page's Deactivate opens the deactivation page; the key typed there is removed
        /// from this computer, and Finish ends the program with the deactivation's code.
        /// </summary>
        [Fact]
        public void Deactivation_RemovesTheStoredKeys_AndExitsWith10()
        {
            int code = Run(new[] { Deactivate }, (x, process) =>
            {
                IntPtr wizard = WaitForWizard(x, process);
                x.Click(x.WaitForWindow("Deactivate", process, 100, wizard));
                x.WaitForWindow("Enter the license key to deactivate.", process, 0, wizard);
                x.Type(StoredKey, Pause);
                x.Click(x.WaitForWindow("s64943", process, 0, wizard));
                x.Click(x.WaitForWindow("Finish", process, 0, wizard));
            }, "<LicenseKeys><ActivationKey>" + StoredKey + "</ActivationKey><ComputerKey /></LicenseKeys>");
            Assert.Equal(10, code);
            Assert.DoesNotContain(StoredKey, File.ReadAllText(KeysFile));
        }

        private const string Deactivate = "s43988";
        private const string StoredKey = "A1B2C-3D4E5-F6G7H-8I9J0";
    }
}
