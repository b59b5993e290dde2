/*
 * Runs a borderless license wizard form whose behaviour is driven by command-line arguments. The
 * constructor reads display, debug and trace flags, sets the UI culture, then builds the wizard
 * control, because that control takes the layout and debug flags in its constructor. When the form
 * is shown, a loading overlay covers it while the remaining arguments are read on a worker task;
 * back on the UI thread those settings configure the control and, for an embedded or privacy-mode
 * license, validate it. Wizard events record an outcome, and closing turns that outcome plus the
 * license status into the process exit code.
 */
namespace QlmLicenseWizard
{
  using System;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows.Forms;
  using System.Xml;
  using QlmLicenseLib;
  using QlmControls.v10;

  public partial class QlmLicenseWizard2 : System.Windows.Forms.Form
  {
    private const string THIS = "QlmLicenseWizard2";

    public const uint DEF_BOXEDAPPSDK_OPTION__INHERIT_OPTIONS = 8;
    public const uint DEF_BOXEDAPPSDK_OPTION__EMBED_BOXEDAPP_IN_CHILD_PROCESSES = 2;

    /// <summary>
    /// Validator built from the license text in embedded or privacy mode; ComputeExitCode reads its
    /// license object and revalidates it, and it stays null if construction threw.
    /// </summary>
    private LicenseValidator activationLicense;

    /// <summary>
    /// Set from the deactivate event; after a deactivation it selects exit code 10 (true) or 11
    /// (false).
    /// </summary>
    private bool deactivateSucceeded;

    /// <summary>
    /// Set from the floating-registration event; after a registration it selects exit code 14
    /// (true) or 15 (false).
    /// </summary>
    private bool floatingRegistered;

    private string[] QlmArguments;

    /// <summary>
    /// Set in ApplyStartupArguments before the wizard control is built, since
    /// InitializeWizardControl passes it to the control's constructor; it also enables ShowStep
    /// boxes and the extra debug summaries.
    /// </summary>
    private bool debugMode;

    /// <summary>
    /// Enables ShowStep boxes like debugMode and is copied to the license's TraceEnabled flag once
    /// settings are applied.
    /// </summary>
    private bool traceMode;

    /// <summary>
    /// Last wizard action recorded by the event handlers; None is left when the user closes without
    /// acting and is scored like Activated.
    /// </summary>
    private WizardOutcome wizardOutcome;

    /// <summary>
    /// True once the license text was read from the executable itself; it skips loading settings
    /// from a key file and turns on validation and the closing warning.
    /// </summary>
    private bool embeddedLicense;

    /// <summary>
    /// Second block read from the executable, stored after decryption; LoadEmbeddedLicense only
    /// reports success when this is non-null.
    /// </summary>
    private byte[] embeddedData;

    /// <summary>
    /// OR of the flag returned by every packer read, so it stays true once any read sets it.
    /// </summary>
    private bool packedFlag;

    /// <summary>
    /// When true, ComputeExitCode scores an embedded license by its status flags instead of
    /// revalidating it.
    /// </summary>
    private bool skipValidation;

    LoadingOverlayControl loadingOverlayPanel = null;

    internal QlmControls.v10.QlmWizardControl qlmWizardControl = null;

    /// <summary>
    /// Starts invalid so an exit code computed before any status is read reports failure.
    /// </summary>
    private ELicenseStatus currentLicenseStatus = ELicenseStatus.EKeyInvalid;

    /// <summary>
    /// Stays -1 until ComputeExitCode or the cancel handler assigns a real code.
    /// </summary>
    private int myExitCode = -1;

    /// <summary>
    /// Either the culture name given as an argument or the first two letters of the current UI
    /// culture; it is later passed as the message for loading settings.
    /// </summary>
    private string languageCode = string.Empty;

    private string applicationTitle = string.Empty;

    private string executablePath = string.Empty;

    private string licenseText = string.Empty;

    /// <summary>
    /// Filled from the arguments on the worker task and again in ApplyWizardSettings; validation
    /// passes it with the computer ID.
    /// </summary>
    private string productCode = string.Empty;

    /// <summary>
    /// Cleared by a layout argument in InitializeLanguage; it must be final before
    /// InitializeWizardControl, which passes it to the control's constructor.
    /// </summary>
    private bool standardLayout = true;

    public QlmLicenseWizard2(string[] args)
    {
      // Any exception during construction, for example an unknown culture name, is shown and ends
      // the process with exit code 5.
      try
      {
        this.QlmArguments = args;
        // Order matters: flags and culture are set before the wizard control is created, so it
        // sees the debug flag, the layout choice and culture-specific resources.
        InitializeComponent();
        ApplyStartupArguments();
        InitializeLanguage();
        InitializeWizardControl();
        // The slow settings work is deferred to the Shown event so the form and its overlay appear
        // first.
        Shown += new EventHandler(QlmWizardShown);
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        Environment.Exit(5);
      }
    }

    private void InitializeLanguage()
    {
      int index = -1;
      // The presence of each later argument is judged from index after the call, so index is reset
      // to -1 wherever the code expects a fresh lookup.
      languageCode = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(35430), ref index);

