using System;
using System.Net.Mail;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;

using QlmLicenseLib;
using QlmUtils = QlmLicenseLib;

namespace QlmControls.v10
{
	/// <summary>
	/// QlmWizard is a winforms user control that implements The License Wizard in your .NET application
	/// </summary>
	public partial class QlmWizardControl : UserControl, ISupportInitialize
	{
		/// <summary>
		/// Logo of the wizard control (90x60)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Logo of the wizard control (90x60)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.logo_90x60_gray_blue")]
		public Image QlmWizardLogo
		{
			get { return wizardImage; }
			set
			{
				// wizardImage is stored before the picture box is touched. The getter therefore
				// returns the assigned value even if updating the box throws. After a null
				// assignment, the getter returns null while the box shows the default logo.
				try
				{
					wizardImage = value;
					// Catch exception thrown when the design picture is accessed after the control has been disposed of
					if (value != null)
						logoPictureBox.Image = value;
					else
						logoPictureBox.Image = QlmControlResourceBitmaps.logo_90x60_gray_blue;
					Invalidate(true);
				}
				catch (ObjectDisposedException err)
				{
					Debug.WriteLine(err.Message);
				}
				catch (Exception exp)
				{
					Debug.WriteLine(exp.Message);
				}
			}
		}

		/// <summary>
		/// Image displayed next to the welcome page title (32x32)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed next to the welcome page title (32x32)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.qlm_logo_blue")]
		public Image QlmWelcomePageTitleImage
		{
			// Returns null until welcomePage exists.
			get
			{
				if (welcomePage != null)
					return welcomePage.iconPicture.Image;
				return null;
			}
			set
			{
				try
				{
					// The image is not kept anywhere else. A value assigned while welcomePage is
					// null is dropped.
					if (welcomePage != null)
					{
						if (value != null)
							welcomePage.iconPicture.Image = value;
						else
							welcomePage.iconPicture.Image = QlmControlResourceBitmaps.qlm_logo_blue;
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Image displayed in the Activate button on the welcome page (48x48)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed in the Activate button on the welcome page (48x48)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.activate_48x48_blue")]
		public Image QlmWelcomePageActivateImage
		{
			// The image is read from and written to the welcome page's nextButton. Null restores
			// the built-in activate image. A value assigned before welcomePage exists is dropped.
			get
			{
				if (welcomePage != null)
					return QlmUtils.QlmUtils.GetButtonImage(welcomePage.nextButton);
				return null;
			}
			set
			{
				try
				{
					if (welcomePage != null)
					{
						if (value != null)
							QlmUtils.QlmUtils.SetButtonImage(welcomePage.nextButton, value);
						else
							QlmUtils.QlmUtils.SetButtonImage(welcomePage.nextButton, QlmControlResourceBitmaps.activate_48x48_blue);
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Image displayed in the Deactivate button on the welcome page (48x48)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed in the Deactivate button on the welcome page (48x48)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.deactivate_48x48_blue")]
		public Image QlmWelcomePageDeactivateImage
		{
			// The image is read from and written to the welcome page's finishButton. Null restores
			// the built-in deactivate image. The same rule applies: nothing is stored while
			// welcomePage is null.
			get
			{
				if (welcomePage != null)
					return QlmUtils.QlmUtils.GetButtonImage(welcomePage.finishButton);
				return null;
			}
			set
			{
				try
				{
					if (welcomePage != null)
					{
						if (value != null)
							QlmUtils.QlmUtils.SetButtonImage(welcomePage.finishButton, value);
						else
							QlmUtils.QlmUtils.SetButtonImage(welcomePage.finishButton, QlmControlResourceBitmaps.deactivate_48x48_blue);
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Image displayed next to the product name (32x32)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed next to the product name (32x32)")]
		[DefaultValue(typeof(Image), "QlmControlResources.activate_32x32_orange")]
		[Browsable(false)]
		public Image QlmProductImage
		{
			// Only forwards to QlmProductImageProperty. The attributes here hide it from the
			// property grid.
			get { return QlmProductImageProperty; }
			set { QlmProductImageProperty = value; }
		}

		/// <summary>
		/// Image displayed next to the Activation Method title (32x32)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed next to the Activation Method title (32x32)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.activate_method_blue")]
		public Image QlmActivationMethodTitleImage
		{
			// Unlike the welcome-page images, this getter has no null guard on
			// activationMethodPage.
			get
			{
				return activationMethodPage.iconPicture.Image;
			}
			set
			{
				// Null restores the built-in image. Any exception from the page is discarded, and
				// the assignment is then lost.
				try
				{
					if (value != null)
						activationMethodPage.iconPicture.Image = value;
					else
						activationMethodPage.iconPicture.Image = QlmControlResourceBitmaps.activate_method_blue;
					activationMethodPage.Invalidate(true);
				}
				catch { }
			}
		}

		/// <summary>
		/// Image displayed on the 'Send me a code' button of the Activation by Email popup (24x24)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed on the 'Send me a code' button of the Activation by Email popup (24x24)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.send_blue")]
		public Image QlmAuthSendCodeImage
		{
			get { return headerImage; }
			// Null falls back to the built-in image, so after any assignment the getter never
			// returns null.
			set { headerImage = value ?? QlmControlResourceBitmaps.send_blue; }
		}

		/// <summary>
		/// Image displayed on the 'User/Password' button of the Activation by Email popup (24x24)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed on the 'User/Password' button of the Activation by Email popup (24x24)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.user_auth_blue")]
		public Image QlmAuthUserPasswordImage
		{
			get { return sideImage; }
			// Null falls back to the built-in image, so after any assignment the getter never
			// returns null.
			set { sideImage = value ?? QlmControlResourceBitmaps.user_auth_blue; }
		}

		/// <summary>
		/// Image displayed in the Activate Online button on the Activation Method page (48x48)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed in the Activate Online button on the Activation Method page (48x48)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.activate_48x48_blue")]
		public Image QlmActivationMethodActivateOnlineImage
		{
			// The image lives on the method page's online button. Null restores the built-in
			// activate image, and exceptions are discarded.
			get
			{
				return QlmUtils.QlmUtils.GetButtonImage(activationMethodPage.buttonOnline);
			}
			set
			{
				try
				{
					if (value != null)
						QlmUtils.QlmUtils.SetButtonImage(activationMethodPage.buttonOnline, value);
					else
						QlmUtils.QlmUtils.SetButtonImage(activationMethodPage.buttonOnline, QlmControlResourceBitmaps.activate_48x48_blue);
				}
				catch { }
			}
		}

		/// <summary>
		/// Image displayed in the Activate Offline button on the Activation Method page (48x48)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed in the Activate Offline button on the Activation Method page (48x48)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.cloud_offline_48x48_blue")]
		public Image QlmActivationMethodActivateOfflineImage
		{
			// The image lives on the method page's offline button. Null restores the built-in
			// offline image, and exceptions are discarded.
			get
			{
				return QlmUtils.QlmUtils.GetButtonImage(activationMethodPage.buttonOffline);
			}
			set
			{
				try
				{
					if (value != null)
						QlmUtils.QlmUtils.SetButtonImage(activationMethodPage.buttonOffline, value);
					else
						QlmUtils.QlmUtils.SetButtonImage(activationMethodPage.buttonOffline, QlmControlResourceBitmaps.cloud_offline_48x48_blue);
				}
				catch { }
			}
		}

		/// <summary>
		/// Image displayed next to the title of the Online Activation page (32x32)
		/// </summary>
		[Category("2. QLM License Wizard - Image Properties")]
		[Description("Image displayed next to the title of the Online Activation page (32x32)")]
		[DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.activate_32x32_blue")]
		public Image QlmActivateOnlinePageTitleImage
		{
			// The image lives on the online page's header picture. Null restores the built-in
			// image.
			get
			{
				return onlineActivationPage.headerPicture.Image;
			}
			set
			{
				try
				{
					if (value != null)
						onlineActivationPage.headerPicture.Image = value;
					else
						onlineActivationPage.headerPicture.Image = QlmControlResourceBitmaps.activate_32x32_blue;
				}
				catch { }
			}
		}

		/// <summary>
		/// When true, shows the Try button
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Try button")]
		[DefaultValue(typeof(bool), "True")]
		[Browsable(false)]
		[XmlIgnore]
		public bool QlmShowTryButton
		{
			// This is a bool view of the Try button's EShowButton setting. It reads true for every
			// value except Never, and writes only Always or Never. It is hidden from the designer
			// and XML, so QlmTryButtonVisibility is what gets persisted.
			get { return showTryButton != EShowButton.Never; }
			set { QlmTryButtonVisibility = value ? EShowButton.Always : EShowButton.Never; }
		}

		/// <summary>
		/// When true, shows the Buy Now button
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Buy Now button")]
		[DefaultValue(typeof(bool), "True")]
		[Browsable(false)]
		[XmlIgnore]
		public bool QlmShowBuyNowButton
		{
			// Same mapping as QlmShowTryButton, over the Buy Now visibility. Assigning true
			// replaces any other visibility value with Always.
			get { return showBuyNowButton != EShowButton.Never; }
			set { QlmBuyNowButtonVisibility = value ? EShowButton.Always : EShowButton.Never; }
		}

		/// <summary>
		/// When true, shows the Minimize button
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Minimize button")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowMinimizeButton
		{
			get { return showMinimizeButton; }
			set
			{
				showMinimizeButton = value;
				if (tryButton != null)
					tryButton.Visible = value;
			}
		}

		/// <summary>
		/// Visible makes the designer write this value into the generated initialisation code.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool QlmShowDeactivate
		{
			get { return showDeactivate; }
			set { showDeactivate = value; }
		}

		/// <summary>
		/// When true, shows the Check For Updates feature (current v/s latest version)
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Check For Updates feature (current v/s latest version)")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowCheckForUpdates
		{
			get { return showCheckForUpdates; }
			set
			{
				showCheckForUpdates = value;
				// While Initializing is true, only the field is stored and the welcome page is
				// left untouched.
				if (Initializing == false)
				{
					welcomePage.SetCheckForUpdatesVisibility(value);
				}
			}
		}

		/// <summary>
		/// Default filename of the XML floating license file.
		/// </summary>
		[Category("6. QLM License Properties - On Premise Floating Licenses")]
		[Description("Default filename of the XML floating license file.")]
		[DefaultValue(typeof(string), "qlmFloating.xml")]
		public string QlmFloatingLicenseFilename
		{
			get { return floatingLicenseFilename; }
			set { floatingLicenseFilename = value; }
		}

		/// <summary>
		/// Default state of the floating license checkbox.
		/// </summary>
		[Category("6. QLM License Properties - On Premise Floating Licenses")]
		[Description("Default state of the floating license checkbox.")]
		[DefaultValue(typeof(bool), "false")]
		public bool QlmFloatingLicenseCheckBoxDefaultState
		{
			get { return floatingLicenseCheckBoxDefaultState; }
			set
			{
				// The field is always stored, but it reaches the checkbox only when welcomePage
				// exists.
				floatingLicenseCheckBoxDefaultState = value;
				if (welcomePage != null)
					welcomePage.backgroundPicture.Checked = value;
			}
		}

		/// <summary>
		/// Caption of the floating license checkbox.
		/// </summary>
		[Category("6. QLM License Properties - On Premise Floating Licenses")]
		[Description("Caption of the floating license checkbox.")]
		[DefaultValue(typeof(string), "Floating License")]
		public string QlmFloatingLicenseCheckBoxCaption
		{
			get { return floatingLicenseCheckBoxCaption; }
			set
			{
				// The field is always stored, but it reaches the checkbox caption only when
				// welcomePage exists.
				floatingLicenseCheckBoxCaption = value;
				if (welcomePage != null)
					welcomePage.backgroundPicture.Text = value;
			}
		}

		/// <summary>
		/// Visibility of the floating license checkbox.
		/// </summary>
		[Category("6. QLM License Properties - On Premise Floating Licenses")]
		[Description("Visibility of the floating license checkbox.")]
		[DefaultValue(typeof(bool), "false")]
		public bool QlmFloatingLicenseCheckBoxVisible
		{
			get { return floatingLicenseCheckBoxVisible; }
			set
			{
				// The field is always stored, but it reaches the checkbox only when welcomePage
				// exists.
				floatingLicenseCheckBoxVisible = value;
				if (welcomePage != null)
					welcomePage.backgroundPicture.Visible = value;
			}
		}

		/// <summary>
		/// When true, shows the Activation Key field on the Offline Activation Page. This property should always be set to true except for QLM Express.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Activation Key field on the Offline Activation Page. This property should always be set to true except for QLM Express.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowOfflineActivationKey
		{
			get { return showOfflineActivationKey; }
			set
			{
				showOfflineActivationKey = value;
				if (onlineActivationPage.activationKeyBox != null)
				{
					offlineActivationPage.keyTextBox.Visible = value;
					offlineActivationPage.footerLabel.Visible = value;
					offlineActivationPage.logoPicture.Visible = value;
				}
			}
		}

		/// <summary>
		/// When true, the Activation Key field is validated as the user types the Activation Key. To support Legacy Key activation, you should turn off this setting.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, the Activation Key field is validated as the user types the Activation Key. To support Legacy Key activation, you should turn off this setting.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmEnableActivationKeyValidation
		{
			get { return enableActivationKeyValidation; }
			set { enableActivationKeyValidation = value; }
		}

		/// <summary>
		/// When true, shows the Welcome page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Welcome page.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowWelcomePage
		{
			get { return showWelcomePage; }
			set
			{
				showWelcomePage = value;
				if (welcomePage != null)
					welcomePage.Visible = value;
				// Hiding the welcome page moves the selection to the first visible page. Showing
				// it again leaves the selected page unchanged.
				if (showWelcomePage == false)
					SelectFirstVisiblePage(welcomePage);
			}
		}

		/// <summary>
		/// This is an alias of QlmShowActivationMethodPage, so reads include the both-pages rule.
		/// It is serialised by the designer.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool QlmActivationMethodPage
		{
			get { return QlmShowActivationMethodPage; }
			set { QlmShowActivationMethodPage = value; }
		}

		/// <summary>
		/// When true, shows the Activation Method page. You cannot disable the Activation Method Page if QlmShowOnlineActivationPage and QlmShowOfflineActivationPage are enabled.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Activation Method page. You cannot disable the Activation Method Page if QlmShowOnlineActivationPage and QlmShowOfflineActivationPage are enabled.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowActivationMethodPage
		{
			// The getter also returns true whenever both the online and offline pages are shown,
			// even if the field was set false. For example, with both pages on, assigning false
			// hides the page and presets its choice, but the property still reads back true.
			get { return showActivationMethodPage || (showOnlineActivationPage && showOfflineActivationPage); }
			set
			{
				// The field and the page's visibility are set together. There is no null guard on
				// activationMethodPage.
				showActivationMethodPage = value;
				activationMethodPage.Visible = value;
				if (showActivationMethodPage == false)
				{
					// With the method page hidden, the user can't choose, so its choice is preset
					// from the online-page setting. The value is copied at this moment. Changing
					// QlmShowOnlineActivationPage later doesn't update it here.
					activationMethodPage.performOnlineActivation = showOnlineActivationPage;
				}
			}
		}

		/// <summary>
		/// When true, shows the Online Activation page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Online Activation page.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowOnlineActivationPage
		{
			get { return showOnlineActivationPage; }
			set
			{
				// The Online button on the method page follows this setting, so the method page
				// never offers a hidden page.
				showOnlineActivationPage = value;
				onlineActivationPage.Visible = value;
				if (activationMethodPage.buttonOnline != null)
					activationMethodPage.buttonOnline.Visible = showOnlineActivationPage;

				// Turning both activation pages on forces the method page on. Turning one of them
				// off again never clears it. For example, set both true, then offline false, and
				// the method page stays shown until it is set false explicitly.
				if (showOnlineActivationPage && showOfflineActivationPage)
					QlmShowActivationMethodPage = true;
			}
		}

		/// <summary>
		/// When true, shows the Offline Activation page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Offline Activation page.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowOfflineActivationPage
		{
			get { return showOfflineActivationPage; }
			set
			{
				// The Offline button on the method page follows this setting, so the method page
				// never offers a hidden page.
				showOfflineActivationPage = value;
				offlineActivationPage.Visible = value;
				if (activationMethodPage.buttonOffline != null)
					activationMethodPage.buttonOffline.Visible = showOfflineActivationPage;

				// Same rule as the online setter: both pages on forces the method page on, and
				// nothing here turns it back off.
				if (showOnlineActivationPage && showOfflineActivationPage)
					QlmShowActivationMethodPage = true;
			}
		}

		/// <summary>
		/// When true, shows the Deactivation page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Deactivation page.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowDeactivationPage
		{
			get { return showDeactivationPage; }
			set
			{
				// The chained assignment keeps QlmShowDeactivate equal to this setting. Setting
				// QlmShowDeactivate alone changes neither the page nor the welcome button.
				showDeactivate = showDeactivationPage = value;
				if (welcomePage != null)
				{
					welcomePage.finishButton.Visible = value;
					// The page is reset after the Deactivate button's visibility changes, so the
					// reset runs with the new button state.
					welcomePage.ResetPage();
				}
				// Hiding only toggles visibility. The deactivation page itself is kept.
				deactivationPage.Visible = value;
			}
		}

		/// <summary>
		/// When true, shows the Floating License DB selection page.
		/// </summary>
		[Category("6. QLM License Properties - On Premise Floating Licenses")]
		[Description("When true, shows the Floating License DB selection page.")]
		[DefaultValue(typeof(bool), "False")]
		public bool QlmShowFloatingLicensePage
		{
			get { return showFloatingLicencePage; }
			set
			{
				// The field and the page's visibility are set together.
				showFloatingLicencePage = value;
				floatingLicensePage.Visible = value;
			}
		}

		/// <summary>
		/// This flag is only stored. This file doesn't read it.
		/// </summary>
		[DefaultValue(typeof(bool), "False")]
		public bool QlmRegisterFloatingLicenseDatabase
		{
			get { return registerFloatingLicenseDatabase; }
			set { registerFloatingLicenseDatabase = value; }
		}

		/// <summary>
		/// This flag is only stored. This file doesn't read it.
		/// </summary>
		[DefaultValue(typeof(bool), "False")]
		public bool QlmRegisterFloatingLicenseKey
		{
			get { return registerFloatingLicenseKey; }
			set { registerFloatingLicenseKey = value; }
		}

		/// <summary>
		/// When true, shows the User Registration page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the User Registration page.")]
		[DefaultValue(typeof(bool), "False")]
		[Browsable(false)]
		[XmlIgnore]
		public bool QlmShowUserRegistrationPage
		{
			// This property is read-only and computed from userRegistrationPageVisibility on every
			// read. Any enum value not handled below yields false.
			get
			{
				if (userRegistrationPageVisibility == EUserRegistrationPageVisibility.Never)
					return false;
				else if (userRegistrationPageVisibility == EUserRegistrationPageVisibility.Always)
					return true;
				else if (userRegistrationPageVisibility == EUserRegistrationPageVisibility.Trial)
				{
					// Should always show if...
					// 1) We are running in offline mode. Can't safely check for trial status.
					// 2) The user has pressed the TRY button which runs the software in perpetual trial mode. 
					if (IsOfflineMode() ||
						ReadTrialStatus()
						)
					{
						return true;
					}

					// Without a license object, the Trial rule falls through to false unless one
					// of the checks above matched.
					if (license != null)
					{
						// licenseStatus is cast to ELicenseStatus before the trial check.
						if (IsTrialLicense((ELicenseStatus)this.licenseStatus))
							return true;
					}
				}
				else if (userRegistrationPageVisibility == EUserRegistrationPageVisibility.TryButton)
				{
					return IsTrialModeEnabled();
				}
				return false;
			}
		}

		/// <summary>
		/// When true, shows the Privacy Policy page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the Privacy Policy page.")]
		[DefaultValue(typeof(bool), "False")]
		public bool QlmShowPrivacyPolicyPage
		{
			get { return showPrivacyPolicyPage; }
			set
			{
				showPrivacyPolicyPage = value;
				privacyPolicyPage.Visible = value;
			}
		}

		/// <summary>
		/// When true, shows the EULA page.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the EULA page.")]
		[DefaultValue(typeof(bool), "False")]
		public bool QlmShowEULAPage
		{
			get { return showEulaPage; }
			set
			{
				showEulaPage = value;
				eulaPage.Visible = value;
			}
		}

		/// <summary>
		/// When true, shows the EULA link.
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("When true, shows the EULA link.")]
		[DefaultValue(typeof(bool), "True")]
		public bool QlmShowEULALink
		{
			get { return showEulaLink; }
			set
			{
				showEulaLink = value;
				linkEULA.Visible = value;
			}
		}

		/// <summary>
		/// Caption of the Online Activation button
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Online Activation button")]
		[DefaultValue(typeof(string), "Activate")]
		public string QlmOnlineActivationCaption
		{
			// There is no backing field; the button text is the stored value.
			get { return onlineActivationPage.activateButton.Text; }
			set { onlineActivationPage.activateButton.Text = value; }
		}

		/// <summary>
		/// Caption of the Online Activation text field
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Online Activation text field")]
		[DefaultValue(typeof(string), "Activation Key or Email Address")]
		public string QlmOnlineActivationTextFieldCaption
		{
			get { return onlineActivationPage.instructionLabel.Text; }
			set { onlineActivationPage.instructionLabel.Text = value; }
		}

		/// <summary>
		/// Caption of the Offline Activation button
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Offline Activation button")]
		[DefaultValue(typeof(string), "Activate")]
		public string QlmOfflineActivationCaption
		{
			get { return offlineActivationPage.nextButton.Text; }
			set { offlineActivationPage.nextButton.Text = value; }
		}

		/// <summary>
		/// Caption of the DeActivation button
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the DeActivation button")]
		[DefaultValue(typeof(string), "Deactivate")]
		public string QlmDeactivateCaption
		{
			get { return deactivationPage.secondaryButton.Text; }
			// Every caption change also calls ScaleControl on the button with factor 1.25, after
			// the new text is set.
			set { deactivationPage.secondaryButton.Text = value; QlmUtils.QlmUtils.ScaleControl(this, deactivationPage.secondaryButton, 1.25d); }
		}

		/// <summary>
		/// Caption of the Deactivation Verification dialog
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Deactivation Verification dialog")]
		[DefaultValue(typeof(string), "")]
		public string QlmDeactivateVerificationCaption
		{
			get { return lastStatusMessage; }
			set { lastStatusMessage = value; }
		}

		/// <summary>
		/// Caption of the DeActivation Page
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the DeActivation Page")]
		[DefaultValue(typeof(string), "To deactivate your license from this computer, enter your Activation Key in the field below and click Deactivate. After deactivating the license from this computer, you will be able to activate it on another computer.")]
		public string QlmDeactivatePageCaption
		{
			get { return deactivationPage.messageLabel.Text; }
			set { deactivationPage.messageLabel.Text = value; }
		}

		/// <summary>
		/// Caption of the Online Activation Page
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Online Activation Page")]
		[DefaultValue(typeof(string), "Enter your Activation Key or Email Address below and click Activate. The License Wizard will then connect to the License Server to activate your license.")]
		public string QlmOnlineActivationPageCaption
		{
			get { return onlineActivationPage.introLabel.Text; }
			set { onlineActivationPage.introLabel.Text = value; }
		}

		/// <summary>
		/// Caption of the User Registration Page
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the User Registration Page")]
		[DefaultValue(typeof(string), "Enter your contact information below to register your license.")]
		public string QlmRegisterUserPageCaption
		{
			get { return registerUserPage.HeaderLabel.Text; }
			set { registerUserPage.HeaderLabel.Text = value; }
		}

		/// <summary>
		/// Caption of the Offline Activation Page
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Offline Activation Page")]
		[DefaultValue(typeof(string), "To activate your license offline, enter your Activation Key and Computer Key then click Activate. If you have a smartphone with internet access, you can get your Computer Key by clicking the scan QR code below.")]
		public string QlmOfflineActivationPageCaption
		{
			get { return offlineActivationPage.introLabel.Text; }
			set { offlineActivationPage.introLabel.Text = value; }
		}

		/// <summary>
		/// Caption of the Welcome Page
		/// </summary>
		[Category("1. QLM License Wizard - GUI Properties")]
		[Description("Caption of the Welcome Page")]
		[DefaultValue(typeof(string), "This wizard guides you through the steps required to activate your license.")]
		public string QlmWelcomePageCaption
		{
			// Returns an empty string without a welcome page. A value set then is dropped, not
			// kept for later.
			get { if (welcomePage != null) return welcomePage.introLabel.Text; return string.Empty; }
			set { if (welcomePage != null) welcomePage.introLabel.Text = value; }
		}

		/// <summary>
		/// Caption of the Floating License Page
		/// </summary>
		[Category("6. QLM License Properties - On Premise Floating Licenses")]
		[Description("Caption of the Floating License Page")]
		[DefaultValue(typeof(string), "Select the location of the Floating License database and click Register.\r\nThe location should be specified as a UNC path for MS-Access or XML.")]
		public string QlmFloatingLicensePageCaption
		{
			// The label text is the stored value. The DefaultValue string must match the label's
			// initial text, or the designer serialises it as changed.
			get { return floatingLicensePage.DescriptionLabel.Text; }
			set { floatingLicensePage.DescriptionLabel.Text = value; }
		}
	}
}
