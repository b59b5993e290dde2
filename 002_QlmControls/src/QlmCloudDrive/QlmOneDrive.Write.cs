extern alias GraphV4;
using GraphV4::Microsoft.Graph;
using System;
using System.IO;
using System.Threading.Tasks;

namespace QlmCloudDrive
{
    /// <summary>
    /// QlmOneDrive Write
    /// </summary>
    public partial class QlmOneDrive : QlmCloudDrive
    {
        #region Public Methods
        /// <summary>
        /// Asynchronously write XML data to the cloud
        /// </summary>
        /// <param name="filename">XML filename</param>
        /// <param name="folder">XML folder</param>
        /// <param name="xmlContent">XML content</param>
        /// <returns>True if succeeded</returns>
        public override async Task<bool> WriteTextFileAsync(string filename, string folder, string xmlContent)
        {
            if (authResult == null)
            {
                throw new InvalidOperationException();
            }
            // The content is staged as a local file. It is written and read back at the same
            // path, resolved against the working directory for a relative filename.
            System.IO.File.WriteAllText(filename, xmlContent);
            string localPath = Path.GetFullPath(filename);
            // Only the file-name part is escaped; the folder is inserted as given.
            string itemPath = string.Concat(StringResolver.GetString(6372), folder, StringResolver.GetString(6372), Uri.EscapeDataString(Path.GetFileName(filename)));
            DelegateAuthenticationProvider provider = new DelegateAuthenticationProvider(OnAuthenticateRequestAsync);
            var graphClient = new GraphServiceClient(abCloudDrive_cs.QCDST("yB<]\\t\u000F\u0006IGJz\u0006UUSXMST{KIT", "\u0002\t(!/ \u0017d-9,!'.-:1A7/E<61/+i\u007f\u0016zYYN-/IZ_\\"), provider);
            System.IO.Stream stream = new MemoryStream(System.IO.File.ReadAllBytes(localPath));
            // This is a single-request content upload that replaces an existing item at the same
            // path. A failure throws before the temporary file is deleted.
            await graphClient.Drive.Root.ItemWithPath(itemPath).Content.Request().PutAsync<DriveItem>(stream);
            try
            {
                // Deleting the temporary file is best effort; success is reported from the upload
                // alone.
                System.IO.File.Delete(filename);
            }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
            {
            }
            return true;
        }

        /// <summary>
        /// Asynchronously write binary file to the cloud
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="folder">Folder</param>
        /// <param name="content">File content</param>
        /// <returns>True if succeeded</returns>
        public override async Task<bool> WriteBinaryFileAsync(string filename, string folder, byte[] content)
        {
            if (authResult == null)
            {
                throw new InvalidOperationException();
            }
            // The bytes are staged locally and read back from the same path.
            System.IO.File.WriteAllBytes(filename, content);
            string localPath = Path.GetFullPath(filename);
            // The folder is inserted unescaped; only the file name is escaped.
            string itemPath = string.Concat(StringResolver.GetString(7134), folder, StringResolver.GetString(7134), Uri.EscapeDataString(Path.GetFileName(filename)));
            DelegateAuthenticationProvider provider = new DelegateAuthenticationProvider(OnAuthenticateRequestAsync2);
            var graphClient = new GraphServiceClient(abCloudDrive_cs.QCDST("\u0006px", "MNOELlka,<;87<578"), provider);
            System.IO.Stream stream = new MemoryStream(System.IO.File.ReadAllBytes(localPath));
            // An upload failure throws here and leaves the staged file in place.
            await graphClient.Drive.Root.ItemWithPath(itemPath).Content.Request().PutAsync<DriveItem>(stream);
            try
            {
                // Cleanup errors are ignored, and true is returned once the upload succeeds.
                System.IO.File.Delete(filename);
            }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
            {
            }
            return true;
        }
        #endregion
    }
}
