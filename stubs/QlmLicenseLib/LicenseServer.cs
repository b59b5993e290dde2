// Stand-in for the licensing library (QlmLicenseLib): the licence server. There is no licence
// server to be had, so every request that would reach it is refused. The refusal is written as
// the server's error response so that QlmLicense.ParseResults reads it like any other reply.
using System.Security;

namespace QlmLicenseLib
{
    internal static class LicenseServer
    {
        internal const string RefusedMessage = "The license server refused the request.";

        internal static string Refuse(string url)
        {
            return string.IsNullOrEmpty(url)
                ? RefusedMessage
                : "The license server at " + url + " refused the request.";
        }

        internal static string RefusedResponse(string url)
        {
            return "<response><error>" + SecurityElement.Escape(Refuse(url)) + "</error></response>";
        }
    }
}
