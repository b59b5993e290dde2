/*
 * Shows a borderless dialog with the release notes for a newer version, downloads that version's
 * installer into a folder read from the app settings, and can launch it. Clicking Download checks
 * the URL and then picks a transport. Google Drive, OneDrive and SharePoint URLs go through a
 * cloud drive object, and that object's progress and completion events update the UI. Any other
 * URL goes through a WebClient, which retries before it shows an error. Both paths end by showing
 * the Install button, and localFileName carries the target path from download to install. Install
 * runs a signature and publisher check unless that check is turned off, opens the file through the
 * shell and can end the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using PelreBex;
using QlmCloudDrive;
using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>Dialog form for CheckForUpdates.</summary>
    public partial class QlmCheckForUpdatesFrm : wizardPopupForm
    {
        private const string HTML_VERSION = "*** HTML VERSION ***";
        #region Private Fields

        private bool exitProcessAfterInstall = true;//bool flag indicating this application is exited after a new version is installed (like for Watcher)
        private string latestVersion;
        private string latestVersionUrl;
        private string latestVersionNotes;
        /// <summary>
        /// Full path the installer is written to; it is set in DownloadUpdate, may be renamed after
        /// a web download to the server-offered name, and is the file that Installnow_Click
        /// verifies and launches.
        /// </summary>
        private string localFileName = string.Empty;
        /// <summary>
        /// Holds the text of a failed delete from DeleteLocalFile, which is shown after the
        /// download error once retries run out; it is cleared on each Download click.
        /// </summary>
        private string exceptionMsg = string.Empty;
        /// <summary>
        /// Retries taken after failed web downloads; it is reset to 0 on each Download click and
        /// compared with downloadAttempsMax in update_client_DownloadComplete.
        /// </summary>
        private int downloadAttempts;
        /// <summary>
        /// With 3, one click can make up to four downloads: the first try plus retries when the
        /// count is 0, 1 and 2. The error is shown once the count reaches 3.
        /// </summary>
        private int downloadAttempsMax = 3;
        /// <summary>
        /// Metadata from the cloud drive; its FileName names the local file and its FileLength is
        /// the divisor for cloud progress percentages.
        /// </summary>
        private QlmCloudFileInfo cFileInfo;
        private QlmLicense license;
        /// <summary>
        /// A fresh instance replaces this one on each web download, and DownloadCleanup cancels
        /// whichever instance is current.
        /// </summary>
        private WebClient client = new WebClient();

        private bool verifyUpdateTrust = true;                             //when true the downloaded installer must pass the signature
                                                                           //and publisher check before it is allowed to run
        private string pinnedPublisher = string.Empty;                     //optional text the signer's subject must contain

        #endregion
        #region Method - QlmCheckForUpdatesFrm

        /// <summary>Initializes a new form instance.</summary>
        /// <param name="license">the license manager license the dialog acts on</param>
        /// <param name="latestVersion">the version number of the latest release, formatted as:  v.x.x.x, e.g. "v.9.0.5.152"</param>
        /// <param name="latestVersionUrl">the url of the download for the latest version installer for this product</param>
        /// <param name="latestVersionNotes">the release notes for the latest release</param>
        /// <param name="exitProcessAfterInstall">specifies whether or not this application will be exited after a new version is installed</param>
        public QlmCheckForUpdatesFrm(QlmLicense license, string latestVersion, string latestVersionUrl, string latestVersionNotes, bool exitProcessAfterInstall)
            : this(license, latestVersion, latestVersionUrl, latestVersionNotes, exitProcessAfterInstall, true, string.Empty)
        {
        }

        /// <summary>Initializes a new form instance, optionally verifying the downloaded
        /// installer's signature before it can run.</summary>
        /// <param name="license">the license manager license the dialog acts on</param>
        /// <param name="latestVersion">the version number of the latest release, formatted as:  v.x.x.x</param>
        /// <param name="latestVersionUrl">the url of the download for the latest version installer</param>
        /// <param name="latestVersionNotes">the release notes for the latest release</param>
        /// <param name="exitProcessAfterInstall">specifies whether or not this application will be exited after a new version is installed</param>
        /// <param name="verifyUpdateTrust">when true the downloaded installer's signature and publisher
        /// are verified before it is launched</param>
        /// <param name="pinnedPublisher">optional substring the signer subject must contain</param>
        public QlmCheckForUpdatesFrm(QlmLicense license, string latestVersion, string latestVersionUrl, string latestVersionNotes, bool exitProcessAfterInstall, bool verifyUpdateTrust, string pinnedPublisher)
        {
            this.license = license;
            this.latestVersion = latestVersion;
            this.latestVersionUrl = latestVersionUrl;
            this.latestVersionNotes = latestVersionNotes;
            this.exitProcessAfterInstall = exitProcessAfterInstall;
            this.verifyUpdateTrust = verifyUpdateTrust;
            this.pinnedPublisher = pinnedPublisher;
            InitializeComponent();
            // The browser is made visible and loaded with the release notes as HTML;
            // WebBrowser1_DocumentCompleted later hooks the links in them.
            this.wb.Visible = true;
            ShowHTML(this.wb, latestVersionNotes);
            // The designer captions are replaced here with the localized strings.
            this.lblTitle.Text = kb.lang.QlmLicenseWizardMessages.m123;
            this.btnDownload.Text = kb.lang.QlmLicenseWizardMessages.DownloadButtonText;
            this.btnInstall.Text = kb.lang.QlmLicenseWizardMessages.InstallButtonText;
            this.btnCancel.Text = kb.lang.QlmLicenseWizardMessages.CancelButtonText;
            // Centers the Download button until a download starts and moves it to the left; for
            // example a 707-wide form and a 160-wide button give Left = 273.
            this.btnDownload.Left = (this.Width - this.btnDownload.Width) / 2;
            InitControls(this.pnlScroll, null, this.pnlShadow, this.pnlBase, this.lblTitle);
        }
        #endregion
        #region Properties
        /// <summary>Specifies image to be displayed on the Download button.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownloadImage { get => this.btnDownload.Iconimage; set { if (value != null) this.btnDownload.Iconimage = value; } }
        /// <summary>Specifies image to be displayed on the Install button.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image InstallImage { get => this.btnInstall.Iconimage; set { if (value != null) this.btnInstall.Iconimage = value; } }
        #endregion

        #region EVENTS
        /// <summary>
        /// Cancels any running web download before closing; the cancelled completion then deletes
        /// the partial file.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DownloadCleanup();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DownloadCleanup();
            Close();
        }
        private void DownloadCleanup()
        {//cleanup any async calls
            // IsBusy keeps CancelAsync from being sent when no web download runs. Cloud-drive
            // downloads do not use this client, so this does not stop them.
            if (this.client.IsBusy)
            {
                try { this.client.CancelAsync(); }
                catch { }
            }
        }
        /// <summary>
        /// Keeps the dialog's bottom-right corner on the owner's bottom-right corner whenever it
        /// resizes; with no owner the position is left alone.
        /// </summary>
        private void QlmCheckForUpdatesFrm_Resize(object sender, EventArgs e)
        {
            Form f = this.Owner;
            if (f != null)
            {
                this.Left = f.Right - this.Width;
                this.Top = f.Bottom - this.Height;
            }
        }

        /// <summary>
        /// Each click starts a new retry count and error text, and asks before overwriting an
        /// existing file; retries pass false so that prompt is not shown again.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            this.downloadAttempts = 0;
            this.exceptionMsg = string.Empty;
            DownloadUpdate(true);
        }

        /// <summary>
        /// Runs for web downloads only. It shows kilobytes received until the percentage reaches
        /// 100, then shows the completion status.
        /// </summary>
        private void update_client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                this.QlmPgBar1.Value = e.ProgressPercentage;
                if (this.QlmPgBar1.Value >= 100)
                {
                    this.lblMessage.Text = kb.lang.QlmLicenseWizardMessages.DownloadCompleteStatus;
                }
                else
                {
                    // Whole kilobytes by integer division; for example 3,145,728 bytes shows as
                    // 3072 K.
                    Int64 K = e.BytesReceived / 1024;
                    this.lblMessage.Text = string.Concat(K.ToString(), " K ", kb.lang.QlmLicenseWizardMessages.DownloadedSuffix);
                }
            }
            catch
            {//no big deal here
            }
        }

        /// <summary>
        /// Runs when a WebClient download ends. A cancel removes the partial file, an error either
        /// retries or reports the failure, and a success optionally renames the file before showing
        /// the Install button.
        /// </summary>
        private void update_client_DownloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {//canceled
                DeleteLocalFile();
            }
            else if (e.Error != null)
            {//error
                // Retrying deletes the partial file first and passes false, so no overwrite prompt
                // interrupts the retry.
                if (this.downloadAttempts < this.downloadAttempsMax)
                {
                    this.downloadAttempts++;
                    DeleteLocalFile();
                    DownloadUpdate(false);
                    return;
                }
                DeleteLocalFile();
                // Once retries run out, the download error comes first, followed by any delete
                // failure that was recorded, and Download is enabled again.
                this.exceptionMsg = string.Concat(e.Error.Message, "\r\n", this.exceptionMsg);
                if (String.IsNullOrEmpty(this.exceptionMsg) != true)
                {
                    MessageBox.Show(this, this.exceptionMsg, kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.btnDownload.Enabled = true;
                return;
            }
            //take the file name offered by the server, if any
            try
            {
                // When the server sends a Content-Disposition header, the file is renamed to the
                // name it offers, kept in the same folder.
                WebHeaderCollection headers = this.client.ResponseHeaders;
                if (headers != null)
                {
                    string disposition = headers["Content-Disposition"];
                    string pattern = "attachment; filename=";
                    if (String.IsNullOrEmpty(disposition) == false)
                    {
                        if (disposition.Contains("filename"))
                        {
                            int index = disposition.IndexOf(pattern);
                            if (index != -1)
                            {
                                string folder = Path.GetDirectoryName(this.localFileName);
                                // Skips the pattern and one more character and drops two from the
                                // end. For example, with attachment; filename="setup.exe" the
                                // pattern is 21 characters, the value starts at 22, and 32 - 21 -
                                // 2 = 9 characters give setup.exe. GetFileName strips any folder
                                // part from the offered name.
                                string newName = Path.GetFileName(disposition.Substring(index + pattern.Length + 1, disposition.Length - pattern.Length - 2));
                                // Names made only of dots and spaces are rejected, and the
                                // downloaded name is kept.
                                if (String.IsNullOrEmpty(newName) == false && newName.Trim('.', ' ').Length != 0)
                                {
                                    newName = Path.Combine(folder, newName);
                                    if (File.Exists(newName))
                                    {
                                        // Answering No returns here, before the UI update below,
                                        // so the file stays under its first name and Install is
                                        // not shown.
                                        if (MessageBox.Show(this, string.Format(kb.lang.QlmLicenseWizardMessages.FileExistsOverwritePrompt, newName), kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                            return;
                                        File.Delete(newName);
                                    }
                                    // localFileName follows the move so that Install launches the
                                    // renamed file.
                                    File.Move(this.localFileName, newName);
                                    this.localFileName = newName;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A rename failure is reported, but the steps below still run, so the file can be
                // installed under its first name.
                MessageBox.Show(this, ex.Message, kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Moves Install to the right edge, 20 pixels in, and makes it visible;
            // CloudDownloadFinished repeats these same steps for cloud downloads.
            this.lblMessage.Text = "";
            this.QlmPgBar1.Value = 100;
            this.btnDownload.Text = kb.lang.QlmLicenseWizardMessages.DownloadButtonText;
            this.btnInstall.Left = this.Width - this.btnInstall.Width - 20;
            this.btnInstall.Visible = true;
            this.btnDownload.Enabled = true;
        }

        /// <summary>
        /// A failed delete does not throw; its message is kept in exceptionMsg for the final error
        /// text.
        /// </summary>
        private void DeleteLocalFile()
        {
            try
            {
                File.Delete(this.localFileName);
            }
            catch (Exception ex)
            {
                this.exceptionMsg = ex.Message;
            }
        }

        /// <summary>
        /// A string that Uri cannot parse throws here, and that exception reaches DownloadUpdate's
        /// catch and is shown as a message box.
        /// </summary>
        private bool IsValidUrl(string url)
        {
            return new Uri(url).IsAbsoluteUri;
        }

        /// <summary>
        /// Works out the local file name, asks before overwriting if promptOverwrite is true, sets
        /// up the progress UI, then starts either a WebClient download or a cloud-drive download.
        /// Any exception along the way is shown together with its inner message.
        /// </summary>
        private void DownloadUpdate(bool promptOverwrite)
        {
            QlmCloudDrive.QlmCloudDrive drive = null;
            try
            {
                if (IsValidUrl(this.latestVersionUrl) == false)
                {
                    this.btnDownload.Enabled = true;
                    MessageBox.Show(this, kb.lang.QlmLicenseWizardMessages.NoDownloadUrl, kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // A null drive means the URL is not a recognized cloud drive, so the plain web
                // branch is used.
                drive = GetDrive(this.latestVersionUrl);
                if (drive != null)
                {
                    this.cFileInfo = drive.GetFileInfo(this.latestVersionUrl);
                    if (this.cFileInfo != null)
                    {
                        if (String.IsNullOrEmpty(this.cFileInfo.FileName) == true)
                        {
                            // With no name from the drive, the name is built from LicOrderId, with
                            // leading and trailing underscores trimmed, and the _update_setup.exe
                            // suffix.
                            this.cFileInfo.FileName = Utils.AppendStrings(this.license.LicOrderId.Trim('_'), "_update_setup.exe");
                        }
                        else
                        {
                            this.cFileInfo.FileName = GetValidFileName(this.cFileInfo.FileName);
                            // A name that comes back empty or without an extension after cleaning
                            // falls back to the same generated name.
                            if (String.IsNullOrEmpty(this.cFileInfo.FileName) || Path.GetExtension(this.cFileInfo.FileName).Length == 0)
                            {
                                this.cFileInfo.FileName = Utils.AppendStrings(this.license.LicOrderId.Trim('_'), "_update_setup.exe");
                            }
                        }
                        this.localFileName = Path.Combine(GetDownloadsFolder(), this.cFileInfo.FileName);
                    }
                }
                else
                {
                    // For web URLs the file name comes from the URL itself; the server's
                    // Content-Disposition name may replace it after the download.
                    string fileNameFromWeb = Utils.GetFileNameFromUrl(this.latestVersionUrl);
                    this.localFileName = Path.Combine(GetDownloadsFolder(), fileNameFromWeb);
                }

                if (promptOverwrite)
                {
                    // Answering No leaves the UI untouched and starts no download.
                    if (File.Exists(this.localFileName) && MessageBox.Show(this, string.Format(kb.lang.QlmLicenseWizardMessages.FileExistsOverwritePrompt, this.localFileName), kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                }
                this.btnDownload.Left = 20;
                // Download stays disabled until a completion or failure handler turns it back on,
                // which blocks a second download from running at the same time.
                this.btnDownload.Enabled = false;
                this.lblMessage.Visible = true;
                this.QlmPgBar1.Visible = true;
                this.lblMessage.BackColor = Color.Transparent;
                this.QlmPgBar1.Minimum = 0;
                this.QlmPgBar1.Maximum = 100;
                if (drive == null)
                {//web sites
                    // A new client per download keeps the handlers from being attached more than
                    // once to the same instance across retries.
                    this.client = new WebClient();
                    this.client.DownloadFileCompleted += new AsyncCompletedEventHandler(update_client_DownloadComplete);
                    this.client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(update_client_DownloadProgressChanged);
                    this.client.DownloadFileAsync(new Uri(this.latestVersionUrl), this.localFileName);
                    return;
                }
                //cloud drives
                this.lblMessage.Text = kb.lang.QlmLicenseWizardMessages.DownloadingStatus;
                // Progress and completion for this path arrive through the drive events wired in
                // GetDrive, not through the returned task.
                DownloadFileFromWebUrl(drive, this.latestVersionUrl, this.localFileName);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // The inner message is appended when present, because the outer message alone may
                // not show the underlying cause.
                if (ex.InnerException != null)
                {
                    if (String.IsNullOrEmpty(ex.InnerException.Message) == false)
                        message = Utils.AppendStrings(message, ex.InnerException.Message);
                }
                MessageBox.Show(this, message, kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Waits for the drive to return the whole file as bytes and writes it to localFile. An
        /// empty result resets the progress UI and enables Download again.
        /// </summary>
        private async Task<byte[]> DownloadFileFromWebUrl(QlmCloudDrive.QlmCloudDrive drive, string url, string localFile)
        {
            byte[] data = await drive.DownloadFileAsync(this.latestVersionUrl);
            if (data.Length != 0)
            {
                File.WriteAllBytes(localFile, data);
            }
            else
            {
                this.lblMessage.Text = kb.lang.QlmLicenseWizardMessages.UnableToDownload;
                this.QlmPgBar1.Value = 0;
                this.btnInstall.Visible = false;
                this.btnDownload.Enabled = true;
            }
            return data;
        }
        /// <summary>
        /// Matches the lowercased URL against Google Drive and OneDrive/SharePoint hosts. It builds
        /// the matching drive with client credentials read from the license's CloudDrive settings
        /// and wires its progress and completion events to this form. Any other URL returns null.
        /// </summary>
        private QlmCloudDrive.QlmCloudDrive GetDrive(string fileUrl)
        {
            string typeCheck = fileUrl.ToLower();
            if (typeCheck.StartsWith("https://drive.google.com"))
            {
                string error;
                // The error outputs from GetSetting are not checked; whatever strings come back
                // are passed on to Initialize.
                string clientSecret = this.license.GetSetting(string.Empty, "CloudDrive", "GoogleClientSecret", out error);
                string clientId = this.license.GetSetting(string.Empty, "CloudDrive", "GoogleClientId", out error);
                QlmCloudDrive.QlmGoogleDrive qdGoogle = new QlmCloudDrive.QlmGoogleDrive();
                qdGoogle.Initialize("QlmLicenseWizard", clientId, clientSecret);
                qdGoogle.DownloadProgress += new EventHandler<QlmCloudDrive.CloudDriveEventArgs>(this.CloudDriveDownloadProgress);
                qdGoogle.CompleteProgress += new EventHandler<QlmCloudDrive.CloudDriveEventArgs>(this.CloudDriveDownloadComplete);
                return qdGoogle;
            }
            if (typeCheck.StartsWith("https://onedrive.live.com")
                || typeCheck.StartsWith("https://1drv.ms")
                || typeCheck.Contains("sharepoint.com"))
            {
                string error;
                QlmCloudDrive.QlmOneDrive qdOne = new QlmCloudDrive.QlmOneDrive(this.license.GetSetting(string.Empty, "CloudDrive", "OneDriveClientId", out error), true);
                qdOne.DownloadProgress += new EventHandler<QlmCloudDrive.CloudDriveEventArgs>(this.CloudDriveDownloadProgress);
                qdOne.CompleteProgress += new EventHandler<QlmCloudDrive.CloudDriveEventArgs>(this.CloudDriveDownloadComplete);
                return qdOne;
            }
            return null;
        }

        /// <summary>
        /// Invoke runs CloudDownloadFinished on the thread that owns the progress bar, so the drive
        /// can raise this event from any thread.
        /// </summary>
        private void CloudDriveDownloadComplete(object sender, QlmCloudDrive.CloudDriveEventArgs e)
        {//parameter(s) not used, but required for protocol
            this.QlmPgBar1.Invoke(new MethodInvoker(CloudDownloadFinished));
        }

        /// <summary>
        /// Updates the bar and label through Invoke. The label step reads the bar value set in the
        /// first step.
        /// </summary>
        private void CloudDriveDownloadProgress(object sender, QlmCloudDrive.CloudDriveEventArgs e)
        {
            try
            {
                this.QlmPgBar1.Invoke(new MethodInvoker(delegate
                {
                    // Percentage from bytes and file size; for example 512,000 of 2,048,000 bytes
                    // gives 25. A zero FileLength throws DivideByZeroException, which Invoke
                    // rethrows and the catch below traces.
                    this.QlmPgBar1.Value = (int)(e.BytesTransferred * 100L / this.cFileInfo.FileLength);
                }));
                this.lblMessage.Invoke(new MethodInvoker(delegate
                {
                    if (this.QlmPgBar1.Value >= 100)
                    {
                        this.lblMessage.Text = kb.lang.QlmLicenseWizardMessages.DownloadCompleteStatus;
                        return;
                    }
                    // Shows the file name with the kilobytes so far once bytes arrive; before that
                    // it shows only the name followed by an ellipsis.
                    if (e.BytesTransferred > 0)
                    {
                        Int64 K = e.BytesTransferred / 1024;
                        string status = string.Format("{0}:  {1} K {2}", e.FileName, K.ToString(), kb.lang.QlmLicenseWizardMessages.DownloadedSuffix);
                        this.lblMessage.Text = status;
                        return;
                    }
                    this.lblMessage.Text = string.Format("{0}...", e.FileName);
                }));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Shows the cloud completion status, fills the bar, and shows and enables the buttons in
        /// the same way as the end of update_client_DownloadComplete.
        /// </summary>
        private void CloudDownloadFinished()
        {
            this.lblMessage.Text = kb.lang.QlmLicenseWizardMessages.CloudDownloadCompleteStatus;
            this.QlmPgBar1.Value = 100;
            this.btnDownload.Text = kb.lang.QlmLicenseWizardMessages.DownloadButtonText;
            this.btnInstall.Left = this.Width - this.btnInstall.Width - 20;
            this.btnInstall.Visible = true;
            this.btnDownload.Enabled = true;
        }

        /// <summary>
        /// The folder is the Updates/Folder app setting, and Convert.ToString turns a null value
        /// into an empty string.
        /// </summary>
        private string GetDownloadsFolder()
        {
            return Convert.ToString(AppSettingsFolder.Get("Updates", "Folder", string.Empty));
        }

        /// <summary>
        /// With UseShellExecute and the open verb, the shell opens the file by its type, so an .exe
        /// runs directly.
        /// </summary>
        private void LaunchInstaller(string fileName)
        {
            ProcessStartInfo psInfo = new ProcessStartInfo();
            psInfo.FileName = fileName;
            psInfo.Verb = "open";
            psInfo.UseShellExecute = true;
            psInfo.CreateNoWindow = true;
            psInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process.Start(psInfo);
        }

        /// <summary>
        /// Turns a null pin into an empty string so the trust check always receives a string.
        /// </summary>
        private string GetPinnedPublisher()
        {
            string publisher = this.pinnedPublisher;
            if (publisher == null)
                publisher = string.Empty;
            return publisher;
        }

        /// <summary>
        /// Returns true without checking when verifyUpdateTrust is off. Otherwise it asks
        /// IsVerifyTrust.IsFileTrusted and turns the failure kind into a localized message: missing
        /// file, publisher mismatch with detail, or a general failure with detail.
        /// </summary>
        private bool VerifyUpdate(string fileName, out string error)
        {
            PelreBex.IsVerifyTrust.VerifyFailure failure;
            string detail;
            error = string.Empty;
            if (this.verifyUpdateTrust == false)
                return true;
            if (PelreBex.IsVerifyTrust.IsFileTrusted(fileName, GetPinnedPublisher(), out failure, out detail))
            {
                error = string.Empty;
                return true;
            }
            if (failure == PelreBex.IsVerifyTrust.VerifyFailure.FileMissing)
                error = kb.lang.QlmLicenseWizardMessages.UpdateFileMissing;
            else if (failure == PelreBex.IsVerifyTrust.VerifyFailure.PublisherMismatch)
                error = string.Format(kb.lang.QlmLicenseWizardMessages.UpdatePublisherMismatch, detail);
            else
                error = string.Format(kb.lang.QlmLicenseWizardMessages.UpdateVerifyFailed, detail);
            return false;
        }

        /// <summary>
        /// Checks the downloaded file before launching it and blocks the launch with a message if
        /// the check fails. Any exception from launching is swallowed and the dialog stays open.
        /// </summary>
        private void Installnow_Click(object sender, EventArgs e)
        {
            string error;
            try
            {
                if (VerifyUpdate(this.localFileName, out error) == false)
                {
                    MessageBox.Show(this, string.Format(kb.lang.QlmLicenseWizardMessages.UpdateInstallBlocked, error), kb.lang.QlmLicenseWizardMessages.m123, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                LaunchInstaller(this.localFileName);
                // Exits with code 5 right after starting the installer when the dialog was created
                // with exitProcessAfterInstall true.
                if (this.exitProcessAfterInstall == true)
                    Environment.Exit(5);
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Specifies the foreground color of the component's controls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorControls
        {
            set
            {
                this.lblMessage.ForeColor = value;
            }
        }

        /// <summary>
        /// Specifies the background color of the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorButtons
        {
            set
            {
                // Normal and active colors get the same value, so each button looks the same in
                // both states.
                this.btnDownload.Normalcolor = this.btnDownload.Activecolor = value;
                this.btnInstall.Normalcolor = this.btnInstall.Activecolor = value;
                this.btnCancel.Normalcolor = this.btnCancel.Activecolor = value;
            }
        }

        /// <summary>
        /// Specifies the background color of the dialog.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color FormBackColor { set { this.BackColor = value; this.btnClose.BorderColor = value; } }

        /// <summary>
        /// Specifies the background color of the non-button controls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorText { set { } }

        /// <summary>
        /// Specifies the border color of the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorButtons
        {
            set
            {
                // Besides the buttons, this also sets the popup's own border color from the base
                // class.
                this.popupBorderColor = value;
                this.btnDownload.BorderColor = value;
                this.btnInstall.BorderColor = value;
                this.btnCancel.BorderColor = value;
            }
        }

        /// <summary>
        /// Specifies the border radius of the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Int32 ButtonBorderRadius
        {
            set
            {
                this.btnDownload.SetBorderRadius(value, 40);
                this.btnInstall.SetBorderRadius(value, 40);
                this.btnCancel.SetBorderRadius(value, 20);
            }
        }

        /// <summary>
        /// Specifies the foreground color of the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorButtons { set { this.btnDownload.Textcolor = value; this.btnInstall.Textcolor = value; this.btnCancel.Textcolor = value; } }

        /// <summary>
        /// Specifies the background hover color of the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverBackColorButtons { set { this.btnDownload.OnHovercolor = value; this.btnInstall.OnHovercolor = value; this.btnCancel.OnHovercolor = value; this.QlmPgBar1.ColorFilled = value; } }

        /// <summary>
        /// Specifies the foreground hover color of the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverForeColorButtons { set { this.btnDownload.OnHoverTextColor = value; this.btnInstall.OnHoverTextColor = value; this.btnCancel.OnHoverTextColor = value; } }

        /// <summary>
        /// Specifies the upper left panel color of the dialog.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color FormLeftPanelColor { set { this.pnlHeader.BackColor = value; } }

        /// <summary>
        /// The first call sets DocumentText because no document exists yet; later calls clear the
        /// loaded document and write the new HTML into it.
        /// </summary>
        private void ShowHTML(WebBrowser wb, string html)
        {
            if (wb.Document == null)
            {
                wb.DocumentText = html;
                return;
            }
            wb.Document.OpenNew(true);
            wb.Document.Write(html);
        }

        /// <summary>
        /// Opens the clicked link's href outside the dialog; setting ReturnValue to false stops the
        /// browser from navigating in place.
        /// </summary>
        private void link_Click(object sender, HtmlElementEventArgs e)
        {
            HtmlElement elm = sender as HtmlElement;
            if (elm != null)
            {
                Utils.ProcessStart(elm.GetAttribute("href"), string.Empty, false, ProcessWindowStyle.Normal, true);
                e.ReturnValue = false;
            }
        }

        private void WebBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Runs after each load and attaches link_Click to every anchor, so links in the notes
            // open outside the dialog.
            foreach (HtmlElement elem in this.wb.Document.GetElementsByTagName("A"))
            {//open links outside of the dialog
                elem.Click += new HtmlElementEventHandler(link_Click);
            }
        }

        /// <summary>Releases resources used by the form.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a title bar on top, a bottom bar with Cancel, and a base panel
        /// holding the notes browser and a strip with Download, Install, the status label and the
        /// progress bar. Install, the label and the bar start hidden until a download needs them,
        /// and the captions set here are replaced by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlScroll = new System.Windows.Forms.Panel();
            this.btnClose = new QlmControls.QlmButton();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnCancel = new QlmControls.QlmButton();
            this.pnlShadow = new System.Windows.Forms.Panel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.QlmPgBar1 = new QlmControls.QlmProgressBar();
            this.btnInstall = new QlmControls.QlmButton();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnDownload = new QlmControls.QlmButton();
            this.pnlBase = new System.Windows.Forms.Panel();
            this.wb = new System.Windows.Forms.WebBrowser();
            this.pnlScroll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            this.pnlShadow.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnInstall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDownload)).BeginInit();
            this.pnlBase.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlScroll
            //
            this.pnlScroll.BackColor = System.Drawing.Color.Black;
            this.pnlScroll.Controls.Add(this.btnClose);
            this.pnlScroll.Controls.Add(this.lblTitle);
            this.pnlScroll.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlScroll.Location = new System.Drawing.Point(0, 0);
            this.pnlScroll.Name = "pnlScroll";
            this.pnlScroll.Size = new System.Drawing.Size(707, 38);
            this.pnlScroll.TabIndex = 95;
            //
            // btnClose
            //
            this.btnClose.Active = false;
            this.btnClose.Activecolor = System.Drawing.Color.Transparent;
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BorderColor = System.Drawing.Color.Gray;
            this.btnClose.BorderRadius = 6;
            this.btnClose.ButtonText = null;
            this.btnClose.DisabledColor = System.Drawing.Color.Gray;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnClose.ForeColor = System.Drawing.Color.Silver;
            this.btnClose.Iconcolor = System.Drawing.Color.Empty;
            this.btnClose.Iconimage = global::QlmLicenseWizard.Properties.Resources.Close;
            this.btnClose.Iconimage_right = null;
            this.btnClose.Iconimage_right_Selected = null;
            this.btnClose.Iconimage_Selected = null;
            this.btnClose.IconMarginLeft = 0;
            this.btnClose.IconMarginRight = 0;
            this.btnClose.IconRightVisible = false;
            this.btnClose.IconRightZoom = 0D;
            this.btnClose.IconVisible = false;
            this.btnClose.IconZoom = 0D;
            this.btnClose.Image = global::QlmLicenseWizard.Properties.Resources.Close;
            this.btnClose.ImageActive = null;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.IsTab = false;
            this.btnClose.Location = new System.Drawing.Point(665, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Normalcolor = System.Drawing.Color.Transparent;
            this.btnClose.OnHovercolor = System.Drawing.Color.Gray;
            this.btnClose.OnHoverTextColor = System.Drawing.Color.DarkGreen;
            this.btnClose.Padding = new System.Windows.Forms.Padding(5);
            this.btnClose.Selected = false;
            this.btnClose.Size = new System.Drawing.Size(30, 30);
            this.btnClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnClose.TabIndex = 75;
            this.btnClose.TabStop = false;
            this.btnClose.Textcolor = System.Drawing.Color.Silver;
            this.btnClose.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Zoom = 10;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // lblTitle
            //
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblTitle.ForeColor = System.Drawing.Color.DarkGreen;
            this.lblTitle.Location = new System.Drawing.Point(6, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(130, 19);
            this.lblTitle.TabIndex = 58;
            this.lblTitle.Text = "File Download";
            //
            // btnCancel
            //
            this.btnCancel.Active = false;
            this.btnCancel.Activecolor = System.Drawing.Color.Aquamarine;
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnCancel.BackColor = System.Drawing.Color.Aquamarine;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.BorderColor = System.Drawing.Color.Gray;
            this.btnCancel.BorderRadius = 20;
            this.btnCancel.ButtonText = "Cancel";
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisabledColor = System.Drawing.Color.Gray;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnCancel.ForeColor = System.Drawing.Color.DarkGreen;
            this.btnCancel.Iconcolor = System.Drawing.Color.Transparent;
            this.btnCancel.Iconimage = null;
            this.btnCancel.Iconimage_right = null;
            this.btnCancel.Iconimage_right_Selected = null;
            this.btnCancel.Iconimage_Selected = null;
            this.btnCancel.IconMarginLeft = 0;
            this.btnCancel.IconMarginRight = 0;
            this.btnCancel.IconRightVisible = true;
            this.btnCancel.IconRightZoom = 0D;
            this.btnCancel.IconVisible = true;
            this.btnCancel.IconZoom = 50D;
            this.btnCancel.ImageActive = null;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.btnCancel.IsTab = false;
            this.btnCancel.Location = new System.Drawing.Point(600, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Normalcolor = System.Drawing.Color.Aquamarine;
            this.btnCancel.OnHovercolor = System.Drawing.Color.MediumSpringGreen;
            this.btnCancel.OnHoverTextColor = System.Drawing.Color.DarkGreen;
            this.btnCancel.Selected = false;
            this.btnCancel.Size = new System.Drawing.Size(94, 28);
            this.btnCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.btnCancel.TabIndex = 56;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Textcolor = System.Drawing.Color.DarkGreen;
            this.btnCancel.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Zoom = 0;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // pnlShadow
            //
            this.pnlShadow.BackColor = System.Drawing.Color.Black;
            this.pnlShadow.Controls.Add(this.btnCancel);
            this.pnlShadow.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlShadow.Location = new System.Drawing.Point(0, 451);
            this.pnlShadow.Name = "pnlShadow";
            this.pnlShadow.Size = new System.Drawing.Size(707, 38);
            this.pnlShadow.TabIndex = 97;
            //
            // pnlHeader
            //
            this.pnlHeader.BackColor = System.Drawing.Color.DimGray;
            this.pnlHeader.Controls.Add(this.QlmPgBar1);
            this.pnlHeader.Controls.Add(this.btnInstall);
            this.pnlHeader.Controls.Add(this.lblMessage);
            this.pnlHeader.Controls.Add(this.btnDownload);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlHeader.Location = new System.Drawing.Point(0, 355);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(700, 58);
            this.pnlHeader.TabIndex = 100;
            //
            // QlmPgBar1
            //
            this.QlmPgBar1.Location = new System.Drawing.Point(250, 31);
            this.QlmPgBar1.BackColor = System.Drawing.Color.White;
            this.QlmPgBar1.ColorFilled = System.Drawing.Color.MediumSpringGreen;
            this.QlmPgBar1.Name = "QlmPgBar1";
            this.QlmPgBar1.Size = new System.Drawing.Size(235, 15);
            this.QlmPgBar1.TabIndex = 61;
            this.QlmPgBar1.Visible = false;
            //
            // btnInstall
            //
            this.btnInstall.Active = false;
            this.btnInstall.Activecolor = System.Drawing.Color.Aquamarine;
            this.btnInstall.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnInstall.BackColor = System.Drawing.Color.Aquamarine;
            this.btnInstall.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnInstall.BorderColor = System.Drawing.Color.Gray;
            this.btnInstall.BorderRadius = 40;
            this.btnInstall.ButtonText = "Launch Installer";
            this.btnInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInstall.DisabledColor = System.Drawing.Color.Gray;
            this.btnInstall.FlatAppearance.BorderSize = 0;
            this.btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnInstall.ForeColor = System.Drawing.Color.White;
            this.btnInstall.Iconcolor = System.Drawing.Color.Transparent;
            this.btnInstall.Iconimage = global::QlmLicenseWizard.Properties.Resources.Install;
            this.btnInstall.IconimageStretch = true;
            this.btnInstall.Iconimage_right = null;
            this.btnInstall.Iconimage_right_Selected = null;
            this.btnInstall.Iconimage_Selected = null;
            this.btnInstall.IconMarginLeft = 0;
            this.btnInstall.IconMarginRight = 0;
            this.btnInstall.IconRightVisible = true;
            this.btnInstall.IconRightZoom = 0D;
            this.btnInstall.IconVisible = true;
            this.btnInstall.IconZoom = 0D;
            this.btnInstall.Image = global::QlmLicenseWizard.Properties.Resources.Install;
            this.btnInstall.ImageActive = null;
            this.btnInstall.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnInstall.IsTab = true;
            this.btnInstall.Location = new System.Drawing.Point(544, 7);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Normalcolor = System.Drawing.Color.Aquamarine;
            this.btnInstall.OnHovercolor = System.Drawing.Color.MediumSpringGreen;
            this.btnInstall.OnHoverTextColor = System.Drawing.Color.DarkGreen;
            this.btnInstall.Padding = new System.Windows.Forms.Padding(5);
            this.btnInstall.Selected = false;
            this.btnInstall.Size = new System.Drawing.Size(160, 47);
            this.btnInstall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.btnInstall.TabIndex = 60;
            this.btnInstall.Text = "Launch Installer";
            this.btnInstall.Textcolor = System.Drawing.Color.White;
            this.btnInstall.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnInstall.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInstall.UseVisualStyleBackColor = false;
            this.btnInstall.Visible = false;
            this.btnInstall.Zoom = 0;
            this.btnInstall.Click += new System.EventHandler(this.Installnow_Click);
            //
            // lblMessage
            //
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblMessage.Location = new System.Drawing.Point(250, 5);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(56, 19);
            this.lblMessage.TabIndex = 59;
            this.lblMessage.Text = "Close";
            this.lblMessage.Visible = false;
            //
            // btnDownload
            //
            this.btnDownload.Active = false;
            this.btnDownload.Activecolor = System.Drawing.Color.Aquamarine;
            this.btnDownload.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnDownload.BackColor = System.Drawing.Color.Aquamarine;
            this.btnDownload.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDownload.BorderColor = System.Drawing.Color.Gray;
            this.btnDownload.BorderRadius = 40;
            this.btnDownload.ButtonText = "Cancel Download";
            this.btnDownload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDownload.DisabledColor = System.Drawing.Color.Gray;
            this.btnDownload.FlatAppearance.BorderSize = 0;
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnDownload.ForeColor = System.Drawing.Color.White;
            this.btnDownload.Iconcolor = System.Drawing.Color.Transparent;
            this.btnDownload.Iconimage = global::QlmLicenseWizard.Properties.Resources.Download;
            this.btnDownload.IconimageStretch = true;
            this.btnDownload.Iconimage_right = null;
            this.btnDownload.Iconimage_right_Selected = null;
            this.btnDownload.Iconimage_Selected = null;
            this.btnDownload.IconMarginLeft = 0;
            this.btnDownload.IconMarginRight = 0;
            this.btnDownload.IconRightVisible = true;
            this.btnDownload.IconRightZoom = 0D;
            this.btnDownload.IconVisible = true;
            this.btnDownload.IconZoom = 0D;
            this.btnDownload.Image = global::QlmLicenseWizard.Properties.Resources.Download;
            this.btnDownload.ImageActive = null;
            this.btnDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownload.IsTab = true;
            this.btnDownload.Location = new System.Drawing.Point(5, 7);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Normalcolor = System.Drawing.Color.Aquamarine;
            this.btnDownload.OnHovercolor = System.Drawing.Color.MediumSpringGreen;
            this.btnDownload.OnHoverTextColor = System.Drawing.Color.DarkGreen;
            this.btnDownload.Padding = new System.Windows.Forms.Padding(5);
            this.btnDownload.Selected = false;
            this.btnDownload.Size = new System.Drawing.Size(160, 47);
            this.btnDownload.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.btnDownload.TabIndex = 30;
            this.btnDownload.Text = "Cancel Download";
            this.btnDownload.Textcolor = System.Drawing.Color.White;
            this.btnDownload.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Zoom = 0;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            //
            // pnlBase
            //
            this.pnlBase.Controls.Add(this.wb);
            this.pnlBase.Controls.Add(this.pnlHeader);
            this.pnlBase.Location = new System.Drawing.Point(4, 37);
            this.pnlBase.Name = "pnlBase";
            this.pnlBase.Size = new System.Drawing.Size(700, 413);
            this.pnlBase.TabIndex = 101;
            //
            // wb
            //
            this.wb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wb.AllowWebBrowserDrop = false;
            this.wb.Location = new System.Drawing.Point(0, 0);
            this.wb.Margin = new System.Windows.Forms.Padding(10);
            this.wb.MinimumSize = new System.Drawing.Size(20, 20);
            this.wb.Name = "wb";
            this.wb.Size = new System.Drawing.Size(700, 355);
            this.wb.TabIndex = 101;
            this.wb.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.WebBrowser1_DocumentCompleted);
            //
            // QlmCheckForUpdatesFrm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(707, 489);
            this.Controls.Add(this.pnlBase);
            this.Controls.Add(this.pnlScroll);
            this.Controls.Add(this.pnlShadow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QlmCheckForUpdatesFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QlmCheckForUpdatesFrm";
            this.Resize += new System.EventHandler(this.QlmCheckForUpdatesFrm_Resize);
            this.pnlScroll.ResumeLayout(false);
            this.pnlScroll.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            this.pnlShadow.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnInstall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDownload)).EndInit();
            this.pnlBase.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Fields

        private IContainer components;

        private System.Windows.Forms.Panel pnlScroll;
        private QlmButton btnClose;
        private System.Windows.Forms.Label lblTitle;
        private QlmButton btnCancel;
        private System.Windows.Forms.Panel pnlShadow;
        private System.Windows.Forms.Panel pnlHeader;
        private QlmButton btnDownload;
        private System.Windows.Forms.Label lblMessage;
        private QlmButton btnInstall;
        private System.Windows.Forms.Panel pnlBase;
        /// <summary>
        /// Its range is set to 0–100 in DownloadUpdate, and both transports write percentages into
        /// it.
        /// </summary>
        private QlmProgressBar QlmPgBar1;
        /// <summary>
        /// Shows the release notes passed to the constructor; its links are sent to link_Click.
        /// </summary>
        private WebBrowser wb;

        #endregion
    }
}
