using System;
using System.Net.Http.Headers;

namespace QlmCloudDrive
{
    public partial class QlmOneDrive
    {
        /// <summary>
        /// Get the file name from a Content-Disposition header
        /// </summary>
        /// <param name="header">Header value</param>
        /// <returns>File name</returns>
        private string FileNameFromHeader(string header)
        {
            ContentDispositionHeaderValue disposition = ContentDispositionHeaderValue.Parse(header);
            string name = disposition.FileNameStar ?? disposition.FileName;
            return name == null ? null : name.Trim('"');
        }
    }
}
