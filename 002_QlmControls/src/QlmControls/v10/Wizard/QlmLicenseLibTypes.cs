using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using QlmControls;
using QlmControls.v10;

// The project's own helpers that sit in the licensing library's namespace: the secure settings
// that the floating licence keeps, the default connection and bundle checks of the wizard, and
// small utilities on the wizard's buttons.

namespace QlmLicenseLib
{
    /// <summary>
    /// Settings that the wizard keeps beside a floating-licence database: the computer id, crypto
    /// key and database path stored for it, read back when the database is opened again.
    /// </summary>
    internal static class QlmSecureSettings
    {
        private static string SettingsFile(QlmWizardControl wizard)
        {
            string folder = wizard.license != null ? wizard.license.GetDataLocation() : Path.GetTempPath();
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "QlmSecureSettings.xml");
        }

        private static string Read(QlmWizardControl wizard, string name)
        {
            string file = SettingsFile(wizard);
            if (!File.Exists(file))
                return string.Empty;
            var doc = new System.Xml.XmlDocument();
            doc.Load(file);
            foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Attributes != null && node.Attributes["name"] != null && node.Attributes["name"].Value == name)
                    return node.InnerText;
            }
            return string.Empty;
        }

        internal static void Write(QlmWizardControl wizard, string name, string value)
        {
            string file = SettingsFile(wizard);
            var doc = new System.Xml.XmlDocument();
            if (File.Exists(file))
                doc.Load(file);
            else
                doc.AppendChild(doc.CreateElement("settings"));
            System.Xml.XmlElement found = null;
            foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Attributes != null && node.Attributes["name"] != null && node.Attributes["name"].Value == name)
                    found = (System.Xml.XmlElement)node;
            }
            if (found == null)
            {
                found = doc.CreateElement("setting");
                found.SetAttribute("name", name);
                doc.DocumentElement.AppendChild(found);
            }
            found.InnerText = value ?? string.Empty;
            doc.Save(file);
        }

        /// <summary>Expands %VAR% references in a database path.</summary>
        public static string ExpandEnvVars(string path)
        {
            return Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>The database path stored for this database, or empty when none was stored.</summary>
        public static string GetStoredDatabasePath(QlmWizardControl wizard, string path)
        {
            return Read(wizard, "dbpath:" + Path.GetFileName(path));
        }

        /// <summary>The computer id stored for this database; this computer's id when none was stored.</summary>
        public static string GetStoredComputerID(QlmWizardControl wizard, string path)
        {
            string id = Read(wizard, "computerid:" + path);
            return string.IsNullOrEmpty(id) ? wizard.computerID : id;
        }

        /// <summary>The key that encrypts the activation key in the floating store.</summary>
        public static string GetStoredCryptoKey(QlmWizardControl wizard, string computerKey)
        {
            string key = Read(wizard, "cryptokey");
            return string.IsNullOrEmpty(key) ? wizard.encryptionKey : key;
        }

        /// <summary>Whether the floating licence database is to be registered (the wizard's setting).</summary>
        public static bool LoadValue(QlmWizardControl wizard)
        {
            return wizard.QlmRegisterFloatingLicenseDatabase;
        }
    }

    /// <summary>The wizard's defaults for reaching the licence server and for licence bundles.</summary>
    internal static class QlmLicensePropertyDefaults
    {
        /// <summary>
        /// True when the licence is not chosen from a bundle: the bundle page is shown only when
        /// the wizard's program ships a bundle file ("*.bundle.xml") beside it.
        /// </summary>
        public static bool ImportLicenseBundle1(Type wizardType)
        {
            string folder = Path.GetDirectoryName(wizardType.Assembly.Location);
            return string.IsNullOrEmpty(folder) || Directory.GetFiles(folder, "*.bundle.xml").Length == 0;
        }

        /// <summary>The address of the licence server that the wizard talks to.</summary>
        public static string ConnectionLicenseServer(QlmWizardControl wizard)
        {
            return wizard.QlmWebServiceUrl;
        }

        /// <summary>Asks the licence server whether it can be reached.</summary>
        public static bool InstallLicenseBundle(string webServiceUrl, string unused, out string result, out DateTime lastOnlineConnectionUtc)
        {
            var license = new QlmLicense();
            bool ok = license.Ping(webServiceUrl, out result, out DateTime serverDate);
            lastOnlineConnectionUtc = ok ? serverDate : DateTime.MinValue;
            return ok;
        }
    }

    /// <summary>Small utilities on the wizard's buttons and licences.</summary>
    internal static class QlmUtils
    {
        public static Image GetButtonImage(QlmButton button)
        {
            return button.Image;
        }

        public static void SetButtonImage(QlmButton button, Image image)
        {
            button.Image = image;
            button.HoverImage = image;
        }

        /// <summary>Widens the control so that its text fits, by the given factor of the text width.</summary>
        public static void ScaleControl(Control owner, Control control, double factor)
        {
            using (Graphics g = owner.CreateGraphics())
            {
                int width = (int)Math.Ceiling(g.MeasureString(control.Text, control.Font).Width * factor);
                if (width > control.Width)
                    control.Width = width;
            }
        }

        /// <summary>The licence type as the floating store records it.</summary>
        public static string ConvertLicenseTypeToString(QlmLicense license)
        {
            return license == null ? string.Empty : license.LicenseType.ToString();
        }
    }
}
