using System;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Services;
using Google.Apis.Upload;
using System.Threading.Tasks;
using File = Google.Apis.Drive.v3.Data.File;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Google.Apis.Download;

namespace QlmCloudDrive
{
  /// <summary>
  /// A .NET wrapper for the Google Drive API.
  /// </summary>
  public class QlmGoogleDrive : QlmCloudDrive
  {
    ServiceAccountCredential mCredential = null;
    string mAppName;

    /// <summary>
    /// The public name of the Web App hosted in the Google Developer Console.
    /// This is for the benefit of the end-user during the authentication phase.
    /// </summary>
    public string AppName
    {
      get { return mAppName; }
      set { mAppName = value; }
    }

    /// <summary>
    /// Class consructor
    /// </summary>
    public QlmGoogleDrive()
    {
    }

    /// <summary>
    /// Setup the cloud object.
    /// </summary>
    /// <param name="appName">The name associated with your web app. This should correspond with the Project name as recorded in the Google Console.</param>
    /// <param name="keyFilePath">The local path or the URL of the service account key file.</param>
    /// <param name="serviceAccountEmail">This is an email address that will be allowed access to your Google drive.</param>
    public void Initialize(string appName, string keyFilePath, string serviceAccountEmail)
    {
      // relevant scopes for the Google Drive API. We only use Drive on this occasion.
      string[] scopes = {
        DriveService.Scope.Drive 
      };

      // Without a key path or account email the credential stays null, and later calls run with no
      // credential.
      if (string.IsNullOrEmpty(keyFilePath) || string.IsNullOrEmpty(serviceAccountEmail))
        return;

      mAppName = appName;

      // Environment variables such as %APPDATA% are expanded before the path is checked, so either
      // form is accepted.
      keyFilePath = Environment.ExpandEnvironmentVariables(keyFilePath);

      byte[] certificateBytes = null;
      if (IsLocalFile(keyFilePath))
      {
        // the key file is stored locally
        if (System.IO.File.Exists(keyFilePath))
        {
          certificateBytes = System.IO.File.ReadAllBytes(keyFilePath);
        }
      }
      else
      {
        // the key file is located at a URL
        certificateBytes = DownloadBytes(keyFilePath);
      }

      // The key file must be a PKCS#12 certificate protected by this password; X509Certificate2
      // throws if certificateBytes is null because the local file was missing.
      X509Certificate2 certificate = new X509Certificate2(
        certificateBytes,
        "notasecret",
        X509KeyStorageFlags.Exportable
        );

      mCredential = new ServiceAccountCredential(
        new ServiceAccountCredential.Initializer(serviceAccountEmail)
        {
          Scopes = scopes
        }.FromCertificate(certificate));
    }

    /// <summary>
    /// Downloads the bytes located at the specified URL.
    /// </summary>
    /// <param name="url">The URL to download.</param>
    /// <returns>The downloaded bytes.</returns>
    private byte[] DownloadBytes(string url)
    {
      return new WebClient().DownloadData(new Uri(url));
    }

