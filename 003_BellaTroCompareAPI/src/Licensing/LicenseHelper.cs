using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using QlmLicenseLib;

namespace BellaTro.Tools.Licensing;

/// <summary>
/// Wraps the licensing library for the API. Initialize sets the library up once; IsValid tells
/// whether that worked, and ValidateLicense whether the keys stored for this user are valid. The
/// Try methods talk to the licence server and never throw: a failure is only logged.
/// </summary>
public class LicenseHelper
{
    private readonly ILogger<LicenseHelper>? _logger;
    private QlmLicense? _license;
    private Exception? _initializeException;
    private string? _computerId;

    /// <summary>
    /// The logger may be null when there is no host, as in the install and uninstall runs.
    /// </summary>
    public LicenseHelper(ILogger<LicenseHelper>? logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Defines the product and keeps the keys in files under the settings path. An exception is
    /// kept for IsValid rather than thrown, so the API still starts and can report it.
    /// </summary>
    public void Initialize(string settingsPath, LicenseConfiguration configuration)
    {
        try
        {
            var license = new QlmLicense();
            license.DefineProduct(configuration.ProductId, configuration.ProductName,
                configuration.MajorVersion, configuration.MinorVersion, string.Empty, string.Empty);
            license.DefaultWebServiceUrl = configuration.WebServiceUrl;
            license.StoreKeysTo = EStoreKeysTo.EFile;
            license.StoreFolder = settingsPath;
            _license = license;
            _initializeException = null;
        }
        catch (Exception ex)
        {
            _initializeException = ex;
            _logger?.LogError(ex, "Initializing licensing failed.");
        }
    }

    /// <summary>
    /// True when the licensing library is set up; otherwise the exception tells why not.
    /// </summary>
    public bool IsValid([MaybeNullWhen(true)] out Exception exception)
    {
        exception = _initializeException
            ?? (_license == null ? new InvalidOperationException("Licensing is not initialized.") : null);
        return exception == null;
    }

    /// <summary>
    /// Validates the keys stored for this user; the message says why they are not valid.
    /// </summary>
    public bool ValidateLicense(out string message)
    {
        message = string.Empty;
        if (!IsValid(out var exception))
        {
            message = exception.Message;
            return false;
        }

        try
        {
            ReadKeys(out var activationKey, out var computerKey);
            return _license!.ValidateLicenseEx(activationKey, computerKey, GetComputerId(), ref message);
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Validating the license failed.");
            message = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// The id of this computer that keys are bound to. It stays the same between calls.
    /// </summary>
    public string GetComputerId()
    {
        return _computerId ??= new QlmHardware().MachineId;
    }

    public void TryRegisterInstallAnalytics()
    {
        TryPublishAnalytics("install");
    }

    /// <summary>
    /// Takes the analytics of this installation that are still pending and withdraws them.
    /// </summary>
    public void TryRegisterUninstallAnalytics()
    {
        Try("uninstall analytics", () =>
        {
            var analytics = _license!.GetQlmAnalytics();
            var xml = analytics.GetAndResetXml(out _);
            var ok = analytics.UnpublishAnalytics(xml, out var response);
            return (ok, response);
        });
    }

    public void TryUpdateAnalytics()
    {
        TryPublishAnalytics("update");
    }

    /// <summary>
    /// Asks the licence server whether the stored keys are still valid.
    /// </summary>
    public void TryValidateOnServer()
    {
        Try("server validation", () =>
        {
            ReadKeys(out var activationKey, out var computerKey);
            ILicenseInfo licenseInfo = new LicenseInfo();
            var errorCode = default(EServerErrorCode);
            var response = string.Empty;
            var ok = _license!.ValidateLicenseOnServer(_license.DefaultWebServiceUrl, activationKey, computerKey,
                GetComputerId(), Environment.MachineName, false, ref licenseInfo, ref errorCode, ref response);
            return (ok, response);
        });
    }

    private void TryPublishAnalytics(string kind)
    {
        Try(kind + " analytics", () =>
        {
            ReadKeys(out var activationKey, out var computerKey);
            var analytics = _license!.GetQlmAnalytics();
            var response = string.Empty;
            var version = $"{_license.MajorVersion}.{_license.MinorVersion}";
            var ok = analytics.PublishAnalytics(_license.ProductName, analytics.QlmVersion, Environment.MachineName,
                GetComputerId(), activationKey, computerKey, false, version, version, string.Empty, ref response);
            return (ok, response);
        });
    }

    private void Try(string action, Func<(bool ok, string response)> call)
    {
        if (!IsValid(out var exception))
        {
            _logger?.LogWarning(exception, "Skipped {Action}: licensing is not initialized.", action);
            return;
        }

        try
        {
            var (ok, response) = call();
            if (ok)
                _logger?.LogInformation("Finished {Action}.", action);
            else
                _logger?.LogWarning("The {Action} failed: {Response}", action, response);
        }
        catch (Exception ex)
        {
            _logger?.LogWarning(ex, "The {Action} failed.", action);
        }
    }

    private void ReadKeys(out string activationKey, out string computerKey)
    {
        activationKey = string.Empty;
        computerKey = string.Empty;
        _license!.ReadKeys(ref activationKey, ref computerKey);
    }
}
