/*
 * Handles a GET that logs version and environment details, checks licensing, and returns the API
 * version together with the license state. A licensing setup failure gives 500, but an invalid
 * license still returns 200, with LicenseValid false and its message.
 */
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;
using BellaTro.Tools.Licensing;

namespace BellaTro.Compare.API.Endpoints;

/// <summary>
/// Prepares the API and collects basic information. 
/// </summary>
public class InitializeEndpoint
{
    public static void Create(WebApplication app) =>
        app.MapGet("/api/initialize", Initialize);

    public static IResult Initialize(
        ILogger<InitializeEndpoint> logger, LicenseHelper licenseHelper)
    {
        var apiVersion = ApplicationHelper.GetApplicationVersion();
        logger.LogInformation("=== BellaTro Compare {ApplicationVersion} ===", apiVersion);
        logger.LogInformation("Installation directory: {InstallationDirectory}", ApplicationHelper.GetInstallationDirectory());

        if (!licenseHelper.IsValid(out var licenseException))
        {
            logger.LogWarning(licenseException, "Error initializing licensing.");
            return Results.Text(licenseException.Message, statusCode: 500);
        }
        
        logger.LogInformation("OS version: {OsDescription}. Computer ID: {ComputerId}",
            ApplicationHelper.GetOsDescription(), licenseHelper.GetComputerId());
        
        // Unlike in the comparison endpoint, a failed validation here does not end the request.
        var licenseValid = licenseHelper.ValidateLicense(out var licenseMessage);
        logger.LogInformation("License is {LicenseValid}. {LicenseMessage}",
            licenseValid ? "valid" : "not valid", licenseMessage);
        
        var response = new InitializeResponse {
            ApiVersion = ApplicationHelper.GetApplicationVersion(),
            LicenseValid = licenseValid,
            LicenseMessage = licenseMessage
        };
        
        // The analytics update and the server-side validation run in the background and are not
        // awaited, so the response goes out without their outcome.
        Task.Run(() =>
        {
            licenseHelper.TryUpdateAnalytics();
            licenseHelper.TryValidateOnServer();
        });
        
        return Results.Ok(response);
    }
}
