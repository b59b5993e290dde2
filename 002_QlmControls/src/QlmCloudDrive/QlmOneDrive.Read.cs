/*
 * Downloads OneDrive content for QlmOneDrive in two ways. GetFileUrl and GetFileInfo turn an
 * address into a shares-style request URI: sharing links go through EncodeSharingUrl and other
 * addresses through OneDriveAccessItem. GetFileInfo then uses only the response headers to learn
 * the name and length. ReadBytesFromUrlAsync uses that length to split the download into ranged
 * GET requests. ReadBinaryAsync and ReadTextAsync instead find a file by name among the drive
 * root's children through Microsoft Graph, sending authResult's access token in the Authorization
 * header, and fetch its download address in 1024-byte ranges. Every chunk is appended to a memory
 * stream and raises DownloadProgress, or CompleteProgress once the running total reaches the size,
 * and then WaitTask runs.
 */
extern alias GraphV4;
using GraphV4::Microsoft.Graph;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace QlmCloudDrive
{
    /// <summary>
    /// QlmOneDrive Read
    /// </summary>
    public partial class QlmOneDrive : QlmCloudDrive
    {
        #region Public Methods
        /// <summary>
        /// Get file URL
        /// </summary>
        /// <param name="url">URL relative to the base folder</param>
        /// <returns>File URL</returns>
        public override string GetFileUrl(string url)
        {
            // Sharing links are re-encoded by EncodeSharingUrl and returned without the base64
            // step; any other string is treated as a link and encoded below.
            if (IsSharingUrl(url))
            {
                return EncodeSharingUrl(url);
            }

            // Builds the shares token: UTF-8 bytes go to base64, the padding is stripped, '/'
            // becomes '_' and '+' becomes '-', and the result is prefixed with "u!". For example,
            // "a" encodes to "YQ==", which becomes "u!YQ".
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(url));
            string token = "u!" + encoded.TrimEnd('=').Replace('/', '_').Replace('+', '-');
            // The token goes into the shares endpoint's root/content path, which returns the
            // item's content rather than its metadata.
            return string.Format("https://api.onedrive.com/v1.0/shares/{0}/root/content", token); // download
        }

        /// <summary>
        /// Get cloud file info
        /// </summary>
        /// <param name="url">URL relative to the base folder</param>
        /// <returns>Cloud file info</returns>
        public override QlmCloudFileInfo GetFileInfo(string url)
        {
            // Any field the response headers do not supply keeps its default value.
            QlmCloudFileInfo info = new QlmCloudFileInfo();
            // Uses the same u! shares encoding as GetFileUrl, but through OneDriveAccessItem,
            // which falls back to EncodeSharingUrl if the encoding throws.
            string uri = OneDriveAccessItem(url);
            WebClient webClient = new WebClient();
            try
            {
                System.IO.Stream? stream = null;
                try
                {
                    // An extra request header is set before the request is sent; its name and
                    // value are resolved at run time.
                    webClient.Headers.Add(abCloudDrive_cs.QCDST("\u0001\u0012\u0011\u0016\t\u0007I\u0011\u000D\u0016H\u001A\n\r", "1??;T+}~aQZ"), abCloudDrive_cs.QCDST("\"\u0006!\u001C\u0018\u0017\u001F\u001A\x1FCTIOIGITQAD\\YZ\\YF\\`\u0005\betihR9S@HQKMQ_G[BMS[TWLOOJNSK^]XBDNB=", "C54QA;roinafclHHPJKMU[WTZPLFHKBBIKSH@DBJ7[TTJXTU\\HJ[NOFFSBLKTXIELGEVBHZabbfJAFIYCAZWYF;?7B:>F<9<AJGTK<SMASS4:;T~;}:KJ37YH*E"));
                    // OpenRead sends the request and throws on a failed response. Only the headers
                    // are used: the body stream is closed unread in the finally block.
                    stream = webClient.OpenRead(uri);
                    WebHeaderCollection hdrs = webClient.ResponseHeaders;
                    // Two response headers are read; a missing header gives null and leaves the
                    // matching field unset.
                    var nameString = hdrs.Get(abCloudDrive_cs.QCDST("\u001F\u000E\u0014\u000E/\u0005\u0011\u001B\u0016\u0010\u0006H\u001A\n\r", "EZpg\\;iohfu"));
                    var sizeString = hdrs.Get(abCloudDrive_cs.QCDST("\u0007\u0016\u0015\u0011\u0015\u0010IOB\t\u0018\r", "\u000E0ad'\u0012$/-s8"));
                    if (!string.IsNullOrEmpty(nameString))
                    {
                        info.FileName = FileNameFromHeader(nameString);
                    }
                    if (!string.IsNullOrEmpty(sizeString))
                    {
                        // long.Parse throws on a non-numeric value, and that exception lands in
                        // the catch below.
                        info.FileLength = long.Parse(sizeString);
                    }
                    // When the headers gave no name, a sharing link still yields one from its path
                    // segments.
                    if (string.IsNullOrEmpty(info.FileName))
                    {
                        if (IsSharingUrl(url))
                        {
                            info.FileName = SharingUrlFileName(url);
                        }
                    }
                }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
                catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
                {
                    // A failed request on a sharing link is not treated as an error. The name
                    // comes from the URL and the length is set to 0, which makes
                    // ReadBytesFromUrlAsync switch to fixed-size chunks.
                    if (IsSharingUrl(url))
                    {
                        info.FileName = SharingUrlFileName(url);
                        info.FileLength = 0;
                    }
                    else
                    {
                        // Any other address has no name to fall back on: the error goes to the
                        // caller, which would otherwise download the error reply as the file.
                        throw;
                    }
                }
                finally
                {
                    if (stream != null)
                    {
                        QlmLicenseLib.QlmLibraryUtil.ExtractStreamClose(stream);
                    }
                }
            }
            finally
            {
                if (webClient != null)
                {
                    webClient.Dispose();
                }
            }
            return info;
        }

        /// <summary>
        /// Read binary cloud file from the specified URL
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>Binary content</returns>
        public override async Task<byte[]> ReadBytesFromUrlAsync(string url)
        {
            // downloaded is the start offset of the next range and grows by blockSize after each
            // chunk.
            long downloaded = 0;
            // A whole request is sent first only to learn the length; if it fails on a non-sharing
            // URL, the exception propagates out of this method.
            QlmCloudFileInfo info = GetFileInfo(url);
            long blockSize = 0;
            int nwrites = -1;
            int leftover = -1;
            if (info.FileLength > 0)
            {
                // A known length is split into five ranges plus a remainder chunk. For 23 bytes,
                // blockSize is 4, nwrites is 5 and leftover is 3, so a sixth request fetches bytes
                // 20 to 22.
                blockSize = info.FileLength / 5; // 5 chunk downloads
                if (blockSize == 0)
                {
                    // A file shorter than five bytes makes blockSize 0, so it is reset to 5 MiB
                    // before the division below. For 3 bytes, nwrites is 0 and leftover is 3, so a
                    // single request for bytes 0 to 2 follows.
                    blockSize = 5242880;
                }
                nwrites = Convert.ToInt32(info.FileLength / blockSize);
                leftover = Convert.ToInt32(info.FileLength % blockSize);
                if (leftover > 0)
                {
                    nwrites++;
                }
            }
            else
            {
                // With an unknown length, the loop is capped at 1000 requests of 5 MiB each and
                // relies on a short read to stop early.
                nwrites = 1000;
                blockSize = 5242880;
            }
            string uri = OneDriveAccessItem(url);
            using (MemoryStream memory = new MemoryStream())
            {
                for (int h = 0; h < nwrites; h++)
                {
                    // Only the last request shrinks to the remainder. When the length divides
                    // evenly, leftover is 0 and the last block keeps the full size.
                    if (h == nwrites - 1)
                    {
                        if (leftover != 0)
                        {
                            blockSize = leftover;
                        }
                    }

                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
                    // Range bounds are inclusive, so this requests the blockSize bytes from
                    // downloaded to downloaded + blockSize - 1.
                    request.Headers.Range = new RangeHeaderValue(downloaded, blockSize + downloaded - 1);
                    HttpResponseMessage response = await new HttpClient().SendAsync(request);
                    using (System.IO.Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        // The buffer is sized to the requested range. Reading repeats until the
                        // stream ends, because one Read may return fewer bytes than asked for.
                        byte[] buf = new byte[blockSize];
                        int total = 0;
                        int read;
                        do
                        {
                            read = stream.Read(buf, 0, buf.Length);
                            total += read;
                            if (read > 0)
                            {
                                memory.Write(buf, 0, read);
                            }
                            else if (total < blockSize)
                            {
                                // A response that ends before filling its range marks this chunk
                                // as the last one: with nwrites set to h, the loop condition fails
                                // on the next pass.
                                nwrites = h;
                            }
                        }
                        while (read > 0);
                    }

                    // Advances by the requested size, not by the bytes actually read, so after a
                    // short final chunk the progress count can exceed the bytes stored.
                    downloaded += blockSize;
                    int progress = Convert.ToInt32(downloaded);
                    // When FileLength is 0, this comparison holds on every chunk, so each chunk
                    // raises CompleteProgress instead of DownloadProgress.
                    if (progress >= info.FileLength)
                    {
                        CloudDriveEventArgs args = new CloudDriveEventArgs();
                        args.BytesTransferred = progress;
                        args.Message = abCloudDrive_cs.QCDST("xu{t", "W_+\"+\"X");
                        if (CompleteProgress != null)
                        {
                            CompleteProgress(this, args);
                        }
                    }
                    else
                    {
                        CloudDriveEventArgs args = new CloudDriveEventArgs();
                        args.BytesTransferred = progress;
                        args.Message = "Download";
                        if (DownloadProgress != null)
                        {
                            DownloadProgress(this, args);
                        }
                    }
                    // WaitTask receives the running total after each chunk, before the next
                    // request is sent.
                    WaitTask(downloaded);
                }
                // The bytes come back concatenated in request order.
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Asynchronously read binary file from OneDrive cloud
        /// </summary>
        /// <param name="filename">Binary filename</param>
        /// <returns>Binary file content</returns>
        public override async Task<byte[]> ReadBinaryAsync(string filename)
        {
            // Uses fixed 1024-byte ranges. For 2500 bytes, nwrites is 2 plus 1 for the leftover of
            // 452, giving ranges 0-1023, 1024-2047 and 2048-2499.
            long blockSize = 1024;
            long downloaded = 0;
            DelegateAuthenticationProvider? provider = null;
            // Without authResult no provider is created, and the Graph client receives null for
            // it.
            if (authResult != null)
            {
                provider = new DelegateAuthenticationProvider(requestMessage =>
                {
                    // The token is read when each request is sent, so it reflects authResult at
                    // that moment.
                    string accessToken = authResult.AccessToken;
                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue(StringResolver.GetString(291), accessToken);
                    return Task.FromResult(0);
                });
            }
            var graphClient = new GraphServiceClient(abCloudDrive_cs.QCDST("sashi+\u0002\u0000\u0002\u0007\u0002\r\u0003/\u000E\t\t<\u0010\r\u0010\u0003\u0003C", "csfu[I]n`nbc"), provider);
            // Only the root's direct children are searched, comparing filename with each item Name
            // for exact equality; the first match wins.
            var item = graphClient.Me.Drive.Root.Children.Request().GetAsync().Result.ToList().FirstOrDefault(o => o.Name == filename);
            if (item == null)
            {
                throw new System.Exception(abCloudDrive_cs.QCDST("F[Y \u0011x`K.\u007F7[\t~cDMBDC\u0013\u0002@OF\u0011\u001F\\\u0011\u001B\u001F\u0011fx}\u000Ex|{vxseP{W\u0001\n,;\u0018x", "+*==B\"TMOXSb!?@VTAOUOOQFPJ=MOHjKMK;;G"));
            }

            // Fetches the full item by its Id. The download address is read from AdditionalData
            // under a key resolved at run time, and it is cast to string for every ranged request.
            var driveItem = graphClient.Me.Drive.Items[item.Id].Request().GetAsync().Result;
            driveItem.AdditionalData.TryGetValue(StringResolver.GetString(11136), out object downloadUrl);
            // Size.Value throws InvalidOperationException if the item reports no size.
            long size = driveItem.Size.Value;
            // A size of 0 leaves nwrites at 0, so no request is made and an empty array is
            // returned.
            int nwrites = Convert.ToInt32(size / blockSize);
            int leftover = Convert.ToInt32(size % blockSize);
            if (leftover > 0)
            {
                nwrites++;
            }
            using (MemoryStream memory = new MemoryStream())
            {
                for (int h = 0; h < nwrites; h++)
                {
                    if (h == nwrites - 1)
                    {
                        if (leftover != 0)
                        {
                            blockSize = leftover;
                        }
                    }
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, (string)downloadUrl);
                    request.Headers.Range = new RangeHeaderValue(downloaded, blockSize + downloaded - 1);
                    HttpResponseMessage response = await new HttpClient().SendAsync(request);
                    using (System.IO.Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        byte[] buf = new byte[blockSize];
                        int read;
                        do
                        {
                            read = stream.Read(buf, 0, buf.Length);
                            if (read > 0)
                            {
                                memory.Write(buf, 0, read);
                            }
                        }
                        while (read > 0);
                    }
                    // Adding the block size keeps each range contiguous with the previous one;
                    // only the last block can be shorter.
                    downloaded += blockSize;
                    var progress = Convert.ToInt32(downloaded);
                    if (progress >= size)
                    {
                        CloudDriveEventArgs args = new CloudDriveEventArgs();
                        args.BytesTransferred = progress;
                        args.Message = abCloudDrive_cs.QCDST("\u0002\u000D\u0017\f", "ciocjklln");
                        // The event arguments carry the file name here, which
                        // ReadBytesFromUrlAsync does not set.
                        args.FileName = filename;
                        if (CompleteProgress != null)
                        {
                            CompleteProgress(this, args);
                        }
                    }
                    else
                    {
                        CloudDriveEventArgs args = new CloudDriveEventArgs();
                        args.BytesTransferred = progress;
                        args.Message = abCloudDrive_cs.QCDST("se~x\u0018\u0013r \u000F", "QCRRW{k{d");
                        args.FileName = filename;
                        if (DownloadProgress != null)
                        {
                            DownloadProgress(this, args);
                        }
                    }
                    WaitTask(downloaded);
                }
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Read text file from the cloud with OneDrive
        /// </summary>
        /// <param name="filename">Path and name of the cloud file</param>
        /// <returns>Text string</returns>
        public override async Task<string> ReadTextAsync(string filename)
        {
            // Ranges follow the same 1024-byte scheme as ReadBinaryAsync.
            long blockSize = 1024;
            long downloaded = 0;
            if (authResult == null)
            {
                // Unlike ReadBinaryAsync, a missing authResult stops the call here, before any
                // Graph request is made.
                throw new InvalidOperationException();
            }
            DelegateAuthenticationProvider provider = new DelegateAuthenticationProvider(requestMessage =>
            {
                string accessToken = authResult.AccessToken;
                requestMessage.Headers.Authorization = new AuthenticationHeaderValue(StringResolver.GetString(14930), accessToken);
                return Task.FromResult(0);
            });
            var graphClient = new GraphServiceClient(abCloudDrive_cs.QCDST("nrni$8~\u007f\u007f{j}W{{z}{vwT{mx}Wmwz~", "\u001C%'5E\u0011\u0015\u00113\u00104\u0010\u0014\u0012\u0012@<("), provider);
            var item = graphClient.Me.Drive.Root.Children.Request().GetAsync().Result.ToList().FirstOrDefault(o => o.Name == filename);
            if (item == null)
            {
                throw new System.Exception(StringResolver.GetString(9392));
            }
            var driveItem = graphClient.Me.Drive.Items[item.Id].Request().GetAsync().Result;
            // The download address comes from AdditionalData under a key resolved at run time.
            driveItem.AdditionalData.TryGetValue(StringResolver.GetString(9593), out object downloadUrl);
            var size = driveItem.Size.Value;
            var nwrites = Convert.ToInt32(size / blockSize);
            var leftover = Convert.ToInt32(size % blockSize);
            if (leftover > 0)
            {
                nwrites++;
            }
            using (MemoryStream content = new MemoryStream())
            {
                for (int h = 0; h < nwrites; h++)
                {
                    if (h == nwrites - 1)
                    {
                        if (leftover != 0)
                        {
                            blockSize = leftover;
                        }
                    }
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, (string)downloadUrl);
                    request.Headers.Range = new RangeHeaderValue(downloaded, blockSize + downloaded - 1);
                    HttpResponseMessage response = await new HttpClient().SendAsync(request);
                    using (System.IO.Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        byte[] buf = new byte[blockSize];
                        int read;
                        do
                        {
                            read = stream.Read(buf, 0, buf.Length);
                            if (read > 0)
                            {
                                content.Write(buf, 0, read);
                            }
                        }
                        while (read > 0);
                    }
                    downloaded += blockSize;
                    // percent holds the number of bytes downloaded so far, not a percentage.
                    var percent = Convert.ToInt32(downloaded);
                    if (percent >= size)
                    {
                        CloudDriveEventArgs args = new CloudDriveEventArgs();
                        args.BytesTransferred = percent;
                        args.Message = abCloudDrive_cs.QCDST("运凮结", "円助冾");
                        args.FileName = filename;
                        if (CompleteProgress != null)
                        {
                             CompleteProgress(this, args);
                        }
                    }
                    else
                    {
                        CloudDriveEventArgs args = new CloudDriveEventArgs();
                        args.BytesTransferred = percent;
                        args.Message = abCloudDrive_cs.QCDST("3449E@G", "VVEEUU!");
                        args.FileName = filename;
                        if (DownloadProgress != null)
                        {
                            DownloadProgress(this, args);
                        }
                    }
                    WaitTask(downloaded);
                }
                // Decoding once after all chunks are joined keeps intact any multi-byte UTF-8
                // character that straddles a 1024-byte boundary.
                return Encoding.UTF8.GetString(content.ToArray());
            }
        }
        #endregion
    }
}
