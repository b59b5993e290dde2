/*
 * Keeps a license wizard's process-wide state in static fields and provides setup, license storage
 * and logging helpers around them. Initialize fills CurrentUser, InstallDir, UserDir,
 * SOFTWARE_VERSION and the license key from the machine registry. The license-file methods then
 * use UserDir, InstallDir and ISGUIDE, so Initialize should run, and ISGUIDE should be assigned,
 * before they are called. RegisterLicense writes keys to the registry and keeps copies in
 * appLicenseKey and appActivationKey. Every Write method logs through m_evtLog and returns false
 * without logging while it is null. IsBool is a separate three-state boolean type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using QlmLicenseLib;

namespace PelreBex
{
	public class IsApp
	{
		public static string PRODUCT_NAME		= "QlmLicenseWizard";
		public static string EVENT_LOG_SOURCE   = "QlmLicenseWizard";
		public static string EVENT_LOG_LEVEL    = "4";
		public static string MANUFACTURER_NAME	= "Quick License Manager";
		public static string INSTALLDIR         = @"Installfolder";
		public static string LICENSEKEY			= "LicenseKey";
		public static string ACTIVATIONKEY		= "ActivationKey";
		public static string ACTIVE_LOCATION		= "ActiveOnURL1";
		public static string ACTIVE_LOCATION_STATUS = "ActiveOnStatus";
		public static string LOCATION_TO_ACTIVATE	= "Availableurl5";
		public static string HELP_FILE              = "QlmLicenseWizardHelp.chm";
		public static string EXE_NAME               = "QlmLicenseWizard.exe";
		public static string SOFTWARE_VERSION       = "20.1.26319.7";
		public static string LOG_FILE               = string.Empty;
		public static string COMPANY_URL = "www.vendor-site.example";
		public static string CHAT_URL = null;
        public static string COMPANY_EMAIL = "sales@vendor-site.example";
		public static string DATE_FORMAT		= "dd-MM-yyyy";
        public static char LICENSE_KEY_SEPARATOR = ';';
		public static int    PRODUCT_ID = 4;
		public static int    MAJOR_VERSION = 2;
		public static int    MINOR_VERSION = 0;
		/// <summary>
		/// Starts as null and is never assigned in this class.
		/// </summary>
		public static string GuidPrefix;
        /// <summary>
        /// Default RC4 key for creating and reading license files. It is null until something
        /// assigns it.
        /// </summary>
        public static string ISGUIDE;
		public static string FOLDER_DATA	= "\\Data";
		public static string FOLDER_HTML	= "\\Html";
		public static string FOLDER_IMAGES	= "\\images";
		public static string FOLDER_ICONS	= "\\icons";


		/// <summary>
		/// Backing field for LicenseStatus. Until it is set, it holds the enum default, LicenseOK.
		/// </summary>
		protected static IsApp.ELicenseState m_eLicenseStatus;

		public static IsResourceManager m_ResourceMgr;
		public static IsEventLog m_evtLog;
		public static string InstallDir = string.Empty;
		public static string CurrentUser = string.Empty;
		public static string LicenseKey
		{
			get{return appLicenseKey;}
			set{appLicenseKey=value;}
		}
		public static string ActivationKey
		{
			get{return appActivationKey;}
			set{appActivationKey=value;}
		}
		
		/// <summary>
		/// Always returns true. Any exception is logged and swallowed, so fields set before the
		/// failure keep their new values and later ones keep their old values. Log calls made
		/// before m_evtLog is assigned are dropped.
		/// </summary>
		public static bool Initialize()
		{
			string sKeyName=String.Empty;
			Assembly myAssembly=null;
			try
			{
				if(SystemParameters.IsWindowsNT())
					CurrentUser=ProtectedData.Unprotect(SecurityUtils.CurrentUserName());
					
				WriteError("Initializing license wizard for user '"+CurrentUser+"'",5,"IsApp::Initialize");
				// The registry path is SOFTWARE\<MANUFACTURER_NAME>\<PRODUCT_NAME>, the same path
				// RegisterLicense writes to.
				sKeyName=@"SOFTWARE\"+MANUFACTURER_NAME;
				sKeyName=sKeyName+@"\"+PRODUCT_NAME;
				myAssembly = Assembly.GetEntryAssembly();
				// GetEntryAssembly returns null when the code is hosted from unmanaged code, so
				// the calling assembly is used for the location and version instead.
				if(myAssembly == null)
					myAssembly = Assembly.GetCallingAssembly();
				InstallDir=IOUtils.ProperDirectory(myAssembly.Location);
				// If the assembly sits in the resource folder, ProperDirectory is applied a second
				// time so InstallDir is not left pointing at that folder.
				if(String.Equals(InstallDir,QlmLicenseWizard.RESOURCE_DIR,StringComparison.InvariantCultureIgnoreCase))
					InstallDir=IOUtils.ProperDirectory(InstallDir);
				SOFTWARE_VERSION=myAssembly.GetName().Version.ToString();

				if(SystemParameters.IsWindowsNT())
					appLicenseKey=WinRegUtils.ReadKey(Registry.LocalMachine,sKeyName,LICENSEKEY);

				// UserDir is built only when it is empty. A caller can preset it to override the
				// per-user application-data folder.
				if(UserDir.Length==0)
				{
					UserDir=IOUtils.GetSpecialFolderPath(Environment.SpecialFolder.ApplicationData);
					UserDir=IOUtils.ProperPath(UserDir,MANUFACTURER_NAME);
					UserDir=IOUtils.ProperPath(UserDir,PRODUCT_NAME);
					if(!IOUtils.IOExists(UserDir))
						IOUtils.CreateDirectory(UserDir);
				}


				// When the computed install folder is missing, the current working directory is
				// used instead.
				if(!IOUtils.IOExists(InstallDir))
				{
					InstallDir=IOUtils.ProperDirectory(IOUtils.CurrentDirectory());
					if(String.Equals(InstallDir,QlmLicenseWizard.RESOURCE_DIR,StringComparison.InvariantCultureIgnoreCase))
						InstallDir=IOUtils.ProperDirectory(InstallDir);
					WriteError("Using License manager installation folder '"+InstallDir+"'",10,"IsApp::Initialize");
				}
				else
					WriteError(String.Format("Using License manager installation folder '{0}' and user folder '{1}'",InstallDir,UserDir),15,"IsApp::Initialize");
			}
			catch(System.Exception e)
			{
				WriteException(e,20,"IsApp::Initialize");
			}
			return true;
		}

        public static string GetBasicSystemInformation()
		{
			string sInfo=string.Empty;
			try
			{
				sInfo=String.Format("User Name:{0}\n"
					+ "Logon User:{1}\n"
					+ "Terminal Server Session:{2}\n"
					+ "Processor Architecture:{3}\n"
					+ "OS Version:{4}\n"
					+ "QLM Enterprise version:{5}\n"
					, Environment.UserInteractive
					, SecurityUtils.CurrentUserName()
					, SystemParameters.IsTerminalServer()
					, SystemParameters.ProcessorArchitecture()
					, SystemParameters.GetOSName()
					, IsApp.SOFTWARE_VERSION
					);
			}
			catch(System.Exception e){WriteException(e,25,"IsApp::CtmFramework::GetBasicSystemInformation");}
			return sInfo;
		}
		/// <summary>
		/// Returns false only on non-NT systems. If the registry key cannot be opened, nothing is
		/// stored on disk, but the in-memory keys are still updated and true is returned.
		/// </summary>
		public static bool RegisterLicense(string activationKey,string computerKey)
		{
			string keyName;
			if (!SystemParameters.IsWindowsNT())
			{
				return false;
			}
			RegistryKey localKey = Registry.LocalMachine;
			keyName=@"SOFTWARE\"+IsApp.MANUFACTURER_NAME;
			keyName=keyName+@"\"+IsApp.PRODUCT_NAME;
			RegistryKey key = localKey.OpenSubKey(keyName, true);
			if (key != null)
			{
				// The activationKey argument goes to the ActivationKey value, and computerKey is
				// stored under the LicenseKey value name.
				WinRegUtils.WriteKey(key, IsApp.ACTIVATIONKEY, activationKey);
				WinRegUtils.WriteKey(key, IsApp.LICENSEKEY, computerKey);
			}
			appActivationKey= activationKey;
			appLicenseKey=computerKey;
			return true;
		}
		/// <summary>
		/// Matches case-insensitively and returns the element as written in args. For example, args
		/// {"/Silent","x"} with strArg "/silent" returns "/Silent" and sets nIndex to 0. When there
		/// is no match, nIndex is left unchanged and an empty string is returned.
		/// </summary>
		public static string QueryCommandLineArgument(string[] args,string strArg,ref int nIndex)
		{
			int nFound=0;
			if(args.Length!=0)
			{
				while(nFound<args.Length)
				{
					if(0==String.Compare(args[nFound],strArg,true))
					{
						nIndex=nFound;
						return args[nFound];
					}
					nFound++;
				}
			}
			return string.Empty;
		}

		public static IsApp.ELicenseState LicenseStatus
		{
			get
			{
				return m_eLicenseStatus;
			}
			set
			{
				m_eLicenseStatus = value;
			}
		}



		public static string licenseEvaluationMessage=String.Empty;
		public static SmtpSender SmtpService=null;
		public static SoGraphMail soGraphMail=null;
		public static SoGmailApi soGmail=null;
		/// <summary>
		/// Writes one licenseContainer element whose licensekey attribute holds company, user and
		/// email joined with '!' and RC4-encrypted. An empty encKey falls back to ISGUIDE. The
		/// writer is closed in finally, even on failure.
		/// </summary>
		public static bool CreateLicenseFile(string fileName,string company, string user,string email,string encKey)
		{
			string comment;
			XmlTextWriter  w = null;
			bool bRetVal=false;
			try
			{
				if(String.IsNullOrEmpty(encKey))
					encKey=ISGUIDE;
				w=XmlUtils.MyTextWriter(fileName,Encoding.UTF8);
				comment=IsCryptography.Rc4Encrypt(company+"!"+user+"!"+email,encKey);
				w.Formatting=Formatting.Indented;
				w.Indentation=4;
				w.WriteStartDocument();
				w.WriteStartElement(@"licenseContainer");
				w.WriteAttributeString(@"licensekey",comment);
				w.WriteEndElement();
				bRetVal=true;
			}
			catch (System.Exception e)
			{
				bRetVal=false;
				IsApp.WriteError(e.Message,30,"IsApp::CtmFramework::CreateLicenseFile");
			}
			finally
			{
				XmlUtils.CloseTextWriter(w);
			}
			return bRetVal;

		}
		/// <summary>
		/// Writes the same file to UserDir and to InstallDir. The non-short-circuit &amp;= means
		/// both writes are always attempted, and true is returned only if both succeed.
		/// </summary>
		public static bool CreateLicenseFile(string company, string user,string email)
		{
			bool bRetVal=false;
			try
			{
				string fileName=UserDir+@"\"+"license.dat";
				bRetVal = CreateLicenseFile(fileName,company,user,email,ISGUIDE);
				fileName=InstallDir+@"\"+"license.dat";
				bRetVal &= CreateLicenseFile(fileName,company,user,email,ISGUIDE);
			}
			catch (System.Exception e)
			{
				IsApp.WriteException(e,55,"IsApp::CtmFramework::CreateLicenseFile");
			}
			return bRetVal;
		}
		/// <summary>
		/// The copy in UserDir takes precedence over the one in InstallDir. The ref parameters
		/// change only when bRetVal becomes true.
		/// </summary>
		public static bool ReadLicenseFile(ref string company, ref string user,ref string email)
		{
			string[] sValues;
			XmlTextWriter  w = null;
			bool bRetVal=false;
			try
			{
				string fileName=UserDir+@"\"+"license.dat";
				if(!File.Exists(fileName))
					fileName=InstallDir+@"\"+"license.dat";
				if(File.Exists(fileName))
				{
					FileStream fs= IOUtils.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					try
					{
						XmlDocument doc=XmlUtils.CreateFromValidatingReader();
						doc.Load(fs);
						string strVal = XmlUtils.SingleSelectValue(doc, doc, "/licenseContainer", false);
						string strValDecrypted=XmlUtils.Attribute(strVal,"licensekey","");
						// This loop is a breakable block that runs at most once. It exits early on
						// an empty attribute, or after logging when the decrypted fields match the
						// test placeholders.
						while(true)
						{
							if(strValDecrypted.Length<=0)
								break;
							WriteError("IDS_CMDSET_ERROR_INVALID_KEY",40, @"IsApp::CtmFramework::ReadLicenseFile");
							// Decrypts with ISGUIDE whatever encKey was used to create the file.
							sValues=IsCryptography.Rc4Decrypt(strValDecrypted,ISGUIDE).Split('!');
							if(!sValues[1].Equals("test"))
							{
								if(!sValues[3].Equals("test@test.com"))
								{
									company=sValues[0];
									user=sValues[2];
									email=sValues[4];
									bRetVal=true;
									break;
								}
							}
							WriteError("IDS_EMAIL_ERROR_WRONG_ADDRESS",50,@"IsApp::CtmFramework::ReadLicenseFile");
							break;
						}
					}
					finally
					{
						if(fs != null) fs.Close();
					}
				}
				else
					IsApp.WriteError("Could not find license file '"+fileName+"'",45,@"IsApp::CtmFramework::ReadLicenseFile");
			}
			catch (System.Exception e)
			{
				bRetVal=false;
				IsApp.WriteException(e,35,@"IsApp::CtmFramework::ReadLicenseFile");
			}
			finally
			{
				XmlUtils.CloseTextWriter(w);
			}
			return bRetVal;

		}
		/// <summary>
		/// Every logging wrapper below returns false without logging while m_evtLog is null.
		/// Otherwise it returns the event log's own result.
		/// </summary>
		public static bool WriteInformation(string information,int eventID,string module)
		{
			return m_evtLog!=null && m_evtLog.WriteInformation(information,eventID,module);
		}

		public static bool WriteInformation(
			System.Exception e,
			string strComment,
			int eventID,
			string module
			)
		{
			return m_evtLog!=null && m_evtLog.WriteInformation(e,strComment,eventID,module);
		}

		public static bool WriteWarning(
			string warning,
			int eventID,
			string module)
		{
			return m_evtLog!=null && m_evtLog.WriteWarning(warning,eventID,module);
		}

		public static bool WriteWarning(
			System.Exception e,
			string strComment,
			int eventID,
			string module
			)
		{
			return m_evtLog!=null && m_evtLog.WriteWarning(e,strComment,eventID,module);
		}

		public static bool WriteWarning(
			System.Exception e,
			int eventID,
			string module
			)
		{
			return m_evtLog!=null && m_evtLog.WriteWarning(e,eventID,module);
		}

		public static bool WriteError(string error,int eventID,string module)
		{
			return m_evtLog!=null && m_evtLog.WriteError(error,eventID,module);
		}

		public static bool WriteException(
			System.Exception e,
			string strComment,
			int eventID,
			string module
			)
		{
			return m_evtLog!=null && m_evtLog.WriteException(e,strComment,eventID,module);
		}

		public static bool WriteException(
			System.Exception e,
			int eventID,
			string module
			)
		{
			return m_evtLog!=null && m_evtLog.WriteException(e,eventID,module);
		}


		public IsApp()
		{
		}





		public static string UserDir=string.Empty;

		/// <summary>
		/// LicenseStatus values. The numbers are explicit, so reordering members does not change
		/// stored values.
		/// </summary>
		public enum ELicenseState 
		{
			LicenseOK = 0, 
			LicenseEvalOK = 1, 
			LicenseExpired = 2,
			LicenseInvalid = 3,
			LicenseNeedsActivation = 4,
			LicenseMachineInvalid = 5,
			LicenseExceededAllowedInstances = 6,
			LicenseOffline = 7,
			LicenseNotSet = 8
		}

		public static string appLicenseKey=string.Empty;
		public static string appActivationKey=string.Empty;

	}
	/// <summary>
	/// Three-state boolean backed by an int: IsFalse is -1, IsNotSet is 0 and IsTrue is 1. The
	/// operators follow three-valued logic using the sign of the value.
	/// </summary>
	public class IsBool
	{
		public static readonly IsBool IsNotSet;
		public static readonly IsBool IsFalse;
		public static readonly IsBool IsTrue;

		protected int value;

		public IsBool(int value)
		{
			this.value = value;
		}

		public static implicit operator IsBool(bool x)
		{
			return x ? IsTrue : IsFalse;
		}
		public static explicit operator bool(IsBool x)
		{
			// Only positive values convert to true. IsNotSet converts to false.
			return x.value != 0 && x.value > 0;
		}
		public static explicit operator int(IsBool x)
		{
			return x.value;
		}
		public static bool operator ==(IsBool x, IsBool y)
		{
			return x.value == y.value;
		}

		public static bool operator !=(IsBool x, IsBool y)
		{
			return !(x.value == y.value);
		}

		public static IsBool operator !(IsBool x)
		{
			// Negation swaps IsTrue and IsFalse and leaves IsNotSet at 0.
			return new IsBool(-x.value);
		}

		/// <summary>
		/// AND takes the minimum. For example, IsTrue &amp; IsNotSet gives 0, and anything &amp;
		/// IsFalse gives -1.
		/// </summary>
		public static IsBool operator &(IsBool x, IsBool y)
		{
			return new IsBool(x.value < y.value ? x.value : y.value);
		}

		/// <summary>
		/// OR takes the maximum. For example, IsFalse | IsNotSet gives 0.
		/// </summary>
		public static IsBool operator |(IsBool x, IsBool y)
		{
			return new IsBool(x.value > y.value ? x.value : y.value);
		}

		public static bool operator true(IsBool x)
		{
			return x.value > 0;
		}

		/// <summary>
		/// IsNotSet is neither true nor false. So IsNotSet &amp;&amp; y does not short-circuit: it
		/// evaluates IsNotSet &amp; y, which is min(0, y).
		/// </summary>
		public static bool operator false(IsBool x)
		{
			return x.value < 0;
		}
		public static implicit operator string(IsBool x)
		{
			// This maps by sign, so it never throws, unlike ToString.
			return x.value > 0 ? "IsTrue" : x.value == 0 ? "IsNotSet" : "IsFalse";
		}
		public override bool Equals(object o)
		{
			try
			{
				// A non-IsBool argument throws InvalidCastException. A null argument throws inside
				// ==. In both cases the catch returns false.
				return this == (IsBool)o;
			}
			catch 
			{
				return false;
			}
		}
		public override int GetHashCode()
		{
			return value;
		}
		public override string ToString()
		{
			switch (value)
			{
				case -1:
					return "IsFalse";
				case 0:
					return "IsNotSet";
				case 1:
					return "IsTrue";
				default:
					// Only the three canonical values have a name. Any other value, such as 2 from
					// new IsBool(2), throws here.
					throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Comparison ignores case. Any string other than IsTrue/1 or IsFalse/0, including null,
		/// yields IsNotSet.
		/// </summary>
		public static IsBool ConvertToIsBool(string val)
		{
			if(String.Equals(val,"IsTrue",StringComparison.InvariantCultureIgnoreCase) 
				|| String.Equals(val,"1",StringComparison.InvariantCultureIgnoreCase))
				return IsBool.IsTrue;
			if(String.Equals(val,"IsFalse",StringComparison.InvariantCultureIgnoreCase) 
				|| String.Equals(val,"0",StringComparison.InvariantCultureIgnoreCase))
				return IsBool.IsFalse;
			return IsNotSet;
		}
		static IsBool()
		{
			IsNotSet = new IsBool(0);
			IsFalse = new IsBool(-1);
			IsTrue = new IsBool(1);
		}
	}
}
