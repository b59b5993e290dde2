using System.Reflection;
using System.Runtime.InteropServices;
using BellaTro.Tools.Licensing;

namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Where the application is installed, what version it is, and where its licence settings are.
/// </summary>
public static class ApplicationHelper
{
    /// <summary>
    /// The folder that the application runs from, ending with a directory separator; its
    /// appsettings.json is read from here.
    /// </summary>
    public static string GetInstallationLocation()
    {
        return AppContext.BaseDirectory;
    }

    /// <summary>
    /// The same folder as GetInstallationLocation, without the trailing separator, for display.
    /// </summary>
    public static string GetInstallationDirectory()
    {
        return Path.TrimEndingDirectorySeparator(GetInstallationLocation());
    }

    /// <summary>
    /// Major, minor and build number of this assembly, for example "1.0.0".
    /// </summary>
    public static string GetApplicationVersion()
    {
        return Assembly.GetExecutingAssembly().GetName().Version?.ToString(3) ?? "0.0.0";
    }

    public static string GetOsDescription()
    {
        return RuntimeInformation.OSDescription;
    }

    /// <summary>
    /// The folder where the licence keys of this user are kept, beside the per-user settings
    /// under AppData.
    /// </summary>
    public static string GetLicenseSettingsPath()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BellaTro Compare", "license");
    }

    /// <summary>
    /// Reads the "License" section of the settings.
    /// </summary>
    public static LicenseConfiguration GetLicenseConfiguration(IConfiguration configuration)
    {
        var section = configuration.GetSection("License");
        return new LicenseConfiguration
        {
            ProductId = section.GetValue<int>("ProductId"),
            ProductName = section.GetValue<string>("ProductName") ?? string.Empty,
            MajorVersion = section.GetValue<int>("MajorVersion"),
            MinorVersion = section.GetValue<int>("MinorVersion"),
            WebServiceUrl = section.GetValue<string>("WebServiceUrl")
        };
    }
}
