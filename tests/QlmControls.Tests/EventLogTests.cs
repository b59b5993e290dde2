/*
 * Tests the file-backed event log through three cases. The first writes an entry through the
 * static IsApp hook and checks its formatted shape in the file. The second shows that entries
 * below the log level are dropped but still report success. The third shows that writing with no
 * log attached returns false.
 */
using System;
using System.IO;
using PelreBex;
using Xunit;

namespace QlmControls.Tests
{
    public class EventLogTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own file because xUnit creates a new class instance for every test.
        /// </summary>
        private readonly string logFile = Path.Combine(Path.GetTempPath(), "qlm-log-" + Guid.NewGuid().ToString("N") + ".log");

        public void Dispose()
        {
            // IsApp.m_evtLog is static, so clearing it stops a log already disposed by a test's
            // using block from reaching the next test.
            IsApp.m_evtLog = null;
            File.Delete(logFile);
        }

        [Fact]
        public void WriteError_ThroughIsApp_WritesEntryToLogFile()
        {
            string text = "entry " + Guid.NewGuid();
            using (IsEventLog log = new IsEventLog(logFile, "QlmControlsTests", (int)IsEventLog.ELogLevel.Error))
            {
                log.LogToFile = true;
                IsApp.m_evtLog = log;

                Assert.True(IsApp.WriteError(text, 42, "Module"));
            }

            string content = File.ReadAllText(logFile);
            Assert.Contains("Error: [", content);
            Assert.Contains("42 (", content);
            Assert.Contains(", Module): " + text, content);
        }

        [Fact]
        public void LogLevel_FiltersEntriesBelowTheLevel()
        {
            string info = "info " + Guid.NewGuid();
            string warning = "warning " + Guid.NewGuid();
            // The level is a bit set: Error | Warning admits those two kinds, so the Information
            // entry below is filtered out.
            using (IsEventLog log = new IsEventLog(logFile, "QlmControlsTests", (int)(IsEventLog.ELogLevel.Error | IsEventLog.ELogLevel.Warning)))
            {
                log.LogToFile = true;

                // A filtered entry still reports success.
                Assert.True(log.WriteInformation(info, 1, "Module"));
                Assert.True(log.WriteWarning(warning, 2, "Module"));
            }

            string content = File.ReadAllText(logFile);
            Assert.DoesNotContain(info, content);
            Assert.Contains("Warning: [", content);
            Assert.Contains(warning, content);
        }

        [Fact]
        public void WriteError_WithoutLog_ReturnsFalse()
        {
            IsApp.m_evtLog = null;

            Assert.False(IsApp.WriteError("nowhere", 1, "Module"));
        }
    }
}
