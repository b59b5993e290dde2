/*
 * Starts the SMTP sink as a child process and blocks until the sink prints its ready line. Tests
 * then poll the folder where the sink saves each received message as an .eml file. The sink's path
 * comes from the assembly metadata entry keyed SmtpSink, and it runs under the host named by
 * DOTNET_HOST_PATH, or plain dotnet when that is unset. Closing the child's standard input tells
 * it to stop, so Dispose does that first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using MimeKit;

namespace QlmControls.Tests
{
    /// <summary>
    /// Runs the SMTP server (SmtpSink) on 127.0.0.1:25, the port that System.Net.Mail uses when
    /// given a host alone, and reads the messages it saved.
    /// </summary>
    public sealed class SmtpSinkFixture : IDisposable
    {
        public const int Port = 25;
        private readonly Process process;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "qlm-smtp-" + Guid.NewGuid().ToString("N"));

        public SmtpSinkFixture()
        {
            // Single throws unless exactly one metadata entry has this key.
            string sink = typeof(SmtpSinkFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "SmtpSink").Value;
            string dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH");
            ProcessStartInfo info = new ProcessStartInfo(string.IsNullOrEmpty(dotnet) ? "dotnet" : dotnet, $"\"{sink}\" {Port} \"{folder}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            process = Process.Start(info);
            string line = process.StandardOutput.ReadLine();
            if (line != "ready")
            {
                throw new InvalidOperationException("The SMTP server did not start: " + line);
            }
        }

        /// <summary>
        /// The saved message with this subject, waiting up to 10 seconds for it.
        /// </summary>
        public MimeMessage WaitForMessage(string subject)
        {
            // 100 rounds of 100 ms give the 10-second wait; when nothing matches by then, the
            // result is null.
            for (int n = 0; n < 100; n++)
            {
                // The sink writes each message as .tmp and renames it to .eml afterwards, so this
                // pattern never loads a half-written file.
                foreach (string file in Directory.GetFiles(folder, "*.eml"))
                {
                    MimeMessage message = MimeMessage.Load(file);
                    if (message.Subject == subject)
                    {
                        return message;
                    }
                }
                Thread.Sleep(100);
            }
            return null;
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            // A sink that has not exited ten seconds after its input closed is killed.
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
            process.Dispose();
            // The recursive delete removes the saved .eml files together with the folder.
            Directory.Delete(folder, true);
        }
    }
}
