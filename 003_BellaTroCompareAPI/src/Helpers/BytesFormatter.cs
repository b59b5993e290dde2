namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Writes a byte count in the largest unit that keeps the number at or above one, for example
/// 1536 bytes with 2 decimals gives "1.5 KB". Units step by 1024.
/// </summary>
public static class BytesFormatter
{
    private static readonly string[] Units = ["B", "KB", "MB", "GB", "TB", "PB"];

    public static string ToString(long bytes, int decimals)
    {
        double value = bytes;
        var unit = 0;
        while (Math.Abs(value) >= 1024 && unit < Units.Length - 1)
        {
            value /= 1024;
            unit++;
        }

        // Plain bytes are whole numbers, so they are written without rounding.
        return unit == 0
            ? $"{bytes} {Units[0]}"
            : $"{Math.Round(value, decimals)} {Units[unit]}";
    }
}
