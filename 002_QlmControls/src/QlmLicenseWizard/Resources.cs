/*
 * Gives typed access to the wizard program's messages. The ResourceManager is created on first use
 * from the resources named QlmLicenseWizard2_Properties.Resources in this assembly. Each property
 * then looks up its key in the culture set in Culture.
 */
namespace QlmLicenseWizard2_Properties
{
  using System.Globalization;
  using System.Resources;

  /// <summary>
  /// The wizard program's messages, from Resources.resx.
  /// </summary>
  internal class Resources
  {
    private static ResourceManager resourceMan;

    internal static ResourceManager ResourceManager
    {
      get
      {
        // Created once and then reused for every lookup.
        if (resourceMan == null)
        {
          resourceMan = new ResourceManager("QlmLicenseWizard2_Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    /// <summary>
    /// When this is null, GetString uses the current UI culture.
    /// </summary>
    internal static CultureInfo Culture { get; set; }

    internal static string WR_PLEASE_WAIT
    {
      // GetString returns null when the key is missing from the resources.
      get { return ResourceManager.GetString("WR_PLEASE_WAIT", Culture); }
    }

    internal static string INVALID_DATE
    {
      get { return ResourceManager.GetString("INVALID_DATE", Culture); }
    }

    internal static string UNSUPPORTED_OPTION
    {
      get { return ResourceManager.GetString("UNSUPPORTED_OPTION", Culture); }
    }

    internal static string EMBEDDED_LICENSE_NOT_FOUND
    {
      get { return ResourceManager.GetString("EMBEDDED_LICENSE_NOT_FOUND", Culture); }
    }

    internal static string LICENSE_FILE_NOT_FOUND
    {
      get { return ResourceManager.GetString("LICENSE_FILE_NOT_FOUND", Culture); }
    }

    internal static string SERVER_URL_MISSING
    {
      get { return ResourceManager.GetString("SERVER_URL_MISSING", Culture); }
    }

    internal static string SETTINGS_LOAD_FAILED
    {
      get { return ResourceManager.GetString("SETTINGS_LOAD_FAILED", Culture); }
    }

    internal static string SETTINGS_LOAD_ERROR
    {
      get { return ResourceManager.GetString("SETTINGS_LOAD_ERROR", Culture); }
    }
  }
}
