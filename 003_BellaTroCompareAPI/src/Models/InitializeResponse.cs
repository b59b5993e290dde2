/*
 * Reports the API version and whether the license is valid, with an optional message; validity
 * defaults to false.
 */
namespace BellaTro.Compare.API.Models;

public class InitializeResponse
{
    public string ApiVersion { get; set; } = null!;
    public bool LicenseValid { get; set; } = false;
    public string? LicenseMessage { get; set; }
    
}
