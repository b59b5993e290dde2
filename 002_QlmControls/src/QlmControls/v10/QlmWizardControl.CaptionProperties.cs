/*
 * These are the wizard control's designer-visible properties: captions, fonts, colors, links, HTML
 * text, button visibility and license-download settings. Most setters either store a backing
 * field, or write the value straight onto labels, links, buttons and browsers of the child page
 * objects, or do both. Several setters wrap that work in an empty catch, so a failure leaves some
 * or all controls unchanged with no error. The license settings are also forwarded to `license`
 * when it exists. The caption and visibility setters for the Try and Buy Now buttons finish by
 * calling ShowLicenseResult(string.Empty, true).
 */
#pragma warning disable 1591
#pragma warning disable 8602, 8618, 8600, 8602, 8603, 8629, 8625, 8604

using PelreBex;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
	{
		#region Properties

		/// <summary>
		/// Font of Title
		/// </summary>
		[Description("Font of all titles.")]
		[DefaultValue(typeof(Font), "Calibri, 20pt")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public Font QlmTitlesFont
		{
			// The getter reads only the welcome page heading and returns null while welcomePage is
			// null. A font set directly on another page's title is therefore never reported here.
			get { return this.welcomePage == null ? null : welcomePage.headingLabel.Font; }
			set
			{
				try
				{
					// Only welcomePage is null-checked. The assignments run in order, so a null
					// page further down stops the remaining ones and skips Refresh. The empty
					// catch hides this, and the pages already updated keep the new font.
					if (welcomePage != null)
						welcomePage.headingLabel.Font = value;
					registerUserPage.TitleLabel.Font = value;
					activationMethodPage.labelTitle.Font = value;
					deactivationPage.detailLabel.Font = value;
					floatingLicensePage.HeadingLabel.Font = value;
					offlineActivationPage.captionLabel.Font = value;
					onlineActivationPage.headingLabel.Font = value;
					eulaPage.MessageLabel.Font = value;
					privacyPolicyPage.titleLabel.Font = value;
					// A single repaint of the whole control runs after every page title has
					// received the font.
					this.Refresh();
				}
				catch { } 
			}
		}

		/// <summary>
		/// Language Code
		/// </summary>
		[Description("Language Code. Set the value to one of the following language codes then translate the messages as needed: en, de, es, fr, it, ja, pt, sv.")]
		[DefaultValue(typeof(ESupportedLocales), "none")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public ESupportedLocales QlmLanguageCode
		{
			// The getter returns the stored code, which may not match the displayed text when the
			// lookup for that code returned nothing.
			get { return languageCode; }
			set
			{
				// When computerName is null or empty, or img is true, only the stored code
				// changes: no designer prompt and no resource lookup or apply, so the wizard text
				// stays as it was.
				if (string.IsNullOrEmpty(computerName) || img)
				{
					languageCode = value;
					return;
				}

				// Either designer check is enough to enter this branch. At run time, execution
				// goes straight to the assignment and lookup below.
				if (DesignModeChecker.IsInDesignMode(this) || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				{
					// Picking none in the designer asks for confirmation instead of looking up
					// resources.
					if (value == ESupportedLocales.none)
					{
						// The default button is No (Button2). Only Yes stores none and applies
						// computerName as the settings document. On No, languageCode keeps its old
						// value.
						if (MessageBox.Show(this, "Reset the texts of the wizard to their defaults?", IsApp.PRODUCT_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
						{
							languageCode = value;
							ApplySettingsDocument(computerName, this);
						}

						// The none case returns here on both answers, so the lookup below never
						// runs for none at design time.
						return;
					}

					// The lookup uses languageCode, which is the code being replaced, because the
					// field is reassigned only afterwards. Example: switching from de to fr in the
					// designer looks up and applies "de" with true here, then looks up "fr" with
					// false below.
					string s2 = LocalizedSettingsFile.Lookup(this, computerName, languageCode.ToString(), true);
					ApplySettingsDocument(s2, this);
				}

				// The field is updated before the lookup, so QlmLanguageCode already reports the
				// new code even if no text is found for it. Enum ToString yields the member name,
				// e.g. ESupportedLocales.fr gives "fr".
				languageCode = value;
				string t = LocalizedSettingsFile.Lookup(this, computerName, value.ToString(), false);

				// Resources for the new code are applied only when the lookup returns text. Otherwise
				// the field changes but the displayed text keeps its previous language.
				if (!string.IsNullOrEmpty(t))
				{
					ApplySettingsDocument(t, this);
				}
			}
		}

		/// <summary>
		/// Activation Method Title
		/// </summary>
		[Description("Title of the Activation Method page")]
		[DefaultValue(typeof(string), "Activation Method")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmActivationMethodTitle
		{
			// The getter has no try, so reading it throws while activationMethodPage is null,
			// although the setter would swallow the same failure.
			get { return activationMethodPage.labelTitle.Text; }
			set
			{
				try
				{
					activationMethodPage.labelTitle.Text = value;
				}
				catch { }
			}
		}

		/// <summary>
		/// Activation Method Title Foreground Color
		/// </summary>
		[Description("Obsolete property. Superseded by QlmTitlesForeColor. Foreground color of the Activation Method title.")]
		[DefaultValue(typeof(Color), "White")]
		[Category("1. QLM License Wizard - GUI Properties")]
		[Browsable(false)]
		public Color QlmActivationMethodTitleForeColor
		{
			// Browsable(false) hides this from the property grid, but code can still set it. It
			// affects only the activation page title, not the other pages.
			get { return activationMethodPage.labelTitle.ForeColor; }
			set
			{
				try
				{
					activationMethodPage.labelTitle.ForeColor = value;
					this.Refresh();
				}
				catch { }
			}
		}

		/// <summary>
		/// Activation Method Title Font
		/// </summary>
		[Description("Obsolete property. Superseded by QlmTitlesFont. Font of the Activation Method title.")]
		[DefaultValue(typeof(Font), "Calibri, 20pt")]
		[Browsable(false)]
		[Category("1. QLM License Wizard - GUI Properties")]
		public Font QlmActivationMethodTitleFont
		{
			// This changes only the activation page title font. QlmTitlesFont overwrites it,
			// because that setter also assigns activationMethodPage.labelTitle.Font.
			get { return activationMethodPage.labelTitle.Font; }
			set
			{
				try
				{
					activationMethodPage.labelTitle.Font = value;
					this.Refresh();
				}
				catch { }
			}
		}

		/// <summary>
		/// Activation Method Caption
		/// </summary>
		[Description("Caption of the Activation Method page")]
		[DefaultValue(typeof(string), "Select the operation you want to perform. If you are connected to the internet, you can activate your license automatically online. Otherwise, select to Activate Offline.")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmActivationMethodCaption
		{
			// The caption text lives only in labelDescription; no separate field keeps a copy.
			get { return activationMethodPage.labelDescription.Text; }
			set
			{
				try
				{
					activationMethodPage.labelDescription.Text = value;
				}
				catch { }
			}
		}

		/// <summary>
		/// Activation Method Caption Foreground Color
		/// </summary>
		[Description("Obsolete property. Superseded by QlmForeColorControls. Foreground color of the Activation Method caption.")]
		[DefaultValue(typeof(Color), "255,220,232,245")]
		[Category("1. QLM License Wizard - GUI Properties")]
		[Browsable(false)]
		public Color QlmActivationMethodCaptionForeColor
		{
			// This changes only labelDescription's color and repaints the control. The empty catch
			// hides a missing page.
			get { return activationMethodPage.labelDescription.ForeColor; }
			set
			{
				try
				{
					activationMethodPage.labelDescription.ForeColor = value;
					this.Refresh();
				}
				catch { }
			}
		}

		/// <summary>
		/// Activation Method Caption Font
		/// </summary>
		[Description("Obsolete property. Superseded by QlmFontLabels. Font of the Activation Method title.")]
		[DefaultValue(typeof(Font), "Calibri, 12pt")]
		[Category("1. QLM License Wizard - GUI Properties")]
		[Browsable(false)]
		public Font QlmActivationMethodCaptionFont
		{
			// The font goes to labelDescription, the same label that shows
			// QlmActivationMethodCaption.
			get { return activationMethodPage.labelDescription.Font; }
			set
			{
				try
				{
					activationMethodPage.labelDescription.Font = value;
					this.Refresh();
				}
				catch { }
			}
		}


		/// <summary>
		/// Try Button Caption
		/// </summary>
		[Description("Try Button Caption")]
		[DefaultValue(typeof(string), "Try")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmTryButtonCaption
		{
			// The getter returns the stored field rather than CancelButton.Text, so text changed
			// directly on the button is not reflected here.
			get { return tryButtonCaption; }
			set
			{
				tryButtonCaption = value;
				// CancelButton shows the Try caption. There is no null check or catch, so setting
				// this before CancelButton exists throws after the field has already been stored.
				CancelButton.Text = value;
			}
		}

		/// <summary>
		/// Scan QR Code Caption
		/// </summary>
		[Description("Scan QR Code Caption")]
		[DefaultValue(typeof(string), "Scan QR Code")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmScanQRCodeCaption
		{
			get { return scanQRCodeCaption; }
			set
			{
				scanQRCodeCaption = value;
				// purchaseLink on the offline page carries the Scan QR Code caption. Only that
				// page is repainted.
				offlineActivationPage.purchaseLink.Text = value;
				offlineActivationPage.Refresh();
			}
		}

		/// <summary>
		/// Buy Now Button Caption
		/// </summary>
		[Description("Buy Now Button Caption")]
		[DefaultValue(typeof(string), "Buy Now")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmBuyNowCaption
		{
			get { return buyNowCaption; }
			set
			{
				buyNowCaption = value;
				// FinishButton serves as the Buy Now button.
				FinishButton.Text = value;
				// The same ShowLicenseResult(string.Empty, true) call follows the visibility
				// changes of FinishButton and CancelButton.
				ShowLicenseResult(string.Empty, true);
			}
		}

		/// <summary>
		/// Buy Now Button InApp Close Caption
		/// </summary>
		[Description("Buy Now Button InApp Close Caption")]
		[DefaultValue(typeof(string), "Next >")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmBuyNowInAppCloseCaption
		{
			get { return buyNowInAppCloseCaption; }
			set
			{
				// The value is only stored; this setter updates no control.
				buyNowInAppCloseCaption = value;

			}
		}

		/// <summary>
		/// Buy Now Url
		/// </summary>
		[Description("Buy Now Url")]
		[DefaultValue(typeof(string), "https://bratelor.co")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmBuyNowUrl
		{
			get { return buyNowUrl; }
			set
			{
				// The setter only stores the URL; no link or button is touched here.
				buyNowUrl = value;
			}
		}

		/// <summary>
		/// BuyNow In App Flag
		/// </summary>
		[Description("When true, the Buy Now URL is loaded in an embedded browser instead of the customer's default browser.")]
		[DefaultValue(typeof(bool), "False")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public bool QlmBuyNowInApp
		{
			get { return buyNowInApp; }
			set
			{
				// Only the flag is stored; nothing is opened or created by this setter.
				buyNowInApp = value;
			}
		}

		/// <summary>
		/// Download License File during activation
		/// </summary>
		[Description("When true, the license file is downloaded during the activation process. If QlmLicenseFilePath is not set, the license file is stored in a QLM cookie on the system. You can retrieve it by calling ReadCookie(\"LF\", 0, out string lf); If QlmLicenseFilePath is set, the license file is stored in the specified path.")]
		[DefaultValue(typeof(bool), "False")]
		[Category("5. QLM License Properties")]
		public bool QlmDownloadLicenseFile
		{
			get { return downloadLicenseFile; }
			set
			{
				downloadLicenseFile = value;
				// When license is null the value stays only in downloadLicenseFile. When license
				// exists, both are set so the two agree.
				if (license != null) license.QlmDownloadLicenseFile = value;
			}
		}

		/// <summary>
		/// License file path
		/// </summary>
		[Description("If downloadLicenseFile is true, specify the path of the license file. If this field is empty, the license file is stored based on the StoreKeysLocation property. The path can include Windows Environment Variables. Example: %localappdata%\\yourapp\\license.xml")]
		[DefaultValue(typeof(string), "")]
		[Category("5. QLM License Properties")]
		public string QlmLicenseFilePath
		{
			get { return licenseFilePath; }
			set
			{
				licenseFilePath = value;
				// This follows the same pattern as QlmDownloadLicenseFile: store the field, then
				// forward to license only when it exists.
				if (license != null) license.QlmLicenseFilePath = value;
			}
		}

		/// <summary>
		/// Download Product Properties during activation
		/// </summary>
		[Description("When true, the product properties are downloaded during the activation process. If QlmProductPropertiesPath is not set, the product properties are stored in a QLM cookie on the system. You can retrieve them by calling ReadCookie(\"PP\", 0, out string pps); If QlmProductPropertiesPath is set, the product properties file is stored in the specified path.")]
		[DefaultValue(typeof(bool), "False")]
		[Category("5. QLM License Properties")]
		public bool QlmDownloadProductProperties
		{
			get { return downloadProductProperties; }
			set
			{
				downloadProductProperties = value;
				// The flag is kept in the field and mirrored to license when license is not null.
				if (license != null) license.QlmDownloadProductProperties = value;
			}
		}

		/// <summary>
		/// Product Properties file path
		/// </summary>
		[Description("If downloadProductProperties is true, specify the path of the product properties file. If this field is empty, the product properties are stored based on the StoreKeysLocation property. The path can include Windows Environment Variables. Example: %localappdata%\\yourapp\\prod_props.xml")]
		[DefaultValue(typeof(string), "")]
		[Category("5. QLM License Properties")]
		public string QlmProductPropertiesPath
		{
			get { return productPropertiesPath; }
			set
			{
				productPropertiesPath = value;
				// The path string is stored as given, with no check; it is forwarded to license
				// when license exists.
				if (license != null) license.QlmProductPropertiesPath = value;
			}
		}

		/// <summary>
		/// Computer Key Caption
		/// </summary>
		[Description("How to get the Computer Key Caption")]
		[DefaultValue(typeof(string), "How to get your Computer Key")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmHowToGetComputerKeyCaption
		{
			get { return howToGetComputerKeyCaption; }
			set
			{
				// The link is written before the field, and there is no catch. If
				// offlineActivationPage is null, the exception leaves howToGetComputerKeyCaption
				// at its old value.
				offlineActivationPage.helpLink.Text = value;
				howToGetComputerKeyCaption = value;
			}
		}

		/// <summary>
		/// URL of a document that describes how to get the computer key for performing an offline activation
		/// </summary>
		[Description("URL to a document that describes how to get a Computer Key. If the document is local, use the following syntax: file://<path to document>. Example: file://c:\\doc.pdf. Environment variables can be used in the path.")]
		[DefaultValue(typeof(string), "https://docs.bratelor.co/docs/how-to/how-to-get-a-computer-key-in-offline-mode")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmHowToGetComputerKeyUrl
		{
			get { return howToGetComputerKeyUrl; }
			set
			{
				// Only the URL is stored; helpLink's text comes from QlmHowToGetComputerKeyCaption
				// instead.
				howToGetComputerKeyUrl = value;
			}
		}

		/// <summary>
		/// EULA Url
		/// </summary>
		[Description("End User License Agreement Url")]
		[DefaultValue(typeof(string), "https://bratelor.co/wp-content/uploads/bratelor/products/qlm/QlmLicense.pdf")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmEULAUrl
		{
			get { return eulaUrl; }
			set
			{
				// The EULA URL is only stored; neither linkEULA nor eulaPage is changed by this
				// setter.
				eulaUrl = value;
			}
		}

		/// <summary>
		/// EULA Caption
		/// </summary>
		[Description("End User License Agreement")]
		[DefaultValue(typeof(string), "EULA")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmEULACaption
		{
			get { return eulaCaption; }
			set
			{
				// One caption feeds both the EULA page message label and linkEULA. The field is
				// written last, so a failure on either control leaves the old field value.
				eulaPage.MessageLabel.Text = value;
				linkEULA.Text = value;
				eulaCaption = value;
			}
		}

		/// <summary>
		/// Privacy Policy Caption
		/// </summary>
		[Description("Privacy Policy Caption")]
		[DefaultValue(typeof(string), "Privacy Policy")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmPrivacyPolicyCaption
		{
			get { return privacyPolicyCaption; }
			set
			{
				// Only titleLabel is null-checked. A null privacyPolicyPage still throws before
				// the field is stored.
				if (privacyPolicyPage.titleLabel != null)
					privacyPolicyPage.titleLabel.Text = value;

				privacyPolicyCaption = value;
			}
		}

		/// <summary>
		/// Privacy Policy
		/// </summary>
		[Description("Privacy policy in HTML format.")]
		[DefaultValue(typeof(string), "Enter your privacy policy in HTML format.")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmPrivacyPolicy
		{
			get { return privacyPolicy; }
			set
			{
				privacyPolicy = value;
				if (privacyPolicyPage.policyBrowser != null)
				{
					// The browser is made visible before the HTML is written, so the new policy can be
					// shown.
					privacyPolicyPage.policyBrowser.Visible = true;
					// Null is replaced by an empty string before being written, so the browser
					// always receives a string.
					privacyPolicyPage.policyBrowser.DocumentText = value ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// End User License Agreement
		/// </summary>
		[Description("End User License Agreement")]
		[DefaultValue(typeof(string), "Enter your end user license agreement in HTML format.")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public string QlmEULA
		{
			get { return eula; }
			set
			{
				eula = value;

				// Unlike the privacy policy browser, the EULA browser's Visible flag is not
				// changed here; only its HTML is replaced.
				if (eulaPage.EulaBrowser != null)
				{
					eulaPage.EulaBrowser.DocumentText = value ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Show Wizard Version
		/// </summary>
		[Description("When true, the wizard will display the version of the assembly running it")]
		[DefaultValue(typeof(bool), "True")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public bool QlmShowWizardVersion
		{
			get { return showWizardVersion; }
			set
			{
				showWizardVersion = value;
				// If TitleLabel is null, only the flag is stored and the label is left for later.
				if (TitleLabel != null)
				{
					TitleLabel.Visible = value;

					// Setting false hides the label but leaves its last version text in place.
					if (value)
					{
						// GetExecutingAssembly returns the assembly that contains this control, so
						// the version shown is the control library's, not the host application's.
						var a = Assembly.GetExecutingAssembly();
						if (a != null)
						{
							// Version?.ToString yields the four-part major.minor.build.revision
							// form, or null when the assembly has no version.
							TitleLabel.Text = a.GetName().Version?.ToString();
						}
					}
				}
			}
		}

		/// <summary>
		/// Show Try Button
		/// </summary>
		[Description("Control the visibility of the Try button. Set the value to Never to never show the button. Set the value to Always to always show the button. Set the value to Trial to show the button when a trial license has been activated.")]
		[DefaultValue(typeof(EShowButton), "Trial")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public EShowButton QlmTryButtonVisibility
		{
			get { return showTryButton; }
			set
			{
				showTryButton = value;
				// Trial and Always both make the button available here.
				CancelButton.Visible = value != EShowButton.Never;
				// The result display is recomputed after visibility changes, as in the Buy Now
				// visibility setter.
				ShowLicenseResult(string.Empty, true);
			}
		}

		/// <summary>
		/// Show User Registration page
		/// </summary>
		[Description("Control the visibility of the User Page. Set the value to Never to never show the page. Set the value to Always to always show the page. Set the value to Trial to show the page for trials only. Set the value to TryButton to show the page when the user clicks on the Trial button.")]
		[DefaultValue(typeof(EUserRegistrationPageVisibility), "Never")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public EUserRegistrationPageVisibility QlmUserRegistrationPageVisibility
		{
			get { return userRegistrationPageVisibility; }
			set
			{
				// Only stored; the setter does not show or hide any page itself.
				userRegistrationPageVisibility = value;
			}
		}

		/// <summary>
		/// Show Buy Now Button
		/// </summary>
		[Description("Control the visibility of the Buy Now button. Set the value to Never to never show the button. Set the value to Always to always show the button. Set the value to Trial to show the button when a trial license has been activated.")]
		[DefaultValue(typeof(EShowButton), "Trial")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public EShowButton QlmBuyNowButtonVisibility
		{
			get { return showBuyNowButton; }
			set
			{
				showBuyNowButton = value;
				// Unlike the Try button, this is null-checked, so setting visibility before
				// FinishButton exists only stores the value.
				if (FinishButton != null)
				{
					// Trial and Always both make FinishButton visible here, and only Never hides
					// it.
					FinishButton.Visible = value != EShowButton.Never;
					ShowLicenseResult(string.Empty, true);
				}
			}
		}

		/// <summary>
		/// When true, buy now inapp retrieves the activation key
		/// </summary>
		[Description("When using an inapp browser, attempt to retrieve the Activation Key created after purchase by appending a unique identifier to the purchase URL.")]
		[DefaultValue(typeof(bool), "True")]
		[Category("1. QLM License Wizard - GUI Properties")]
		public bool QlmBuyNowInAppRetrieveActivationKey
		{
			get { return buyNowInAppRetrieveActivationKey; }
			set
			{
				// Only the flag is stored; no URL is built or changed by this setter.
				buyNowInAppRetrieveActivationKey = value;

			}
		}

		/// <summary>
		/// Buy Now InApp Window Size
		/// </summary>
		[Description("Specify the initial size of the InApp browser window.")]
		[DefaultValue(typeof(Size), "768,1280")]
        [Category("1. QLM License Wizard - GUI Properties")]
        public Size QlmBuyNowInAppWindowSize
		{
			get { return buyNowInAppWindowSize; }
			set
			{
				// Stored without bounds checks. The DefaultValue of 768,1280 (width 768, height
				// 1280) tells the designer which size counts as the default and is left out of
				// serialized code.
				buyNowInAppWindowSize = value;
			}
		}

		#endregion Properties 
	}
}

#pragma warning restore 1591
