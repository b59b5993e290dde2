// Stand-in for the licensing library (QlmLicenseLib): floating licences. The floating licence
// store is a local XML file at the path given (for every store kind: XML, Access and SQL), which
// holds the pool's activation key, its owner and the list of computers that use it. Issuing a key
// from the pool needs the licence server, which refuses, and a floating licence is valid only
// with a valid key, which no key is.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace QlmLicenseLib
{
    public class QlmFloatingBase
    {
        private const string RootName = "FloatingLicenses";
        private const string CurrentVersion = "1";

        private static string constructionError = string.Empty;

        internal QlmFloatingBase(string computerID, string path, QlmLicense license)
        {
            ComputerID = computerID ?? string.Empty;
            DatabasePath = path ?? string.Empty;
            License = license;
            ActivationKey = string.Empty;
            constructionError = string.Empty;
            if (license == null)
            {
                constructionError = "The floating license was opened without a license object.";
            }
            else if (string.IsNullOrEmpty(ComputerID))
            {
                constructionError = "The floating license was opened without a computer id.";
            }
        }

        internal QlmLicense License { get; private set; }
        internal string ComputerID { get; private set; }
        internal string DatabasePath { get; private set; }
        internal string ActivationKey { get; private set; }

        /// <summary>
        /// Returns the message of the property found missing when the last floating licence was
        /// opened, or an empty string.
        /// </summary>
        public static string ExceptionPropertyMissingDuringConstruction()
        {
            return constructionError;
        }

        internal static void CreateStore(string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            new XDocument(new XElement(RootName,
                new XAttribute("version", CurrentVersion),
                new XElement("ActivationKey", string.Empty),
                new XElement("IssueActivationKey", string.Empty),
                new XElement("Company", string.Empty),
                new XElement("Customer", string.Empty),
                new XElement("Email", string.Empty),
                new XElement("MonthlyFeesApplies", string.Empty),
                new XElement("Computers"))).Save(path);
        }

        private XDocument Load()
        {
            return XDocument.Load(DatabasePath);
        }

        private string Read(XDocument doc, string name)
        {
            return (string)doc.Root.Element(name) ?? string.Empty;
        }

        /// <summary>
        /// Brings an older store up to the current layout: the version mark and the computer list.
        /// </summary>
        internal void Upgrade(bool force)
        {
            if (!File.Exists(DatabasePath))
            {
                return;
            }
            XDocument doc = Load();
            if (!force && (string)doc.Root.Attribute("version") == CurrentVersion && doc.Root.Element("Computers") != null)
            {
                return;
            }
            doc.Root.SetAttributeValue("version", CurrentVersion);
            if (doc.Root.Element("Computers") == null)
            {
                doc.Root.Add(new XElement("Computers"));
            }
            doc.Save(DatabasePath);
        }

        internal bool GetPoolCapabilities(out string issueActivationKey, out string computerName, out string company, out string customer,
            out string email, out string monthlyFeesApplies)
        {
            issueActivationKey = computerName = company = customer = email = monthlyFeesApplies = string.Empty;
            if (!File.Exists(DatabasePath))
            {
                return false;
            }
            XDocument doc = Load();
            issueActivationKey = Read(doc, "IssueActivationKey");
            company = Read(doc, "Company");
            customer = Read(doc, "Customer");
            email = Read(doc, "Email");
            monthlyFeesApplies = Read(doc, "MonthlyFeesApplies");
            XElement computer = FindComputer(doc, ComputerID);
            computerName = computer == null ? Environment.MachineName : (string)computer.Attribute("name") ?? string.Empty;
            return true;
        }

        internal bool LoadKey(string path, string password, bool forceIssue, out bool keyIssued, out string errorMessage)
        {
            keyIssued = false;
            errorMessage = string.Empty;
            DatabasePath = path ?? string.Empty;
            if (!File.Exists(DatabasePath))
            {
                errorMessage = string.Format("The floating license database \"{0}\" was not found.", DatabasePath);
                return false;
            }
            ActivationKey = Read(Load(), "ActivationKey");
            if (forceIssue)
            {
                errorMessage = LicenseServer.Refuse(License == null ? string.Empty : License.DefaultWebServiceUrl);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A computer of the list is activated only when the key stored for it validates; no key
        /// does.
        /// </summary>
        public QlmActivationStatus GetActivationState(string computerID, out string emailKey)
        {
            emailKey = string.Empty;
            if (!File.Exists(DatabasePath))
            {
                return QlmActivationStatus.NotActivated;
            }
            XDocument doc = Load();
            emailKey = Read(doc, "Email");
            XElement computer = FindComputer(doc, computerID);
            string message = string.Empty;
            return computer != null && License != null && License.ValidateLicenseKeys((string)computer.Attribute("activationKey"), string.Empty, computerID, ref message)
                ? QlmActivationStatus.Activated
                : QlmActivationStatus.NotActivated;
        }

        /// <summary>
        /// Saves the activation key in the store once it validates; no key does, so nothing is
        /// saved.
        /// </summary>
        public bool SaveActivationKey(string activationKey, string computerKey, string cryptoKey)
        {
            string message = string.Empty;
            if (License == null || !License.ValidateLicenseKeys(activationKey, computerKey, ComputerID, ref message))
            {
                return false;
            }
            XDocument doc = Load();
            doc.Root.SetElementValue("ActivationKey", activationKey ?? string.Empty);
            doc.Save(DatabasePath);
            ActivationKey = activationKey ?? string.Empty;
            return true;
        }

        /// <summary>
        /// Registers this computer in the store's computer list, or updates its entry.
        /// </summary>
        public void UpdateComputerList(string licenseType, string activationKey, string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                DatabasePath = path;
            }
            XDocument doc = Load();
            XElement computers = doc.Root.Element("Computers");
            if (computers == null)
            {
                computers = new XElement("Computers");
                doc.Root.Add(computers);
            }
            XElement computer = FindComputer(doc, ComputerID);
            if (computer == null)
            {
                computer = new XElement("Computer", new XAttribute("id", ComputerID));
                computers.Add(computer);
            }
            computer.SetAttributeValue("name", Environment.MachineName);
            computer.SetAttributeValue("licenseType", licenseType ?? string.Empty);
            computer.SetAttributeValue("activationKey", activationKey ?? string.Empty);
            computer.SetAttributeValue("lastSeen", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            doc.Save(DatabasePath);
        }

        private static XElement FindComputer(XDocument doc, string computerID)
        {
            XElement computers = doc.Root.Element("Computers");
            if (computers == null)
            {
                return null;
            }
            return computers.Elements("Computer").FirstOrDefault(c => string.Equals((string)c.Attribute("id"), computerID, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class QlmFloatingXml : QlmFloatingBase
    {
        private QlmFloatingXml(string computerID, QlmLicense license)
            : base(computerID, string.Empty, license)
        {
        }

        /// <summary>
        /// Opens an XML floating licence store; its path is given when the key is loaded.
        /// </summary>
        public static QlmFloatingBase FloatingLicenseOpen(string computerID, QlmLicense license)
        {
            return new QlmFloatingXml(computerID, license);
        }
    }

    public class QlmFloatingAccess : QlmFloatingBase
    {
        private QlmFloatingAccess(string path, string computerID, QlmLicense license)
            : base(computerID, path, license)
        {
        }

        /// <summary>
        /// Opens the floating licence store at path. A computer id stored with the database takes
        /// the place of the one given.
        /// </summary>
        public static QlmFloatingBase FloatingLicenseOpen(string path, string password, string storedComputerID, QlmLicense license, string computerID)
        {
            return new QlmFloatingAccess(path, string.IsNullOrEmpty(storedComputerID) ? computerID : storedComputerID, license);
        }
    }

    public class QlmFloatingSql : QlmFloatingBase
    {
        private QlmFloatingSql(string computerID, string path, QlmLicense license)
            : base(computerID, path, license)
        {
        }

        public static string MsgBoxCaption
        {
            get { return "Floating License"; }
        }

        public static QlmFloatingBase FloatingLicenseOpen(string computerID, string path, string password, QlmLicense license)
        {
            return new QlmFloatingSql(computerID, path, license);
        }
    }

    public static class QlmSql
    {
        /// <summary>
        /// Creates an empty floating licence store at path.
        /// </summary>
        public static void CreateFloatingLicenseDatabase(string dsnConnectionString, string path)
        {
            QlmFloatingBase.CreateStore(path);
        }
    }

    public static class Globals
    {
        public static string DefaultFloatingDatabaseFile
        {
            get { return "QlmFloatingLicenses.xml"; }
        }

        /// <summary>
        /// Creates an empty floating licence store at path; a folder gets a file of the given
        /// name.
        /// </summary>
        public static void CreateFloatingDb(string fileName, string path)
        {
            if (Directory.Exists(path))
            {
                path = Path.Combine(path, fileName);
            }
            QlmFloatingBase.CreateStore(path);
        }
    }

    public class QlmFloatingLicenseMgr
    {
        private readonly string connectionStringFile;
        private readonly QlmLicense license;

        public QlmFloatingLicenseMgr(string connectionStringFile, QlmLicense license)
        {
            this.connectionStringFile = connectionStringFile;
            this.license = license;
        }

        /// <summary>
        /// Reads the floating database's connection string: from the given file where there is
        /// one, else the database path set on the licence.
        /// </summary>
        public void ReadConnectionString(ref string connectionString)
        {
            if (!string.IsNullOrEmpty(connectionStringFile) && File.Exists(connectionStringFile))
            {
                connectionString = File.ReadAllText(connectionStringFile).Trim();
            }
            else if (license != null && !string.IsNullOrEmpty(license.FloatingLicenseDbPath))
            {
                connectionString = license.FloatingLicenseDbPath;
            }
        }

        public FloatingDbType GetDatabaseType(string connectionString)
        {
            string value = (connectionString ?? string.Empty).Trim();
            string extension = Path.GetExtension(value.IndexOf(';') < 0 ? value : string.Empty).ToLowerInvariant();
            if (extension == ".sqlite" || extension == ".db")
            {
                return FloatingDbType.Sqlite;
            }
            if (value.IndexOf(';') >= 0 && value.IndexOf('=') >= 0)
            {
                return FloatingDbType.SqlServer;
            }
            return FloatingDbType.Xml;
        }
    }
}
