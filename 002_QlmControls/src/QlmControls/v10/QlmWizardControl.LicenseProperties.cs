using QlmLicenseLib;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace QlmControls.v10
{
	/// <summary>
	/// Summary description for QlmWizardControl.
	/// </summary>
	public partial class QlmWizardControl : UserControl, ISupportInitialize
	{
		#region <b>Public Properties</b>
		#region <b>QlmWizardControl-defined Public Properties</b>
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableAnalytics._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Enables publishing Analytics Data to the License Server. Requires QLM Enterprise.")]
		[DefaultValue(true)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmEnableAnalytics
		{
			get => enableAnalytics;
			// Returns the field, not the license's value, so a change made on license directly is
			// not seen here.
			set
			{
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableAnalytics._BeforeSet

				// END CODE INTERPRETER PROTECTED REGION
				enableAnalytics = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableAnalytics._AfterSet

				if (license != null) license.EnableAnalytics = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		/// <summary>
		/// Written by XmlSerializer as an attribute. There is no range check, so zero or a negative
		/// group size is stored as given.
		/// </summary>
		[XmlAttribute]
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Size of group of characters in a formatted license. The QlmFormatLicenseKey property must be true.")]
		[DefaultValue(5)]
		public int QlmFormatLicenseKeyGroupSize
		{
			get => formatLicenseKeyGroupSize;
			set
			{
				if (formatLicenseKeyGroupSize != value)
				{
					formatLicenseKeyGroupSize = value;
				}
			}
		}
		/// <summary>
		/// Stored independently of QlmFormatLicenseKeyGroupSize; nothing here keeps the max at or
		/// above the group size.
		/// </summary>
		[XmlAttribute]
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Max size of group of characters in a formatted license. The QlmFormatLicenseKey property must be true.")]
		[DefaultValue(5)]
		public int QlmFormatLicenseKeyMaxGroupSize
		{
			get => formatLicenseKeyMaxGroupSize;
			set
			{
				if (formatLicenseKeyMaxGroupSize != value)
				{
					formatLicenseKeyMaxGroupSize = value;
				}
			}
		}
		/// <summary>
		/// Written as an XML attribute, unlike QlmProductID and QlmGUID, which XmlIgnore keeps out
		/// of XML output. DefaultValue makes the designer omit the property from generated code
		/// while it equals "Demo".
		/// </summary>
		[XmlAttribute]
		[Category("5. QLM License Properties")]
		[Description("Name of the product.")]
		[DefaultValue("Demo")]
		public string QlmProductName
		{
			get => productName;
			set
			{
				// Culture-sensitive but case-sensitive comparison: changing "Demo" to "demo"
				// counts as a change. Null compares equal to null and less than any string, so
				// null to null is not a change.
				if (string.Compare(productName, value, false) != 0)
				{
					productName = value;
					// Only the dirty flag is raised; the name is not pushed to license here.
					licenseDefinitionDirty = true;
				}
			}
		}
		/// <summary>
		/// XmlIgnore keeps the ID out of XML output. DefaultValue(1) means the designer writes it
		/// only when it differs from 1.
		/// </summary>
		[XmlIgnore]
		[Category("5. QLM License Properties")]
		[Description("ID associated to the product. The product ID can be found in the Define Products page in the QLM Console.")]
		[DefaultValue(1)]
		public int QlmProductID
		{
			get => productID;
			set { if (productID != value) { productID = value; licenseDefinitionDirty = true; } }
		}

		/// <summary>
		/// Without an Xml attribute, XmlSerializer writes the version as an element. A change marks
		/// the definition dirty but is not forwarded to license here.
		/// </summary>
		[Category("5. QLM License Properties")]
		[Description("Major version of the product. The major version can be found in the Define Products page in the QLM Console.")]
		[DefaultValue(1)]
		public int QlmMajorVersion
		{
			get => majorVersion;
			set { if (majorVersion != value) { majorVersion = value; licenseDefinitionDirty = true; } }
		}
		[Category("5. QLM License Properties")]
		[Description("Minor version of the product. The minor version can be found in the Define Products page in the QLM Console.")]
		[DefaultValue(0)]
		public int QlmMinorVersion
		{
			get => minorVersion;
			set { if (minorVersion != value) { minorVersion = value; licenseDefinitionDirty = true; } }
		}
		[Category("5. QLM License Properties")]
		[Description("Version of QLM Engine used to create license keys. The latest version of the QLM Engine is 6.0.00.")]
		[DefaultValue("6.0.00")]
		public string QlmVersion
		{
			get => qlmVersion;
			set
			{
				// String.Equals is ordinal. Unlike the key properties, this one forwards to
				// license but never marks the definition dirty.
				if (!String.Equals(qlmVersion, value))
				{
					qlmVersion = value;
					if (license != null) license.Version = value;
				}
			}
		}
		[XmlIgnore]
		[Category("5. QLM License Properties")]
		[Description("Public Key. The public key can be found in the Keys tab on the Define Products page in the QLM Console.")]
		[DefaultValue("A59Jip0lt73Xig==")]
		public string QlmPublicKey
		{
			get => publicKey;
			set
			{
				if (!string.Equals(publicKey, value))
				{
					publicKey = value;
					// The definition is marked dirty only when license exists; before that the new
					// key is kept in publicKey and nothing else changes.
					if (license != null)
					{
						license.PublicKey = value;
						licenseDefinitionDirty = true;
					}
				}
			}
		}
		[XmlIgnore]
		[Category("5. QLM License Properties")]
		[Description("Previous Public Keys.")]
		[DefaultValue("")]
		public string QlmPreviousPublicKeys
		{
			get => previousPublicKeys;
			set
			{
				if (!string.Equals(previousPublicKeys, value))
				{
					previousPublicKeys = value;
					// Same rule as QlmPublicKey: dirty is raised only when license exists.
					if (license != null)
					{
						license.PreviousPublicKeys = value;
						licenseDefinitionDirty = true;
					}
				}
			}
		}
		/// <summary>
		/// Not XmlIgnore, so unlike QlmPublicKey this key is written by XmlSerializer as an
		/// element.
		/// </summary>
		[Category("5. QLM License Properties")]
		[Description("RSA Public Key. The RSA public key can be found in the Keys tab on the Define Products page in the QLM Console.")]
		[DefaultValue("<RSAKeyValue><Modulus>uZsys/30c2wfP4ywq/Paxmztc/+p8vCgMzxHpguP3AMOtbUFMWC8RDhjdzQE5AuNXChVnp9IAs4MNKWMoVwfVLyDXVlVPaFKTPIbDmUMtz/8t0C4TOXcOTMMEPmvKvg8nolHWfdxJeF5jfOdDl/3TNtgATkSUDiT1ltLR6MaG9s=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>")]
		public string QlmRSAPublicKey
		{
			get => rsaPublicKey;
			set
			{
				if (!string.Equals(rsaPublicKey, value))
				{
					rsaPublicKey = value;
					// Same rule as QlmPublicKey: dirty is raised only when license exists.
					if (license != null)
					{
						license.RSAPublicKey = value;
						licenseDefinitionDirty = true;
					}
				}
			}
		}
		[Category("5. QLM License Properties")]
		[Description("Previous RSA Public Keys.")]
		[DefaultValue("")]
		public string QlmPreviousRSAPublicKeys
		{
			get => previousRsaPublicKeys;
			set
			{
				if (!string.Equals(previousRsaPublicKeys, value))
				{
					previousRsaPublicKeys = value;
					// Same rule as QlmPublicKey: dirty is raised only when license exists.
					if (license != null)
					{
						license.PreviousRSAPublicKeys = value;
						licenseDefinitionDirty = true;
					}
				}
			}
		}
		[XmlIgnore]
		[Category("5. QLM License Properties")]
		[Description("GUID associated to the product. The GUID can be found in the Define Products page in the QLM Console.")]
		[DefaultValue("{24EAA3C1-3DD7-40E0-AEA3-D20AA17A6005}")]
		public string QlmGUID
		{
			// Backed by persistenceKey, not a field named after the GUID.
			get => persistenceKey;
			set
			{
				// There is no equality check, so assigning the same GUID again still marks the
				// definition dirty.
				persistenceKey = value;
				licenseDefinitionDirty = true;
			}
		}
		/// <summary>
		/// Hidden from the property grid and from designer serialization, so it is never written
		/// into generated designer code and can only be set at run time. Virtual, so a derived
		/// control can override it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual string QlmComputerID
		{
			get => computerID;
			set
			{
				// Same culture-sensitive, case-sensitive comparison as QlmProductName; null to
				// null is not a change.
				if (string.Compare(computerID, value, false) != 0)
				{
					computerID = value;
					licenseDefinitionDirty = true;
				}
			}
		}
		/// <summary>
		/// Shares licenseType with QlmLicenseType. This is the setter that forwards the binding to
		/// license and refreshes the offline page.
		/// </summary>
		[Category("5. QLM License Properties")]
		[Description("Defines what unique identifier a license is bound to.")]
		[DefaultValue(ELicenseBinding.ComputerName)]
		public ELicenseBinding QlmLicenseBinding
		{
			get => licenseType;
			set
			{
				if (licenseType != value)
				{
					licenseType = value;
					if (license != null)
						license.LicenseBinding = licenseType;
					// The provider label is rebuilt only when both the offline page and its
					// provider control exist.
					if (offlineActivationPage != null)
					{
						if (offlineActivationPage.providerControl != null)
						{
							string str = offlineActivationPage.providerName.Text;
							// The provider name text is used, falling back to the provider email
							// text when the name is null or empty.
							if (string.IsNullOrEmpty(str))
							{
								str = offlineActivationPage.providerEmail.Text;
							}
							offlineActivationPage.providerControl.Text = this.getProviderType(str);
						}
					}
					// Dirty is raised even when license is null, unlike the key properties.
					licenseDefinitionDirty = true;
				}
			}
		}
		[Category("5. QLM License Properties")]
		[Description("Defines the communication protocol type to use when connecting to the license server.")]
		[DefaultValue(0)]
		public int QlmCommunicationProtocolType
		{
			get => communicationProtocolType;
			set
			{
				if (communicationProtocolType != value)
				{
					communicationProtocolType = value;
					if (license != null)
						license.CommunicationProtocol = value;
					licenseDefinitionDirty = true;
				}
			}
		}
		/// <summary>
		/// Reads and writes the same licenseType as QlmLicenseBinding, but only marks the
		/// definition dirty. license.LicenseBinding and the offline page label are left unchanged,
		/// so use QlmLicenseBinding when those must follow.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ELicenseBinding QlmLicenseType
		{
			get => licenseType;
			set
			{
				if (licenseType != value)
				{
					try
					{
						licenseType = value;
						licenseDefinitionDirty = true;
					}
					catch
					{

					}
				}
			}
		}
		/// <summary>
		/// There is no equality check, so every assignment is forwarded, even an unchanged value.
		/// </summary>
		[Category("5. QLM License Properties")]
		[Description("Location where to store the license keys. Keys can be stored in a file on the end user system or in the registry. EFileCommonData stores the keys in the Windows CommonData folder (C:\\ProgramData) where the keys will be accessible to any user on the system.")]
		[DefaultValue(EStoreKeysTo.EFileCommonData)]
		public EStoreKeysTo QlmStoreKeysLocation
		{
			get => storeKeysTo;
			set
			{
				storeKeysTo = value;
				if (license != null) license.StoreKeysTo = value;
			}
		}
		#endregion
		#region <b>QlmControl-defined Public Properties</b>
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmSimulatedDate._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Set the siumulated date time, for testing purposes")]
		[XmlIgnore]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		// END CODE INTERPRETER PROTECTED REGION
		public DateTime QlmSimulatedDate
		{
			// While license exists, its SimulatedDate is returned and the simulatedDate field is
			// ignored, so a value set on license directly wins over the last value set here. The
			// field is only the fallback before license exists.
			get
			{
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmSimulatedDate._BeforeGet
				if (license != null)
					return license.SimulatedDate;
				// END CODE INTERPRETER PROTECTED REGION
				return simulatedDate;
			}
			// Hidden, non-browsable and XmlIgnore, so this test date is never persisted by the
			// designer or XmlSerializer and must be set in code each run.
			set
			{
				simulatedDate = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmSimulatedDate._AfterSet

				if (license != null) license.SimulatedDate = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmSimulateNoConnectivity._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Simulates no internet connectivity, for testing purposes")]
		[XmlIgnore]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmSimulateNoConnectivity
		{
			// Same read rule as QlmSimulatedDate: the license's flag wins while license exists.
			get
			{
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmSimulateNoConnectivity._BeforeGet
				if (license != null)
					return license.SimulateNoConnectivity;
				// END CODE INTERPRETER PROTECTED REGION
				return simulateNoConnectivity;
			}
			// Like QlmSimulatedDate, this is never persisted and must be set in code.
			set
			{
				simulateNoConnectivity = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmSimulateNoConnectivity._AfterSet

				if (license != null) license.SimulateNoConnectivity = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		//CPR87A _BEGIN
		//CPR87A CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmOverrideKeyStoreRegistry._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Change the default registry key where QLM stores license key information. This is strictly for permanent licenses and does not affect trial licenses.")]
		[DefaultValue("")]
		//CPR87A CODE INTERPRETER PROTECTED REGION END
		public string QlmOverrideKeyStoreRegistry
		{
			// Null or empty is stored and forwarded as given; the value is not checked here.
			get => overrideKeyStoreRegistry;
			set
			{
				overrideKeyStoreRegistry = value;
				if (license != null) license.OverrideKeyStoreRegistry = value;
			}
		}
		//CPR87A_END
		//CPR96B_CHG_BEGIN_{ADD}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmStoreKeysOptions._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Option to specify whether the keys will be stored per user, per machine or both.")]
		[DefaultValue(EStoreKeysOptions.EStoreKeysPerUser)]
		// END CODE INTERPRETER PROTECTED REGION
		public EStoreKeysOptions QlmStoreKeysOptions
		{
			// Stored and forwarded on every assignment, with no equality check.
			get => storeKeysOption;
			set
			{
				storeKeysOption = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmStoreKeysOptions._AfterSet

				if (license != null) license.StoreKeysOption = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEvaluationPerUser._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Option to specify whether evaluation information will be stored per user or per machine.")]
		[DefaultValue(true)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmEvaluationPerUser
		{
			get => evaluationPerUser;
			set
			{
				evaluationPerUser = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEvaluationPerUser._AfterSet

				if (license != null) license.EvaluationPerUser = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmFavorMachineLevelLicenseKey._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("If a license key is stored both at the user level and the machine level, set this property to true to favor the key stored at the machine level.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmFavorMachineLevelLicenseKey
		{
			get => favorMachineLevelLicenseKey;
			set
			{
				favorMachineLevelLicenseKey = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmFavorMachineLevelLicenseKey._AfterSet

				if (license != null) license.FavorMachineLevelLicenseKey = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		//CPR96B_END
		//CPR98F_CHG_BEGIN_{ADD}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableMultiByte._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Option to support computer IDs with multibyte strings.")]
		[DefaultValue(true)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmEnableMultiByte
		{
			get => enableMultiByte;
			set
			{
				enableMultiByte = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableMultiByte._AfterSet

				if (license != null) license.EnableMultiByte = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		//CPR98F_CHG_END
		//CPR99C_BEGIN

		//CPR99C_END
		//CPR101H_BEGIN
		//CPR51843_CHG_BEGIN_{ADD}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmLimitTerminalServerInstances._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Limits the number of instances of your app running on a Terminal Server to the number of floating seats defined in the license key.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmLimitTerminalServerInstances
		{
			get => limitTerminalServerInstances;
			set
			{
				limitTerminalServerInstances = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmLimitTerminalServerInstances._AfterSet

				if (license != null) license.LimitTerminalServerInstances = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		//51843_END
		//CPR101H_END
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmValidateLicenseOnServer._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Validate the license on the server to check if it was revoked or if it's an illegal license.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmValidateLicenseOnServer
		{
			get => validateLicenseOnServer;
			set
			{
				validateLicenseOnServer = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmValidateLicenseOnServer._AfterSet

				if (license != null) license.ValidateOnServer = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxServerSideValidationFrequency._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Limit the number of server-side validation requests to once every maxServerSideValidationFrequency minutes.")]
		[DefaultValue(720)]
		// END CODE INTERPRETER PROTECTED REGION
		public int QlmMaxServerSideValidationFrequency
		{
			// In minutes; the default of 720 allows at most one server-side validation every 12
			// hours (720 / 60 = 12).
			get => maxServerSideValidationFrequency;
			set
			{
				// There is no range check; zero or a negative value is stored and forwarded as
				// given.
				maxServerSideValidationFrequency = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxServerSideValidationFrequency._AfterSet
				if (license != null) license.MaxServerSideValidationFrequency = value;
				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableSoapExtension._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Option to enable the QLM SOAP Extension.")]
		[DefaultValue(true)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmEnableSoapExtension
		{
			get => enableSoapExtension;
			set
			{
				enableSoapExtension = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableSoapExtension._AfterSet

				if (license != null) license.EnableSoapExtension = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableClientLanguageDetection._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Option to enable the detection of the client locale to send it to the server. This will enable the server to respond in the client language.")]
		[DefaultValue(true)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmEnableClientLanguageDetection
		{
			get => enableClientLanguageDetection;
			set
			{
				enableClientLanguageDetection = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEnableClientLanguageDetection._AfterSet

				if (license != null) license.EnableClientLanguageDetection = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTimeout._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("The period to wait before timing out a call to the License Server (in milliseconds).")]
		[DefaultValue(-1)]
		// END CODE INTERPRETER PROTECTED REGION
		public int QlmTimeout
		{
			get => productKeyIndex;
			set
			{
				productKeyIndex = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTimeout._AfterSet

				if (license != null) license.Timeout = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmAllowGenericKeys._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Allows validation of generic license keys.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmAllowGenericKeys
		{
			get => isOfflineMode;
			set
			{
				isOfflineMode = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmAllowGenericKeys._AfterSet

				if (license != null) license.AllowGenericKeys = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxDaysOffline._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("The maximum number of days a user can go without contacting the License Server.")]
		[DefaultValue(-1)]
		// END CODE INTERPRETER PROTECTED REGION
		public int QlmMaxDaysOffline
		{
			get => maxDaysOffline;
			set
			{
				maxDaysOffline = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxDaysOffline._AfterSet
				if (license != null) license.MaxDaysOffline = value;
				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxDaysOfflineDuringTrial._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("The maximum number of days a user with a trial license can go without contacting the License Server .")]
		[DefaultValue(-1)]
		// END CODE INTERPRETER PROTECTED REGION
		public int QlmMaxDaysOfflineDuringTrial
		{
			get => maxDaysOfflineDuringTrial;
			set
			{
				maxDaysOfflineDuringTrial = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxDaysOffline._AfterSet

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxDaysOfflineTimerEnabled._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Enable a timer that runs once per day and checks the maxDaysOffline property. If the timer detects that the maxDaysOffline was exceeded, it will throw an exception. You should enable this option only if your code can handle exceptions. If you do not handle the exception, the application will crash.")]
		[DefaultValue(false)]
		[Browsable(false)]
		[XmlIgnore]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmMaxDaysOfflineTimerEnabled
		{
			get => false;
			set
			{
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmMaxDaysOfflineTimerEnabled._AfterSet

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmOfflinePeriodExceededAction._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("Enable a timer that runs once per day and checks the maxDaysOffline property. If the timer detects that the maxDaysOffline was exceeded, it will trigger the selected action. You should enable the ThrowException option only if your code can handle exceptions. If you do not handle the exception, the application will crash.")]
		[DefaultValue(EOfflinePeriodExceededAction.DoNothing)]
		// END CODE INTERPRETER PROTECTED REGION
		public EOfflinePeriodExceededAction QlmOfflinePeriodExceededAction
		{
			// The enum value is forwarded unchanged. Per its description, a ThrowException choice
			// raises from a timer, so the host must handle that exception.
			get => offlinePeriodExceededAction;
			set
			{
				offlinePeriodExceededAction = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmOfflinePeriodExceededAction._AfterSet

				if (license != null) license.OfflinePeriodExceededAction = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmExpiryDateRoundHoursUp._PropertyAttributes
		[Category("5. QLM License Properties")]
		[Description("When evaluating the number of days left for a license, any time that is less than a day can either be rounded up to a day or ignored. The default is to round up to a day.")]
		[DefaultValue(true)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmExpiryDateRoundHoursUp
		{
			// Forwarded unchanged. Per the description, true counts a partial day as a full day
			// when days left are computed.
			get => expiryDateRoundHoursUp;
			set
			{
				expiryDateRoundHoursUp = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmExpiryDateRoundHoursUp._AfterSet

				if (license != null) license.ExpiryDateRoundHoursUp = value;

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmGenerateTrialKeyAfterUserRegistration._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("When the user registration page is enabled, the wizard can automatically generate a trial key after the user is successfully registered on the server.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmGenerateTrialKeyAfterUserRegistration
		{
			get => generateTrialKeyAfterUserRegistration;
			set
			{
				// Turning this on clears the email option, so at most one post-registration trial
				// path is on. Turning it off leaves the email option as it is.
				generateTrialKeyAfterUserRegistration = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmGenerateTrialKeyAfterUserRegistration._AfterSet

				if (generateTrialKeyAfterUserRegistration)
				{
					// If both options are assigned true, whichever is assigned last wins. For
					// example, setting email to true and then generate to true leaves only
					// generate on.
					emailTrialKeyAfterUserRegistration = false;
				}

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEmailTrialKeyAfterUserRegistration._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("When the user registration page is enabled, the wizard can automatically send a request to the server to email a trial key after the user is successfully registered on the server.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmEmailTrialKeyAfterUserRegistration
		{
			get => emailTrialKeyAfterUserRegistration;
			set
			{
				// This is the mirror of the generate rule: turning email on turns generation off,
				// and turning it off changes nothing else.
				emailTrialKeyAfterUserRegistration = value;
				// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmEmailTrialKeyAfterUserRegistration._AfterSet

				if (emailTrialKeyAfterUserRegistration)
				{
					generateTrialKeyAfterUserRegistration = false;
				}

				// END CODE INTERPRETER PROTECTED REGION
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmUseTryButtonToCreateTrialKey._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("When the user clicks the Try button, if either QlmGenerateTrialKeyAfterUserRegistration or QlmEmailTrialKeyAfterUserRegistration is true, the wizard will generate a trial key after the user enters his contact information.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmUseTryButtonToCreateTrialKey
		{
			// Only stored here. Neither this nor the trial-key and registration settings below
			// update license.
			get => useTryButtonToCreateTrialKey;
			set
			{
				useTryButtonToCreateTrialKey = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmAllowMultipleTrialKeyRequests._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Allow the user to request another trial key even if he/she has already requested and activated a trial key once.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmAllowMultipleTrialKeyRequests
		{
			get => allowMultipleTrialKeyRequests;
			set
			{
				allowMultipleTrialKeyRequests = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTrialKeyFeatures._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Select which features are enabled for the automatically generated trial key. Enter a semicolon separated list of feature sets and their corresponding values. Example: 0:1;1:2;2:3;3:7 enables feature 1 in feature set 0, feature 2 in feature set 1, feature  1 + 2(3) in feature set 4 and features 1 + 2 + 4(7) in feature set 3.")]
		[DefaultValue("")]
		// END CODE INTERPRETER PROTECTED REGION
		public string QlmTrialKeyFeatures
		{
			// Stored verbatim and not parsed here. Each entry is set:value, where value is a bit
			// sum; for example, 3:7 turns on features 1, 2 and 4 (1 + 2 + 4 = 7) in feature set 3.
			get => trialKeyFeatures;
			set
			{
				trialKeyFeatures = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTrialKeyArgs._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify additional custom arguments to send to the server when generating a key on the server. Example: &is_maintplan=true")]
		[DefaultValue("")]
		// END CODE INTERPRETER PROTECTED REGION
		public string QlmTrialKeyArgs
		{
			// Stored verbatim, with no check of its form; the example form begins with "&".
			get => trialKeyArgs;
			set
			{
				trialKeyArgs = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTrialKeyUserGroup._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify the User Group to set when generating a trial license key.")]
		[DefaultValue("")]
		// END CODE INTERPRETER PROTECTED REGION
		public string QlmTrialKeyUserGroup
		{
			get => trialKeyUserGroup;
			set
			{
				trialKeyUserGroup = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTrialKeyUserData._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify the User Data to set when generating a trial license key.")]
		[DefaultValue("")]
		// END CODE INTERPRETER PROTECTED REGION
		public string QlmTrialKeyUserData
		{
			get => trialKeyUserData;
			set
			{
				trialKeyUserData = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTrialKeyDuration._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Set the duration of the trial in days. This property controls the duration of the trial when using QlmEmailTrialKeyAfterUserRegistration. When using QlmGenerateTrialKeyAfterUserRegistration, the duration is controlled via the server property trialDuration.")]
		[DefaultValue(30)]
		// END CODE INTERPRETER PROTECTED REGION
		public int QlmTrialKeyDuration
		{
			// There is no range check, so zero or a negative duration is stored as given. Per its
			// description it governs only the email path; with generation the server decides the
			// duration.
			get => trialKeyDuration;
			set
			{
				trialKeyDuration = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmTrialKeyEmailTemplate._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Set the email template to use when emailing the trial key to the user")]
		[DefaultValue("Customer.TrialRequest")]
		// END CODE INTERPRETER PROTECTED REGION
		public string QlmTrialKeyEmailTemplate
		{
			get => trialKeyEmailTemplate;
			set
			{
				// Stored verbatim; an empty or null template name is not rejected here.
				trialKeyEmailTemplate = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmUserRegistrationFullNameRequired._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify whether the Fullname is required when registering a user.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmUserRegistrationFullNameRequired
		{
			// The registration "required" flags are only stored; nothing in these setters enforces
			// them.
			get => userRegistrationFullNameRequired;
			set
			{
				userRegistrationFullNameRequired = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmUserRegistrationEmailRequired._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify whether the Email is required when registering a user.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmUserRegistrationEmailRequired
		{
			get => userRegistrationEmailRequired;
			set
			{
				userRegistrationEmailRequired = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmUserRegistrationCompanyRequired._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify whether the Company is required when registering a user.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmUserRegistrationCompanyRequired
		{
			get => userRegistrationCompanyRequired;
			set
			{
				userRegistrationCompanyRequired = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmUserRegistrationPhoneRequired._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify whether the Phone is required when registering a user.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmUserRegistrationPhoneRequired
		{
			get => userRegistrationPhoneRequired;
			set
			{
				userRegistrationPhoneRequired = value;
			}
		}
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl.QlmUserRegistrationCountryRequired._PropertyAttributes
		[Category("4. QLM License Wizard - User Registration")]
		[Description("Specify whether the Country is required when registering a user.")]
		[DefaultValue(false)]
		// END CODE INTERPRETER PROTECTED REGION
		public bool QlmUserRegistrationCountryRequired
		{
			get => userRegistrationCountryRequired;
			set
			{
				userRegistrationCountryRequired = value;
			}
		}
		#endregion
		// BEGIN CODE INTERPRETER PROTECTED REGION -- IMPLEMENTATION SrvQlmControl._PublicProperties

		#endregion
		// END CODE INTERPRETER PROTECTED REGION
	}
}
