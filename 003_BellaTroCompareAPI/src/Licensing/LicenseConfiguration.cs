namespace BellaTro.Tools.Licensing;

/// <summary>
/// The product definition that the licensing library checks keys against, read from the
/// "License" section of the app settings.
/// </summary>
public class LicenseConfiguration
{
    public int ProductId { get; set; }
    public string ProductName { get; set; } = null!;
    public int MajorVersion { get; set; }
    public int MinorVersion { get; set; }

    /// <summary>
    /// The licence server that validation and analytics go to.
    /// </summary>
    public string? WebServiceUrl { get; set; }
}
