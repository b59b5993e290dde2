using System.Drawing;

namespace BellaTro.Compare.API.Export;

/// <summary>
/// Sheet names, colours, formats and the embedded logo of the exported report.
/// </summary>
public static class ExcelExportConstants
{
    public const string WorksheetNameSummary = "Summary";
    public const string WorksheetNameDetails = "Details";

    public const string NumberFormatDate = "yyyy-mm-dd hh:mm";

    /// <summary>
    /// Read with FileHelper.GetEmbeddedFile.
    /// </summary>
    public const string ImagePathLogo = "Resources/Logo.png";

    public static readonly Color ColorGreen = Color.FromArgb(84, 130, 53);
    public static readonly Color ColorOrange = Color.FromArgb(197, 90, 17);
    public static readonly Color ColorGray = Color.FromArgb(118, 113, 113);
    public static readonly Color ColorHyperlink = Color.FromArgb(5, 99, 193);
}