      // A value equal, ignoring case, to the resolved keyword is treated like no value and falls
      // back to the current culture.
      if (!string.IsNullOrEmpty(languageCode) && string.Compare(languageCode, StringResolver.Get(35539), true) != 0)
      {
        // Both cultures are set on this thread before the wizard control loads its resources; an
        // unknown name throws and reaches the constructor's handler.
        Thread.CurrentThread.CurrentCulture = new CultureInfo(languageCode);
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageCode);
      }
      else
      {
        try
        {
          // Example: a UI culture named en-US becomes en-us, then the first two letters, en.
          languageCode = Thread.CurrentThread.CurrentUICulture.Name.ToLowerInvariant();
          if (languageCode.Length > 2)
          {
            languageCode = languageCode.Substring(0, 2);
          }
        }
        catch { }
      }

      // The executable's folder is used later to find the default key file, and its file name
      // without extension becomes the title of every message box.
      executablePath = Assembly.GetEntryAssembly().Location;
      applicationTitle = Path.GetFileNameWithoutExtension(executablePath);

      Arguments.ArgumentExists(QlmArguments, StringResolver.Get(35755), ref index);
      if (index != -1)
      {
        // The presence of this argument selects the non-standard layout for the wizard control.
        standardLayout = false;
        index = -1;
      }