    /// <summary>
    /// Write an XML file to Google Drive.
    /// </summary>
    /// <param name="filename">The filename of the file to be written to Google Drive.</param>
    /// <param name="folder">The target folder of the file</param>
    /// <param name="xmlContent">The content of the file, as a string.</param>
    /// <returns>The async task which can be awaited from a referencing method - the result will indicate if the write was a success.</returns>
    public override async Task<bool> WriteTextFileAsync(string filename, string folder, string xmlContent)
    {
      try
      {
        var initializer = new BaseClientService.Initializer();
        initializer.HttpClientInitializer = mCredential;
        initializer.ApplicationName = AppName;

        var service = new DriveService(initializer);

        // the content is written to a local file
        System.IO.File.WriteAllText(filename, xmlContent);
        // The file is written and reopened relative to the current directory, so both paths agree.
        string tempPath = Path.GetFullPath(filename);

        // associate the data with a new file descriptor
        var file = new File();
        file.Name = Path.GetFileName(filename);
        // The MIME type is guessed from the file extension, and that same type is sent as the
        // upload content type.
        file.MimeType = MimeKit.MimeTypes.GetMimeType(tempPath);
        // folder must be a Drive folder id, since Parents takes ids rather than paths.
        file.Parents = new List<string>() { folder };

        bool uploaded = false;
        // open the local file for the upload
        using (var stream = new System.IO.FileStream(tempPath, System.IO.FileMode.Open))
        {
          var request = service.Files.Create(file, stream, file.MimeType);
          // Only the new file's id is asked for in the response; false is returned if the upload
          // did not complete.
          request.Fields = "id";

          // upload the file
          var upload = await request.UploadAsync();
          uploaded = upload.Status == UploadStatus.Completed;
        }
        // A failure to delete the local copy is ignored so that a completed upload still reports
        // success.
        try
        {
          // delete the temp file
          System.IO.File.Delete(filename);
        }
        catch
        {
        }

        return uploaded;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Write an arbitray binary file to Google Drive.
    /// </summary>
    /// <param name="filename">The filename of the file to be written.</param>
    /// <param name="folder">The destination folder, as a path.</param>
    /// <param name="content">The bytes of the file</param>
    /// <returns>The async task which can be awaited from a referencing method - the result will indicate if the write was a success.</returns>
    public override async Task<bool> WriteBinaryFileAsync(string filename, string folder, byte[] content)
    {
      try
      {
        // create a new service using our credentials and specifed app name from Google Console
        var initializer = new BaseClientService.Initializer();
        initializer.HttpClientInitializer = mCredential;
        initializer.ApplicationName = AppName;

        var service = new DriveService(initializer);

        // the content is written to a local file
        System.IO.File.WriteAllBytes(filename, content);
        // The temp file is written and read relative to the current directory.
        string tempPath = Path.GetFullPath(filename);

        // associate the data with a new file descriptor
        var file = new File();
        file.Name = Path.GetFileName(filename);
        file.MimeType = MimeKit.MimeTypes.GetMimeType(tempPath);
        // folder must be a Drive folder id.
        file.Parents = new List<string>() { folder };

        bool uploaded = false;
        // open the local file for the upload
        using (var stream = new System.IO.FileStream(tempPath, System.IO.FileMode.Open))
        {
          var request = service.Files.Create(file, stream, file.MimeType);
          request.Fields = "id";

          // upload the file
          var upload = await request.UploadAsync();
          uploaded = upload.Status == UploadStatus.Completed;
        }
        try
        {
          // delete the temp file
          System.IO.File.Delete(filename);
        }
        catch (Exception)
        {
        }

        return uploaded;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Read a text file from Google Drive.
    /// </summary>
    /// <param name="filename">The filename of the file to be read.</param>
    /// <returns>The file content, as a string.</returns>
    public override async Task<string> ReadTextAsync(string filename)
    {
      try
      {
        var initializer = new BaseClientService.Initializer();
        initializer.HttpClientInitializer = mCredential;
        initializer.ApplicationName = AppName;

        var service = new DriveService(initializer);

        // determine if the file exists (list files which have the specified filename
        // and which are not in the trash)
        var files = await ListAllFilesAsync(service);
        // Every page of Files.List is searched; trashed files are skipped, and a null
        // Trashed counts as not trashed.
        var existingItem = files.Where(f => f.Name == filename && !(f.Trashed ?? false)).ToList();

        // if the file exists, take the first matching file descriptor
        // and download the file data using its id.
        if (existingItem.Count > 0)
        {
          foreach (var item in existingItem)
          {
            // Encoding.Default on .NET 6 is UTF-8, so content is decoded as UTF-8 whatever the
            // stored file used.
            var encoding = Encoding.Default;
            var file = await DownloadFileBytes(service, item.Id, filename);
            return encoding.GetString(file);
          }
          return "";
        }
        else
        {
          throw new Exception("Can't find that file");
        }
      }
      catch(Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Read a file from Google Drive.
    /// </summary>
    /// <param name="filename">The filename of the file to be read.</param>
    /// <returns>The bytes of the file.</returns>
    public override async Task<byte[]> ReadBinaryAsync(string filename)
    {
      try
      {
        var initializer = new BaseClientService.Initializer();
        initializer.HttpClientInitializer = mCredential;
        initializer.ApplicationName = AppName;

        var service = new DriveService(initializer);

        string fileId = string.Empty;
        // new Uri throws for a bare file name that is not an absolute URI; that exception goes to
        // the caller rather than falling through to the name lookup.
        if (!new Uri(filename).IsFile)
        {
          fileId = FilenameFromUrl(filename);
        }

        // An empty id means a local path or a link without an id, so the file is found by name
        // among the listed files.
        if (string.IsNullOrEmpty(fileId))
        {
          var fileStream = new MemoryStream();

          // list files which have the specified filename and which are not in the trash
          var files = await ListAllFilesAsync(service);
          // Every page returned by Files.List is searched.
          var existingItem = files.Where(f => f.Name == filename && !(f.Trashed ?? false)).ToList();
          if (existingItem.Count <= 0)
          {
            throw new Exception("Can't find that file");
          }

          // The loop returns on its first pass; with duplicate names, the first match in list
          // order wins.
          foreach (var item in existingItem)
          {
            return await DownloadFileBytes(service, item.Id, filename);
          }
          return fileStream.ToArray();
        }
        else
        {
          var file = await DownloadFileBytes(service, fileId, null);
          return file;
        }
      }
      catch(Exception ms)
      {
        throw ms;
      }
    }

    /// <summary>
    /// Get the file id from a specified URL.
    /// </summary>
    /// <param name="url">The URL of the file.</param>
    /// <returns>The id that corresponds with the file.</returns>
    private string FilenameFromUrl(string url)
    {
      // The match is "/d/<id>" and only the id group is taken.
      var result = new Regex(@"/d/(?<id>[^/]+)", RegexOptions.IgnoreCase).Match(url).Groups["id"].Value;
      // No "/d/" segment, so the id is taken from an "id=" query parameter; new Uri throws here
      // for a string that is not an absolute URI.
      if (string.IsNullOrEmpty(result))
      {
        // fallback, for serviceAccountCredential downloads
        var query = System.Web.HttpUtility.ParseQueryString(new Uri(url).Query);
        try
        {
          result = query.Get("id");
        }
        catch { }
      }
      return result;

    }

    /// <summary>
    /// Reads bytes from a specified URL using an async operation.
    /// </summary>
    /// <param name="url">The URL location.</param>
    /// <returns>The downloaded bytes.</returns>
    public override async Task<byte[]> ReadBytesFromUrlAsync(string url)
    {
      try
      {
        var fileName = FilenameFromUrl(url);

        var initializer = new BaseClientService.Initializer();

        initializer.HttpClientInitializer = mCredential;
        initializer.ApplicationName = AppName;

        var service = new DriveService(initializer);

        return await DownloadFileBytes(service, fileName, null);
      }
      catch(Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Retrieves file information from a given URL.
    /// </summary>
    /// <param name="url">The URL</param>
    /// <returns>The file information.</returns>
    public override QlmCloudFileInfo GetFileInfo(string url)
    {
      QlmCloudFileInfo result = new QlmCloudFileInfo();

      try
      {
        var initializer = new BaseClientService.Initializer();

        initializer.HttpClientInitializer = mCredential;
        initializer.ApplicationName = AppName;

        var service = new DriveService(initializer);

        var filename = FilenameFromUrl(url);
        if (!string.IsNullOrEmpty(filename))
        {
          // The value parsed from the URL is a Drive file id, not a name.
          var fileReq = service.Files.Get(filename);
          if (fileReq != null)
          {
            // Size is the only field read below besides name; Drive leaves it null for native Docs
            // files, which yields a length of 0.
            fileReq.Fields = "id, name, description, exportLink, fileExtension, mimeType, size, webContentLink, webViewLink";

            // wait for the service response
            var fileResp = fileReq.Execute();

            // set all the referenced file fields
            if (fileResp != null)
            {
              result.FileName = fileResp.Name;
              long? size = fileResp.Size;
              result.FileLength = size.GetValueOrDefault();
            }
          }
        }
      }
      catch
      {
      }

      return result;
    }

    /// <summary>
    /// Returns the file url.
    /// </summary>
    /// <param name="url">The file url.</param>
    /// <returns>The url.</returns>
    public override string GetFileUrl(string url)
    {
      return url;
    }

    /// <summary>
    /// Reads bytes from a public Url (as one operation stage)
    /// </summary>
    /// <param name="url">The Url to read.</param>
    /// <returns>The downloaded bytes.</returns>
    public async Task<byte[]> ReadBytesFromPublicUrlAsync(string url)
    {
      try
      {
        long byteOffset = 0;

        // get the file information from the Url to determine total number of bytes to download
        QlmCloudFileInfo fileInfo = GetFileInfo(url);

        long chunkSize = 0;
        int fileLength = -1;
        int remainder = -1;

        if (fileInfo.FileLength > 0)
        {
          // the file is read in five chunks
          chunkSize = fileInfo.FileLength / 5;
          // A file shorter than five bytes would give a zero chunk size and a divide by zero
          // below, so it falls back to 5 MiB, and one request covers it.
          if (chunkSize == 0)
            chunkSize = 5242880;

          fileLength = Convert.ToInt32(fileInfo.FileLength / chunkSize);
          remainder = Convert.ToInt32(fileInfo.FileLength % chunkSize);
          if (remainder > 0)
            fileLength++;
        }
        else
        {
          // When the size cannot be read, this is an upper bound on passes; the empty-read check
          // inside the loop ends it sooner.
          fileLength = 1000;
          chunkSize = 1024 * 1024 * 5;
        }

        // this is the full path of the file we wish to read
        string fileUrl = GetFileUrl(url);

        using (var fileStream = new MemoryStream())
        {
          for (int offset = 0; offset < fileLength; offset++)
          {
            // Only the final pass shrinks the chunk, to the leftover bytes; with remainder 0 or -1
            // the chunk size stays as it is.
            if (offset == fileLength - 1)
            {
              if (remainder != 0)
                chunkSize = remainder;
            }

            var request = new HttpRequestMessage(HttpMethod.Get, fileUrl);
            // RangeHeaderValue end is inclusive, so each request asks for chunkSize + 1 bytes; the
            // offset step of chunkSize + 1 below keeps requests from overlapping. Example:
            // chunkSize 100 asks for bytes 0-100, then 101-201.
            request.Headers.Range = new RangeHeaderValue(byteOffset, chunkSize + byteOffset);

            // send the request and wait for the output response
            var response = await new HttpClient().SendAsync(request);
            if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
              break;
            response.EnsureSuccessStatusCode();
            using (Stream stream = await response.Content.ReadAsStreamAsync())
            {
              // The buffer holds chunkSize bytes while the range spans chunkSize + 1, so one chunk
              // may take two reads; the do/while keeps reading until the stream is drained.
              byte[] readBuffer = new byte[chunkSize];

              int bytesRead;
              bool anyRead = false;
              do
              {
                bytesRead = stream.Read(readBuffer, 0, readBuffer.Length);
                if (bytesRead > 0)
                {
                  fileStream.Write(readBuffer, 0, bytesRead);
                  anyRead = true;
                }
                else if (!anyRead)
                  fileLength = offset;

              } while (bytesRead > 0);
            }

            // increment the byte offset for the next request
            byteOffset += chunkSize + 1;

            // byteOffset is one past the last requested byte plus one, so subtracting one gives
            // the count of bytes requested so far. Convert.ToInt32 throws for totals above
            // int.MaxValue.
            int bytesTransferred = Convert.ToInt32(byteOffset - 1);
            // For an unknown size FileLength is 0, so every pass after the first read reports
            // completion rather than progress.
            if (bytesTransferred >= fileInfo.FileLength)
            {
              CloudDriveEventArgs args = new CloudDriveEventArgs();
              args.BytesTransferred = bytesTransferred;
              args.Message = "Last transfer block";
              if (CompleteProgress != null)
                CompleteProgress(this, args);
            }
            else
            {
              CloudDriveEventArgs args = new CloudDriveEventArgs();
              args.BytesTransferred = bytesTransferred;
              args.Message = "Still transferring";
              if (DownloadProgress != null)
                DownloadProgress(this, args);
            }

            Console.Write(byteOffset - 1);
          }

          return fileStream.ToArray();
        }
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Lists the files of the drive, from every page that Files.List returns.
    /// </summary>
    /// <param name="service">The drive service.</param>
    /// <returns>The files.</returns>
    private static async Task<List<File>> ListAllFilesAsync(DriveService service)
    {
      var listRequest = service.Files.List();
      var files = new List<File>();
      do
      {
        var currentItem = await listRequest.ExecuteAsync();
        files.AddRange(currentItem.Files);
        listRequest.PageToken = currentItem.NextPageToken;
      } while (!string.IsNullOrEmpty(listRequest.PageToken));
      return files;
    }

    /// <summary>
    /// Downloads the content of a file from Google Drive and reports the progress.
    /// </summary>
    /// <param name="service">The drive service.</param>
    /// <param name="fileId">The id of the file.</param>
    /// <param name="fileName">The filename reported with the progress.</param>
    /// <returns>The bytes of the file.</returns>
    private async Task<byte[]> DownloadFileBytes(DriveService service, string fileId, string fileName)
    {
      var request = service.Files.Get(fileId);
      // Progress events fire once per 1 MiB chunk.
      request.MediaDownloader.ChunkSize = 1024 * 1024;

      var stream = new MemoryStream();
      // NotStarted and Downloading go to DownloadProgress, and Completed goes to CompleteProgress;
      // Failed raises no event.
      request.MediaDownloader.ProgressChanged += progress =>
      {
        switch (progress.Status)
        {
          case DownloadStatus.NotStarted:
          case DownloadStatus.Downloading:
            {
              CloudDriveEventArgs args = new CloudDriveEventArgs();
              args.BytesTransferred = progress.BytesDownloaded;
              args.Message = progress.Status.ToString();
              args.FileName = fileName;
              if (DownloadProgress != null)
                DownloadProgress(this, args);
              break;
            }
          case DownloadStatus.Completed:
            {
              CloudDriveEventArgs args = new CloudDriveEventArgs();
              args.BytesTransferred = progress.BytesDownloaded;
              args.Message = progress.Status.ToString();
              args.FileName = fileName;
              if (CompleteProgress != null)
                CompleteProgress(this, args);
              break;
            }
        }
      };

      // A failed download raises its exception rather than returning partial or empty bytes.
      var result = await request.DownloadAsync(stream);
      if (result.Status != DownloadStatus.Completed)
        throw result.Exception ?? new Exception("Download failed");
      return stream.ToArray();
    }

    /// <summary>
    /// Determines whether a path refers to a local file.
    /// </summary>
    /// <param name="path">The path or URL.</param>
    /// <returns>True if the path is a local file.</returns>
    private static bool IsLocalFile(string path)
    {
      return new Uri(path).IsFile;
    }
  }
}
