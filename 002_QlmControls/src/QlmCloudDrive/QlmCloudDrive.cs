using System;
using System.Threading;
using System.Threading.Tasks;

namespace QlmCloudDrive
{
    /// <summary>
    /// Base of the cloud drives: reads and writes files and reports download progress.
    /// </summary>
    public abstract class QlmCloudDrive
    {
        // Handlers, raised by the drives themselves, so these are delegates rather than events.
        /// <summary>
        /// Raised after each block of a download
        /// </summary>
        public EventHandler<CloudDriveEventArgs> DownloadProgress;

        /// <summary>
        /// Raised when a download has read its last block
        /// </summary>
        public EventHandler<CloudDriveEventArgs> CompleteProgress;

        public abstract Task<bool> WriteTextFileAsync(string filename, string folder, string xmlContent);
        public abstract Task<bool> WriteBinaryFileAsync(string filename, string folder, byte[] content);
        public abstract Task<string> ReadTextAsync(string filename);
        public abstract Task<byte[]> ReadBinaryAsync(string filename);
        public abstract Task<byte[]> ReadBytesFromUrlAsync(string url);
        public abstract QlmCloudFileInfo GetFileInfo(string url);
        public abstract string GetFileUrl(string url);

        /// <summary>
        /// Download the file at the specified URL
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>File content</returns>
        public Task<byte[]> DownloadFileAsync(string url)
        {
            return ReadBytesFromUrlAsync(url);
        }

        /// <summary>
        /// Gives the other threads (the progress display) a turn between two blocks of a download
        /// </summary>
        /// <param name="bytesTransferred">Bytes read so far</param>
        protected void WaitTask(long bytesTransferred)
        {
            Thread.Sleep(0);
        }
    }

    /// <summary>
    /// Name and size of a cloud file
    /// </summary>
    public class QlmCloudFileInfo
    {
        public string FileName;
        public long FileLength;
    }

    /// <summary>
    /// Progress of a cloud drive download
    /// </summary>
    public class CloudDriveEventArgs : EventArgs
    {
        public long BytesTransferred;
        public string Message;
        public string FileName;
    }
}
