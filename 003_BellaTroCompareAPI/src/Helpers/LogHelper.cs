using NReco.Logging.File;

namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Formats the entries of the file log.
/// </summary>
public static class LogHelper
{
    /// <summary>
    /// One line per entry: local time, level, category and message, for example
    /// "2024-05-01 14:03:22.481 [Information] BellaTro.Compare.API.Endpoints.CompareEndpoint: Start new
    /// comparison in Default mode.". An exception follows on the next lines.
    /// </summary>
    public static string FormatLogEntry(LogMessage message)
    {
        var entry = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{message.LogLevel}] {message.LogName}: {message.Message}";
        if (message.Exception != null)
            entry += Environment.NewLine + message.Exception;
        return entry;
    }
}