      ShowStep(2, string.Format(StringResolver.Get(35832), standardLayout.ToString()));
    }

    private void ApplyStartupArguments()
    {
      int left;
      int top;
      int index = -1;

      // Flags are read here, before the wizard control exists, so debugMode and traceMode reach
      // its constructor and every later ShowStep.
      Arguments.ArgumentExists(QlmArguments, StringResolver.Get(35274), ref index);
      if (index != -1)
      {
        debugMode = true;
        index = -1;
      }

      Arguments.ArgumentExists(QlmArguments, StringResolver.Get(32785), ref index);
      if (index != -1)
      {
        traceMode = true;
        index = -1;
      }

      Arguments.ArgumentExists(QlmArguments, StringResolver.Get(32779), ref index);
      if (index != -1)
      {
        index = -1;
      }
      else
      {
        // Only brought forward when the matching argument is absent.
        this.BringToFront();
      }

      Arguments.ArgumentExists(QlmArguments, StringResolver.Get(32891), ref index);
      if (index != -1)
      {
        this.TopMost = true;
      }

      // Index is not reset after the previous check, so it carries over into this lookup.
      string leftText = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(32876), ref index);
      // -1 marks an absent coordinate; a value that fails to parse becomes 0 through TryParse, so
      // the form is placed at 0 rather than centered.
      left = -1;
      if (index != -1)
      {
        int.TryParse(leftText, out left);
      }

      string topText = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(32861), ref index);
      top = -1;
      if (index != -1)
      {
        int.TryParse(topText, out top);
      }

      // Either coordinate alone switches the form to manual placement, replacing the centered
      // start position from InitializeComponent.
      if (left != -1)
      {
        this.Left = left;
        this.StartPosition = FormStartPosition.Manual;
      }
      if (top != -1)
      {
        this.Top = top;
        this.StartPosition = FormStartPosition.Manual;
      }

      ShowStep(1, StringResolver.Get(34018));

      // The overlay fills the form and is brought to the front so it covers the wizard added
      // later; QlmWizardShown shows it again while settings load.
      loadingOverlayPanel = new LoadingOverlayControl();
      loadingOverlayPanel.Dock = DockStyle.Fill;
      loadingOverlayPanel.Message = QlmLicenseWizard2_Properties.Resources.WR_PLEASE_WAIT;
      ApplyOverlayColors();
      this.Controls.Add(loadingOverlayPanel);
      loadingOverlayPanel.BringToFront();
    }

    private void ApplyOverlayColors()
    {
      // Reads the optional color-file argument; when there is no overlay, no value, or no such
      // file, the method returns and the default overlay colors remain.
      int index = 0;
      string colorFile = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(39841), ref index);

      if (loadingOverlayPanel == null || string.IsNullOrWhiteSpace(colorFile) || !File.Exists(colorFile))
      {
        return;
      }

      Color backColor;
      Color foreColor;
      try
      {
        // Each color is applied only when it parsed, so a file can set just the background or just
        // the text color; read errors are swallowed.
        if (ReadOverlayColors(colorFile, out backColor, out foreColor))
        {
          if (!backColor.IsEmpty)
          {
            loadingOverlayPanel.BackColor = backColor;
          }
          if (!foreColor.IsEmpty)
          {
            loadingOverlayPanel.ForeColor = foreColor;
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Looks first for both colors as attributes of the root element, then for child elements whose
    /// names match those attribute names, ignoring case. It returns true when at least one color
    /// was found; an element with blank text ends the search with false, and any XML or I/O error
    /// gives false. Since TryParseColor resets its output first, a later unparsable value for the
    /// same color clears an earlier good one.
    /// </summary>
    private bool ReadOverlayColors(string path, out Color backColor, out Color foreColor)
    {
      backColor = Color.Empty;
      foreColor = Color.Empty;

      if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
      {
        return false;
      }

      try
      {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;
        settings.IgnoreWhitespace = true;
        // DTD processing is prohibited, so a document with a DTD throws and the catch below
        // returns false.
        settings.DtdProcessing = DtdProcessing.Prohibit;

        using (FileStream stream = File.OpenRead(path))
        using (XmlReader reader = XmlReader.Create(stream, settings))
        {
          reader.MoveToContent();

          if (reader.NodeType == XmlNodeType.Element)
          {
            string back = reader.GetAttribute(StringResolver.Get(39198));
            if (!string.IsNullOrWhiteSpace(back))
            {
              TryParseColor(back.Trim(), out backColor);
            }

            string fore = reader.GetAttribute(StringResolver.Get(39293));
            if (!string.IsNullOrWhiteSpace(fore))
            {
              TryParseColor(fore.Trim(), out foreColor);
            }

            // Both colors found as attributes end the search without scanning the child elements.
            if (!backColor.IsEmpty && !foreColor.IsEmpty)
            {
              return true;
            }
          }

          while (reader.Read())
          {
            if (reader.NodeType != XmlNodeType.Element)
            {
              continue;
            }

            string name = reader.LocalName;
            if (!string.Equals(name, StringResolver.Get(39198), StringComparison.OrdinalIgnoreCase)
              && !string.Equals(name, StringResolver.Get(39293), StringComparison.OrdinalIgnoreCase))
            {
              continue;
            }

            // ReadString collects the element's text content, which is then parsed as the color.
            string value = reader.ReadString();
            if (string.IsNullOrWhiteSpace(value))
            {
              return false;
            }

            if (string.Equals(name, StringResolver.Get(39198), StringComparison.OrdinalIgnoreCase))
            {
              TryParseColor(value.Trim(), out backColor);
            }
            else if (string.Equals(name, StringResolver.Get(39293), StringComparison.OrdinalIgnoreCase))
            {
              TryParseColor(value.Trim(), out foreColor);
            }

            if (!backColor.IsEmpty && !foreColor.IsEmpty)
            {
              return true;
            }
          }
        }
      }
      catch
      {
        return false;
      }

      // Reached when the scan ends with at most one color: true if either one was found, false if
      // neither.
      if (backColor.IsEmpty)
      {
        return !foreColor.IsEmpty;
      }
      return true;
    }

    /// <summary>
    /// Tries the formats in a fixed order and returns the first that parses: an HTML color after
    /// one prefix, colon-separated alpha, red, green and blue after another, a color name after a
    /// third, three or four comma-separated numbers, and finally a plain color name. The output is
    /// Color.Empty whenever the method returns false.
    /// </summary>
    private bool TryParseColor(string text, out Color color)
    {
      color = Color.Empty;

      if (string.IsNullOrWhiteSpace(text))
      {
        return false;
      }

      if (text.StartsWith(StringResolver.Get(40819), StringComparison.Ordinal))
      {
        try
        {
          // An HTML value that throws falls through to the later formats instead of failing the
          // parse.
          color = ColorTranslator.FromHtml(text);
          return true;
        }
        catch { }
      }

      if (text.StartsWith(StringResolver.Get(40821), StringComparison.OrdinalIgnoreCase))
      {
        string[] parts = text.Split(':');
        // Exactly five parts are needed: the first holds the prefix and the next four are alpha,
        // red, green and blue, each 0 to 255.
        if (parts.Length == 5)
        {
          int alpha, red, green, blue;
          if (int.TryParse(parts[1], out alpha) && alpha >= 0 && alpha <= 255
            && int.TryParse(parts[2], out red) && red >= 0 && red <= 255
            && int.TryParse(parts[3], out green) && green >= 0 && green <= 255
            && int.TryParse(parts[4], out blue) && blue >= 0 && blue <= 255)
          {
            color = Color.FromArgb(alpha, red, green, blue);
            return true;
          }
        }
      }

      if (text.StartsWith(StringResolver.Get(40814), StringComparison.OrdinalIgnoreCase))
      {
        // The text after the prefix, trimmed, is looked up as a color name.
        string colorName = text.Substring(StringResolver.Get(40814).Length).Trim();
        if (!string.IsNullOrWhiteSpace(colorName))
        {
          Color named = Color.FromName(colorName);
          if (named.IsKnownColor || named.IsNamedColor || named.IsSystemColor)
          {
            color = named;
            return true;
          }
        }
      }

      // Example: 255,128,0 gives an opaque color with red 255, green 128 and blue 0; 128,255,0,0
      // puts the first number in alpha and gives half-transparent red.
      string[] channels = text.Split(',');
      if (channels.Length == 3 || channels.Length == 4)
      {
        int[] values = new int[channels.Length];
        bool valid = true;

        for (int i = 0; i < channels.Length; i++)
        {
          int value;
          // Any channel that is not a number or lies outside 0 to 255 rejects the whole list, so
          // the text moves on to the name fallback.
          if (!int.TryParse(channels[i].Trim(), out value) || value < 0 || value > 255)
          {
            valid = false;
            break;
          }
          values[i] = value;
        }

        if (valid)
        {
          color = channels.Length == 3 ? Color.FromArgb(values[0], values[1], values[2]) : Color.FromArgb(values[0], values[1], values[2], values[3]);
          return true;
        }
      }

      Color fallback = Color.FromName(text);
      if (fallback.IsKnownColor || fallback.IsNamedColor || fallback.IsSystemColor)
      {
        color = fallback;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Runs once when the form appears. DoEvents lets the overlay paint before the await; the
    /// arguments are read on a thread-pool task, and after the await the settings are applied back
    /// on the UI thread. An error while applying is shown, but the overlay is hidden either way.
    /// </summary>
    private async void QlmWizardShown(object sender, EventArgs e)
    {
      loadingOverlayPanel.Visible = true;
      loadingOverlayPanel.BringToFront();
      Application.DoEvents();

      WizardSettings settings = await Task.Run(new Func<WizardSettings>(ReadWizardSettings));

      try
      {
        ApplyWizardSettings(settings);
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      loadingOverlayPanel.Hide();
    }

    /// <summary>
    /// Reads every user argument into a WizardSettings object and also copies the product code and
    /// the arguments onto the wizard control. Exceptions are caught and their message stored in
    /// ErrorText instead of being thrown to the task; unsupported options and missing key files end
    /// the process with exit code 3.
    /// </summary>
    private WizardSettings GetUserWizardArguments(string message)
    {
      WizardSettings res = new WizardSettings();

      try
      {
        int index = -1;
        res.Key = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37556), ref index);
        if (!string.IsNullOrEmpty(res.Key))
        {
          res.Key = res.Key.Trim();
        }

        res.Email = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37550), ref index);
        if (!string.IsNullOrEmpty(res.Email))
        {
          res.Email = res.Email.Trim();
        }

        productCode = res.ProductCode = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37520), ref index);
        res.Company = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37805), ref index);
        res.Address = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37575), ref index);
        res.Phone = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37711), ref index);
        res.Owner = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37608), ref index);
        res.Note = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37602), ref index);

        // Yes/no options are set from whether index is -1 after the presence check.
        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(37511), ref index);
        res.IsTrial = index != -1;

        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(37568), ref index);
        res.ShowPrivacy = index != -1;

        string setUserRegistrationPage = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(37598), ref index);
        // NotSet is kept when the value is missing or does not parse as a member of the visibility
        // enum.
        res.RegistrationVisibility = QlmWizardControl.EUserRegistrationPageVisibility.NotSet;

        if (!string.IsNullOrEmpty(setUserRegistrationPage))
        {
          try
          {
            res.RegistrationVisibility = (QlmWizardControl.EUserRegistrationPageVisibility)Enum.Parse(typeof(QlmWizardControl.EUserRegistrationPageVisibility), setUserRegistrationPage);
          }
          catch
          {
          }
        }

        string statusCode = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(36971), ref index);
        // -1 means no status code; a non-numeric value is ignored and leaves -1.
        res.StatusCode = -1;

        if (!string.IsNullOrEmpty(statusCode))
        {
          try
          {
            res.StatusCode = int.Parse(statusCode);
          }
          catch { }
        }

        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(37169), ref index);
        res.ShowHelp = index != -1;

        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(43936), ref index);
        res.AllowOffline = index != -1;

        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(43988), ref index);
        res.AllowDeactivate = index != -1;

        res.ServerName = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(44602), ref index);

        // AutoDetect stays unless the value parses as a FloatingDbFormat member.
        res.FloatingFormat = QlmLicenseLib.FloatingDbFormat.AutoDetect;
        string fdbf = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(44589), ref index);
        if (!string.IsNullOrEmpty(fdbf))
        {
          try
          {
            res.FloatingFormat = (QlmLicenseLib.FloatingDbFormat)Enum.Parse(typeof(QlmLicenseLib.FloatingDbFormat), fdbf);
          }
          catch { }
        }

        res.DatabaseFile = Arguments.GetArgumentValue(QlmArguments, StringResolver.Get(44572), ref index);
        if (!string.IsNullOrEmpty(res.DatabaseFile))
        {
          try
          {
            // The value must match the resolved exact format under the invariant culture; it
            // becomes the control's reference date, and a mismatch is only reported without
            // stopping.
            DateTime date = DateTime.ParseExact(res.DatabaseFile, StringResolver.Get(42542), CultureInfo.InvariantCulture);
            qlmWizardControl.ReferenceDate = date;
          }
          catch (Exception ex)
          {
            MessageBox.Show(this, QlmLicenseWizard2_Properties.Resources.INVALID_DATE, ex.Message);
          }
        }

        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(42620), ref index);
        if (index != -1)
        {
          try
          {
            qlmWizardControl.ForceOnlineMode = true;
          }
          catch (Exception)
          {
          }
        }

        Arguments.ArgumentExists(QlmArguments, StringResolver.Get(42990), ref index);
        if (index != -1)
        {
          MessageBox.Show(this, QlmLicenseWizard2_Properties.Resources.UNSUPPORTED_OPTION, applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          Environment.Exit(3);
        }

        res.Message = message;

        qlmWizardControl.ProductCode = productCode;
        qlmWizardControl.Arguments = QlmArguments;

        // A key file is resolved only when no email is given. With no key argument, a fixed file
        // name next to the executable is used; if that file is missing, the license must come from
        // the executable itself, or the process exits with code 3.
        if (string.IsNullOrEmpty(res.Email))
        {
          if (string.IsNullOrEmpty(res.Key))
          {
            res.Key = Path.Combine(Path.GetDirectoryName(executablePath), StringResolver.Get(42979));
            if (!File.Exists(res.Key))
            {
              embeddedLicense = LoadEmbeddedLicense(executablePath);
              if (!embeddedLicense)
              {
                MessageBox.Show(this, string.Format(QlmLicenseWizard2_Properties.Resources.EMBEDDED_LICENSE_NOT_FOUND), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(3);
              }
              ShowStep(5, StringResolver.Get(42001));
            }
          }
          else if (!File.Exists(res.Key))
          {
            MessageBox.Show(this, string.Format(QlmLicenseWizard2_Properties.Resources.LICENSE_FILE_NOT_FOUND, res.Key), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Environment.Exit(3);
          }
        }
      }
      catch (Exception ex)
      {
        res.ErrorText = ex.Message;
      }

      return res;
    }

    /// <summary>
    /// Applies the settings gathered on the worker task to the wizard control, in order: debug
    /// summary, trace flag, key-file settings or email, optional user details, page visibility,
    /// locked mode and title. PostInitialize then runs on the configured control, and finally an
    /// embedded or privacy-mode license is validated.
    /// </summary>
    private void ApplyWizardSettings(WizardSettings settings)
    {
      string key = settings.Key;
      string email = settings.Email;
      productCode = settings.ProductCode;
      string company = settings.Company;
      string address = settings.Address;
      string phone = settings.Phone;
      string owner = settings.Owner;
      string note = settings.Note;
      bool isTrial = settings.IsTrial;
      bool showPrivacy = settings.ShowPrivacy;
      QlmWizardControl.EUserRegistrationPageVisibility registrationPage = settings.RegistrationVisibility;
      int statusCode = settings.StatusCode;
      bool allowOffline = settings.AllowOffline;
      bool allowDeactivate = settings.AllowDeactivate;
      string serverName = settings.ServerName;
      QlmLicenseLib.FloatingDbFormat floatingFormat = settings.FloatingFormat;
      string message = settings.Message;

      // The debug summary lists only non-empty values and is skipped for an embedded license.
      if (debugMode && !embeddedLicense)
      {
        string details = string.Empty;
        if (!string.IsNullOrEmpty(key))
        {
          details = string.Concat(details, StringResolver.Get(49465), key, StringResolver.Get(49451));
        }
        if (!string.IsNullOrEmpty(productCode))
        {
          details = string.Concat(details, StringResolver.Get(49589), productCode, StringResolver.Get(49451));
        }
        if (!string.IsNullOrEmpty(company))
        {
          details = string.Concat(details, StringResolver.Get(54118), company, StringResolver.Get(49451));
        }
        if (!string.IsNullOrEmpty(address))
        {
          details = string.Concat(details, StringResolver.Get(54202), address, StringResolver.Get(49451));
        }
        if (!string.IsNullOrEmpty(owner))
        {
          details = string.Concat(details, StringResolver.Get(54223), owner, StringResolver.Get(49451));
        }
        ShowStep(10, details);
      }

      if (qlmWizardControl.License != null)
      {
        qlmWizardControl.License.TraceEnabled = traceMode;
      }

      // Settings come from the key file only when the license is not embedded and no email was
      // given; with an email, the email goes to the control instead.
      if (!embeddedLicense && string.IsNullOrEmpty(email))
      {
        try
        {
          // When the control accepts the key file, a separate license object is also loaded from
          // the same file using the control's web service URL; an empty URL or a failed load ends
          // the process with exit code 3.
          if (qlmWizardControl.LoadSettings(key, message, true))
          {
            QlmLicense license = LicenseValidator.CreateQlmLicense(true, string.Empty, string.Empty, string.Empty, false);
            license.DefaultWebServiceUrl = qlmWizardControl.QlmWebServiceUrl;

            if (string.IsNullOrEmpty(qlmWizardControl.QlmWebServiceUrl))
            {
              MessageBox.Show(this, string.Format(QlmLicenseWizard2_Properties.Resources.SERVER_URL_MISSING, key), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
              Environment.Exit(3);
            }

            string error = null;
            if (!license.LoadSettings(key, ref error))
            {
              MessageBox.Show(this, string.Format(QlmLicenseWizard2_Properties.Resources.SETTINGS_LOAD_FAILED, key, error), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
              Environment.Exit(3);
            }
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, string.Format(QlmLicenseWizard2_Properties.Resources.SETTINGS_LOAD_ERROR, key, ex.Message), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          // In debug mode a settings exception is reported but the wizard keeps running.
          if (!debugMode)
          {
            Environment.Exit(3);
          }
        }
      }
      else if (!string.IsNullOrEmpty(email))
      {
        qlmWizardControl.Email = email;
      }

      if (qlmWizardControl.License != null && debugMode)
      {
        object[] values = new object[4];
        values[0] = qlmWizardControl.License.ProductName;
        values[1] = qlmWizardControl.License.MajorVersion.ToString();
        values[2] = qlmWizardControl.License.MinorVersion.ToString();
        values[3] = qlmWizardControl.License.GUID;
        ShowStep(20, string.Format(StringResolver.Get(53307), values));
      }

      // Optional details are set only when given, so the control's defaults remain for anything
      // left out.
      if (!string.IsNullOrEmpty(phone))
      {
        qlmWizardControl.Phone = phone;
      }
      if (!string.IsNullOrEmpty(note))
      {
        qlmWizardControl.Note = note;
      }
      if (!string.IsNullOrEmpty(company) || !string.IsNullOrEmpty(address))
      {
        ShowStep(25, string.Format(StringResolver.Get(53361)));
        qlmWizardControl.SetCompanyInfo(company, address);
      }
      if (!string.IsNullOrEmpty(owner))
      {
        qlmWizardControl.LicenseOwner = owner;
      }
      if (!string.IsNullOrEmpty(serverName))
      {
        qlmWizardControl.ServerName = serverName;
      }

      // Offline mode shows the deactivation and offline activation pages and hides the online one;
      // without it, the deactivation page follows the deactivate option unless the control has
      // deactivation locked.
      if (allowOffline)
      {
        qlmWizardControl.QlmShowDeactivationPage = true;
        qlmWizardControl.QlmShowOfflineActivationPage = true;
        qlmWizardControl.QlmShowOnlineActivationPage = false;
        if (qlmWizardControl.IsFloatingLicense)
        {
          qlmWizardControl.AllowFloatingOffline = true;
        }
      }
      else if (!qlmWizardControl.DeactivationLocked)
      {
        qlmWizardControl.QlmShowDeactivationPage = allowDeactivate;
      }

      // The advanced tab appears if either offline or deactivation is allowed.
      qlmWizardControl.ShowAdvancedTab = allowDeactivate | allowOffline;
      qlmWizardControl.QlmShowDeactivate = allowDeactivate;
      qlmWizardControl.QlmFloatingLicenseDbFormat = floatingFormat;

      if (registrationPage != QlmWizardControl.EUserRegistrationPageVisibility.NotSet)
      {
        qlmWizardControl.QlmUserRegistrationPageVisibility = registrationPage;
      }

      // Status code 1 runs after the other page settings and overrides them: for example, with
      // offline allowed the offline page still ends up hidden, and the wizard is left in locked
      // mode with no next, change, cancel or buy buttons.
      if (statusCode == 1)
      {
        qlmWizardControl.QlmShowOfflineActivationPage = false;
        qlmWizardControl.HeaderLogoVisible = false;
        qlmWizardControl.CancelButtonVisibility = false;
        qlmWizardControl.QlmShowBuyNowButton = false;
        qlmWizardControl.QlmShowOnlineActivationPage = false;
        qlmWizardControl.QlmShowDeactivationPage = false;
        qlmWizardControl.QlmUserRegistrationPageVisibility = QlmWizardControl.EUserRegistrationPageVisibility.Never;
        qlmWizardControl.AllowRegistration = false;
        qlmWizardControl.ChangeButtonVisibility = QlmWizardControl.EShowButton.Never;
        qlmWizardControl.NextButtonVisibility = QlmWizardControl.EShowButton.Never;
        qlmWizardControl.LockedMode = true;
      }

      if (!string.IsNullOrEmpty(qlmWizardControl.QlmWizardTitle))
      {
        this.Text = qlmWizardControl.QlmWizardTitle;
      }

      // Must follow all the property changes above so the control's pages are rebuilt from the
      // final settings.
      qlmWizardControl.PostInitialize();

      // A trial skips validation. Otherwise, in privacy mode the key file's text replaces any
      // embedded license text before a validator is built from it; if the validator throws it
      // stays null and validation fails.
      if (embeddedLicense | showPrivacy)
      {
        if (isTrial)
        {
          ShowStep(30, string.Format(StringResolver.Get(53389)));
        }
        else
        {
          if (showPrivacy)
          {
            licenseText = File.ReadAllText(key, Encoding.UTF8);
          }

          ShowStep(35, string.Format(StringResolver.Get(53455), licenseText));

          try
          {
            activationLicense = new LicenseValidator(licenseText, true);
          }
          catch (Exception ex)
          {
            MessageBox.Show(this, ex.Message, applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }

          ShowStep(40, string.Format(StringResolver.Get(60143)));

          if (!ValidateEmbeddedLicense(activationLicense, licenseText))
          {
            // Error codes 201 and 202 move the wizard straight to the activation page; other
            // failures leave the current page.
            if (activationLicense != null && ((int)activationLicense.ErrorCode == 201 || (int)activationLicense.ErrorCode == 202))
            {
              qlmWizardControl.SelectActivationPage();
            }
            ShowStep(55, string.Format(StringResolver.Get(60217), string.Empty));
          }
        }
      }

      ShowStep(205, string.Format(StringResolver.Get(60281)));
    }

    /// <summary>
    /// Validates the license for the current product and computer. On success an evaluation license
    /// refreshes the control's status and pages. On failure, codes 201, 209 and 202 set the
    /// control's status to 2048, 64 and 8; other codes, including 0 for a null validator, leave it
    /// unchanged before the status is refreshed.
    /// </summary>
    private bool ValidateEmbeddedLicense(LicenseValidator validator, string licenseText)
    {
      bool needsActivation = false;
      string returnMsg = string.Empty;

      if (validator != null && validator.ValidateLicenseAtStartup(productCode, qlmWizardControl.ComputerID, ref needsActivation, ref returnMsg))
      {
        if (validator.IsEvaluation)
        {
          qlmWizardControl.UpdateLicenseStatus();
          qlmWizardControl.PostInitialize();
        }
        return true;
      }

      int errorCode = validator == null ? 0 : (int)validator.ErrorCode;
      if (errorCode == 201)
      {
        qlmWizardControl.licenseStatus = 2048;
      }
      else if (errorCode == 209)
      {
        qlmWizardControl.licenseStatus = 64;
      }
      else if (errorCode == 202)
      {
        qlmWizardControl.licenseStatus = 8;
      }

      qlmWizardControl.StatusMessage = string.Empty;
      qlmWizardControl.UpdateLicenseStatus();
      return false;
    }

    /// <summary>
    /// Turns the recorded outcome into the exit code, checking in order. Code 12 when privacy
    /// consent is required but neither given nor implied by a deactivation. For Activated or None:
    /// an embedded license is revalidated to 0 or 1, otherwise status flags decide 1 for invalid, 4
    /// for needs activation, 2 for an expired demo, and 0 for anything else. Deactivation gives 10
    /// or 11, floating registration 14 or 15, and any other outcome such as Cancelled gives 1.
    /// </summary>
    private int ComputeExitCode()
    {
      bool consentGiven = qlmWizardControl.PrivacyConsent == QlmWizardControl.EPrivacyConsentStatus.Accepted
        || qlmWizardControl.PrivacyConsent == QlmWizardControl.EPrivacyConsentStatus.Published
        || wizardOutcome == WizardOutcome.Deactivated;

      if (qlmWizardControl.PrivacyConsentRequired && !consentGiven)
      {
        ShowStep(60, string.Format(StringResolver.Get(60786)));
        myExitCode = 12;
        return myExitCode;
      }

      if (wizardOutcome == WizardOutcome.Activated || wizardOutcome == WizardOutcome.None)
      {
        // The status source is the embedded validator's license, then the control's license, and
        // if neither exists it is taken as invalid.
        if (embeddedLicense && activationLicense != null && activationLicense.QlmLicenseObject != null)
        {
          currentLicenseStatus = activationLicense.QlmLicenseObject.GetStatus();
          ShowStep(65, string.Format(StringResolver.Get(57896), currentLicenseStatus));
        }
        else if (qlmWizardControl.License != null)
        {
          currentLicenseStatus = qlmWizardControl.License.GetStatus();
          ShowStep(70, string.Format(StringResolver.Get(58041), currentLicenseStatus));
        }
        else
        {
          currentLicenseStatus = ELicenseStatus.EKeyInvalid;
          ShowStep(75, string.Format(StringResolver.Get(58080), currentLicenseStatus));
        }

        if (embeddedLicense && !skipValidation)
        {
          bool needsActivation = false;
          string returnMsg = string.Empty;

          if (activationLicense != null && activationLicense.ValidateLicenseAtStartup(productCode, qlmWizardControl.ComputerID, ref needsActivation, ref returnMsg))
          {
            myExitCode = 0;
          }
          else
          {
            myExitCode = 1;
          }

          ShowStep(80, string.Format(StringResolver.Get(58839), skipValidation));
          return myExitCode;
        }

        int status = (int)currentLicenseStatus;
        // Checks run in order and the first match wins, so an invalid flag outranks
        // needs-activation and demo; because of IsTrue, a status of 0 matches the first check and
        // gives 1.
        if (IsTrue(status, (int)ELicenseStatus.EKeyInvalid)
          || IsTrue(status, (int)ELicenseStatus.EKeyProductInvalid)
          || IsTrue(status, (int)ELicenseStatus.EKeyVersionInvalid)
          || IsTrue(status, (int)ELicenseStatus.EKeyMachineInvalid)
          || IsTrue(status, (int)ELicenseStatus.EKeyTampered))
        {
          myExitCode = 1;
        }
        else if (IsTrue(status, (int)ELicenseStatus.EKeyNeedsActivation))
        {
          myExitCode = 4;
        }
        else if (IsTrue(status, (int)ELicenseStatus.EKeyDemo))
        {
          myExitCode = IsTrue(status, (int)ELicenseStatus.EKeyExpired) ? 2 : 0;
        }
        else
        {
          myExitCode = 0;
        }
      }
      else if (wizardOutcome == WizardOutcome.Deactivated)
      {
        myExitCode = deactivateSucceeded ? 10 : 11;
      }
      else if (wizardOutcome == WizardOutcome.RegisteredFloating)
      {
        myExitCode = floatingRegistered ? 14 : 15;
      }
      else
      {
        myExitCode = 1;
      }

      return myExitCode;
    }

    /// <summary>
    /// Handles the wizard's close event: computes the exit code, warns after a successful embedded
    /// license, then ends the process with that code.
    /// </summary>
    private void ProductTabBtCloseClick()
    {
      int exitCode = ComputeExitCode();
      ShowStep(85, string.Format(StringResolver.Get(64384), exitCode));

      if (embeddedLicense && exitCode == 0)
      {
        ShowWarning();
      }

      Environment.Exit(exitCode);
    }

    private void ProductTabPageActivate(object sender, QlmControls.v10.ActivateEventArgs e)
    {
      // ComputeExitCode later replaces this status with one read from the license itself.
      currentLicenseStatus = e.status;
      wizardOutcome = WizardOutcome.Activated;
    }

    private void ProductTabPageRegisterFloatingLicense(object sender, QlmControls.v10.RegisterFloatingLicenseEventArgs e)
    {
      floatingRegistered = e.status;
      wizardOutcome = WizardOutcome.RegisteredFloating;
    }

    private void ProductTabBtnCancelClick()
    {
      // Cancel always exits with code 4, whatever the license state.
      wizardOutcome = WizardOutcome.Cancelled;
      myExitCode = 4;
      this.Close();
      Environment.Exit(myExitCode);
    }

    private void ProductTabPageDeactivate(object sender, QlmControls.v10.DeactivateEventArgs e)
    {
      wizardOutcome = WizardOutcome.Deactivated;
      deactivateSucceeded = e.status;
    }

    private void ProductTabPageTryClick()
    {
      // Trying is scored like an activation, so the exit code comes from the current license
      // status.
      wizardOutcome = WizardOutcome.Activated;
      ProductTabBtCloseClick();
    }

    private void ProductTabPageBuyClick()
    {
    }

    /// <summary>
    /// True when value contains every bit of flag, or when value has no bits outside flag. Example:
    /// value 4 with flag 6 gives 4 &amp; 6 = 4, which equals value, so true; a value of 0 is true
    /// for any flag.
    /// </summary>
    private bool IsTrue(int value, int flag)
    {
      if ((value & flag) == value || (value & flag) == flag)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Reads two blocks from the executable with the packer. The first, decoded as UTF-8, is the
    /// license text passed to the wizard control; the second is decrypted with the license's
    /// encryption key. True only when that decrypted block is non-null; read errors, a missing
    /// first block or any exception give false.
    /// </summary>
    private bool LoadEmbeddedLicense(string path)
    {
      bool loaded = false;
      licenseText = string.Empty;

      try
      {
        QlmExePacker packer = new QlmExePacker(path, false, true);
        long size = 0L;
        bool flag = false;
        byte[] data = null;

        try
        {
          data = packer.ReadData(0, ref size, ref flag);
        }
        catch (Exception ex)
        {
          ShowStep(90, string.Format(StringResolver.Get(62586), ex.Message));
          return false;
        }

        packedFlag |= flag;

        if (data == null)
        {
          ShowStep(95, StringResolver.Get(3986));
          return false;
        }

        licenseText = Encoding.UTF8.GetString(data);
        ShowStep(100, string.Concat(StringResolver.Get(4070), licenseText));
        qlmWizardControl.EmbeddedLicense = licenseText;

        embeddedData = packer.ReadData(0, ref size, ref flag);
        packedFlag |= flag;

        if (embeddedData != null)
        {
          qlmWizardControl.License.GetEncryptionKey();
          embeddedData = QlmExePacker.Decrypt(embeddedData, qlmWizardControl.License.GetEncryptionKey());
          // The result depends only on whether decryption produced data.
          loaded = embeddedData != null;
        }
        else if (debugMode)
        {
          MessageBox.Show(this, StringResolver.Get(3095), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, string.Format(StringResolver.Get(3502), ex.Message), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return loaded;
    }

    private void ShowWarning()
    {
      MessageBox.Show(this, StringResolver.Get(1227), applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// The step number is not shown; each message appears as a modal box only in debug or trace
    /// mode, so the wizard waits for the user at every step.
    /// </summary>
    private void ShowStep(int step, string message)
    {
      if (debugMode || traceMode)
      {
        MessageBox.Show(this, message, applicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Validates a stored license key. It prefers the computer-bound key, falls back to the
    /// activation key, and returns false when neither exists. Any invalid, exceeded-instance or
    /// tampered flag fails; a demo passes with its days left unless expired; a permanent key
    /// passes; any other status fails. A passing key whose license type requires activation is
    /// turned into false with needsActivation set.
    /// </summary>
    public bool ValidateLicense(QlmLicenseLib.QlmLicense license, ref bool needsActivation, string computerID, out bool demoLicense, out int remainingDays, ref string returnMsg)
    {
      bool result = false;
      string activationKey = string.Empty;
      string computerKey = string.Empty;
      demoLicense = false;
      remainingDays = -1;

      license.ReadKeys(ref activationKey, ref computerKey);
      ShowStep(140, string.Format(StringResolver.Get(1511), activationKey, computerKey, computerID));

      // Cleared after reading the keys, so even the early no-key return reports no activation
      // needed.
      needsActivation = false;

      string licenseKey = computerKey;
      if (string.IsNullOrEmpty(licenseKey))
      {
        licenseKey = activationKey;
        if (string.IsNullOrEmpty(licenseKey))
        {
          return false;
        }
      }

      returnMsg = license.ValidateLicenseEx(licenseKey, computerID);

      int status = (int)license.GetStatus();
      ShowStep(145, string.Format(StringResolver.Get(6673), licenseKey, computerID, returnMsg, status));

      if (IsTrue(status, (int)ELicenseStatus.EKeyInvalid)
        || IsTrue(status, (int)ELicenseStatus.EKeyProductInvalid)
        || IsTrue(status, (int)ELicenseStatus.EKeyVersionInvalid)
        || IsTrue(status, (int)ELicenseStatus.EKeyMachineInvalid)
        || IsTrue(status, (int)ELicenseStatus.EKeyExceededAllowedInstances)
        || IsTrue(status, (int)ELicenseStatus.EKeyTampered))
      {
        result = false;
      }
      else if (IsTrue(status, (int)ELicenseStatus.EKeyDemo))
      {
        if (IsTrue(status, (int)ELicenseStatus.EKeyExpired))
        {
          result = false;
        }
        else
        {
          demoLicense = true;
          remainingDays = license.DaysLeft;
          result = true;
        }
      }
      else if (IsTrue(status, (int)ELicenseStatus.EKeyPermanent))
      {
        result = true;
      }

      if (result)
      {
        if (license.RequiresActivation(license.LicenseType))
        {
          needsActivation = true;
          result = false;
        }
      }

      return result;
    }

    /// <summary>
    /// Runs on the thread-pool task from QlmWizardShown and passes the language code through as the
    /// settings message.
    /// </summary>
    private WizardSettings ReadWizardSettings()
    {
      return GetUserWizardArguments(languageCode);
    }

    /// <summary>
    /// Carries the parsed arguments from the worker task to ApplyWizardSettings on the UI thread.
    /// DatabaseFile holds the text parsed as the reference date, StatusCode is -1 when absent, and
    /// ErrorText holds the message of any exception caught while reading.
    /// </summary>
    internal class WizardSettings
    {
      public string Key;
      public string Email;
      public string ProductCode;
      public string Company;
      public string Address;
      public string Phone;
      public string Owner;
      public string Note;
      public string ServerName;
      public QlmLicenseLib.FloatingDbFormat FloatingFormat;
      public string DatabaseFile;
      public bool AllowOffline;
      public bool AllowDeactivate;
      public QlmControls.v10.QlmWizardControl.EUserRegistrationPageVisibility RegistrationVisibility;
      public int StatusCode;
      public bool ShowHelp;
      public bool IsTrial;
      public bool ShowPrivacy;
      public string Message;
      public string ErrorText;
    }

    /// <summary>
    /// Records which wizard action ended the session; ComputeExitCode maps each value to its own
    /// exit code range.
    /// </summary>
    private enum WizardOutcome : int
    {
      None = 0,
      Activated = 1,
      Deactivated = 2,
      Cancelled = 3,
      RegisteredFloating = 4,
    }
  }

}
