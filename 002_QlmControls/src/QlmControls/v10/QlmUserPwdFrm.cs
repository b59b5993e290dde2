/*
 * Shows a borderless dialog that asks for a Windows user name and password, with the user name box
 * prefilled from the constructor argument. The constructor builds the controls, replaces their
 * designer texts with localized resource strings and then hands the panels to the inherited
 * InitControls. Each button closes the form with a DialogResult, and only the validate button
 * gives OK, so callers check that result before reading User and Password. The write-only
 * overrides let the base form push theme colors, fonts and radii onto this form's own controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security;
using QlmControls.Properties;

namespace QlmControls.v10
{
    /// <summary>
    /// Fenêtre de dialogue de saisie du nom d'Identifiant Windows et du mot de passe pour
    /// les licences nominatives QLM
    /// </summary>
    public class QlmUserPwdFrm : wizardPopupForm
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="user">Nom d'utilisateur Windows</param>
        public QlmUserPwdFrm(String user)
        {
            // Must run first, because every control used below is created here. Running it later
            // would make the text assignments throw on null fields.
            InitializeComponent();

            // The resource strings overwrite the French defaults set in InitializeComponent, such
            // as "Valider" and "Annuler".
            this.ValidateButton.Text = QlmControls.Properties.v11.Get.Validate_Button_Text;
            this.HeaderLabel.Text = QlmControls.Properties.v11.Get.Title_User_Pwd_Frm;
            this.AbortButton.Text = QlmControls.Properties.v11.Get.Cancel_Button_Text;
            this.TitleLabel.Text = QlmControls.Properties.v11.Get.User_Pwd_Info_Text;
            this.UserLabel.Text = QlmControls.Properties.v11.Get.User_Lbl_Text;
            this.PasswordLabel.Text = QlmControls.Properties.v11.Get.Pawd_Lbl_Text;
            // Prefills the identifier box. A null argument simply leaves the box in whatever state
            // ActivationTextBox gives to a null Text.
            this.UserTextBox.Text = user;

            // Called last, once the controls exist and carry their final texts. The second
            // argument is passed as null.
            InitControls(this.HeaderPanel, null, this.ButtonsPanel, this.ContentPanel, this.HeaderLabel);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // The header close button gives the same Cancel result as the cancel button, so
            // callers only need to tell OK apart from everything else.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void AbortButton_Click(object sender, EventArgs e)
        {
            // The designer also sets DialogResult.Cancel on this button and makes it the form's
            // CancelButton, so pressing Escape ends here as well.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ValidateButton_Click(object sender, EventArgs e)
        {
            // This is the only path that gives DialogResult.OK. Because ValidateButton is the
            // AcceptButton, pressing Enter reaches it too.
            this.DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Nom d'utilisateur Windows
        /// </summary>
        public string User
        {
            // Reads the live text on each call. It stays readable after Close as long as the form
            // has not been disposed, which is the case after ShowDialog returns.
            get { return this.UserTextBox.Text; }
        }

        /// <summary>
        /// Mot de passe de l'utilisateur Windows
        /// </summary>
        public System.Security.SecureString Password
        {
            // Each read builds a new SecureString from the password box's current text. Repeated
            // reads therefore return separate instances.
            get { return this.PasswordTextBox.Text.ToSecureString();}
        }

        private void QlmUserPwdFrm_Load(object sender, EventArgs e)
        {

        }

       private void SetReadOnly(bool Value)
        {
            // Sets both input boxes together, so the two fields are always locked or unlocked as a
            // pair.
            this.PasswordTextBox.isReadOnly = Value;
            this.UserTextBox.isReadOnly = Value;
        }

        /// <summary>
        /// Couleur du texte dans les controles
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColorControls
        {
            // Like every theme override below, this has only a setter, and the Hidden attribute
            // keeps the designer from writing it into InitializeComponent. Values therefore come
            // only from runtime assignments.
            set
            {
                // Covers the three labels in the content area. The header label keeps its white
                // designer color.
                this.TitleLabel.ForeColor = value;
                this.PasswordLabel.ForeColor = value;
                this.UserLabel.ForeColor = value;
            }
        }

        /// <summary>
        /// Couleur du texte dans les TextBox
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColorText
        {
            set
            {
                // Applies to the typed text of both ActivationTextBox fields, not to their labels.
                this.UserTextBox.ForeColor = value;
                this.PasswordTextBox.ForeColor = value;
            }
        }

        /// <summary>
        /// Couleur du fond des boutons
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColorButtons
        {
            set
            {
                // The idle fill and the idle border get the same color, so an idle button shows no
                // separate outline.
                this.ValidateButton.IdleBorderColor = this.ValidateButton.IdleFillColor = value;
                this.AbortButton.IdleBorderColor = this.AbortButton.IdleFillColor = value;
            }
        }

        /// <summary>
        /// Couleur du fond de l'entête du formulaire
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color FormBackColor
        {
            set
            {
                // Only the header strip is recolored. The content and button panels keep their own
                // back colors.
                this.HeaderPanel.BackColor = value;
                this.CloseButton.ActiveBorderColor = value;
            }
        }

        /// <summary>
        /// Couleur du fond des textBox
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColorText
        {
            set
            {
                // TextBackColor is the inner field color, separate from the BackColor that the
                // designer sets to Highlight.
                this.PasswordTextBox.TextBackColor = value;
                this.UserTextBox.TextBackColor = value;
            }
        }

        /// <summary>
        /// Couleur du cadre des controles TextBox
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BorderColorText
        {
            set
            {
                // Only the idle border changes. BorderFocusColor keeps its designer value of
                // HotTrack.
                this.PasswordTextBox.BorderColor = value;
                this.UserTextBox.BorderColor = value;
            }
        }

        /// <summary>
        /// Couleur du cadre des boutons
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BorderColorButtons
        {
            set
            {
                // Besides the two button borders, this also sets the inherited popupBorderColor
                // field.
                this.popupBorderColor = value;
                this.ValidateButton.ActiveBorderColor = value;
                this.AbortButton.ActiveBorderColor = value;
            }
        }

        /// <summary>
        /// Rayon du cadre des boutons
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ButtonBorderRadius
        {
            set
            {
                // Both buttons receive the same radius, with a fixed second argument of 20.
                this.ValidateButton.SetRoundedCornerRadius(value, 20);
                this.AbortButton.SetRoundedCornerRadius(value, 20);
            }
        }

        /// <summary>
        /// Rayon du cadre des champs de saisie
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int TextFieldBorderRadius
        {
            set
            {
                // Both input fields get the same radius, so they stay visually matched.
                this.UserTextBox.TextFieldBorderRadius = value;
                this.PasswordTextBox.TextFieldBorderRadius = value;
            }
        }

        /// <summary>
        /// Couleur du texte dans les boutons
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColorButtons
        {
            set
            {
                // Sets the idle text color. The hover text color comes from HoverForeColorButtons.
                this.ValidateButton.TextColor = value;
                this.AbortButton.TextColor = value;
            }
        }

        /// <summary>
        /// Couleur du fond des boutons lorsque la souris survole le bouton
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color HoverBackColorButtons
        {
            set
            {
                // HoverColor also writes ActiveBackColor on these buttons, so whichever of the two
                // setters runs last decides the button hover background.
                this.ValidateButton.ActiveBackColor = value;
                this.AbortButton.ActiveBackColor = value;
            }
        }

        /// <summary>
        /// Couleur du texte dans les boutons lorsque la souris survole le bouton
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color HoverForeColorButtons
        {
            set
            {
                // This is the text color used while a button is hovered or active, the counterpart
                // of ForeColorButtons.
                this.ValidateButton.ActiveForeColor = value;
                this.AbortButton.ActiveForeColor = value;
            }
        }

        /// <summary>
        /// Couleur de fond du texte souligné par un trait pour les TextBox
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color HoverColor
        {
            set
            {
                // Sets the hover color of both text boxes and, in the same step, replaces the
                // buttons' active back color.
                this.PasswordTextBox.HoverColor = value;
                this.UserTextBox.HoverColor = value;
                this.ValidateButton.ActiveBackColor = value;
                this.AbortButton.ActiveBackColor = value;
            }
        }

        /// <summary>
        /// Police des boutons
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Font ButtonsFont
        {
            set
            {
                // Only the two bottom buttons get this font. The close button has no text.
                this.ValidateButton.Font = value;
                this.AbortButton.Font = value;
            }
        }

        /// <summary>
        /// Police des labels
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Font LabelsFont
        {
            set
            {
                // Covers the title, user and password labels. HeaderLabel keeps its 12-point
                // designer font.
                this.TitleLabel.Font = value;
                this.UserLabel.Font = value;
                this.PasswordLabel.Font = value;
            }
        }

        /// <summary>
        /// Police du texte
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Font TextFont
        {
            set
            {
                // Changes the font of the typed text only. The field size stays at its designer
                // value of 245 by 32.
                this.PasswordTextBox.Font = value;
                this.UserTextBox.Font = value;
            }
        }

        /// <summary>
        /// Méthode de nettoyage des ressources utilisées
        /// </summary>
        /// <param name="disposing">vrai si l'épuration des ressources doit avoir lieu</param>
        protected override void Dispose(bool disposing)
        {
            // Managed children are disposed only on an explicit Dispose call, not when the
            // finalizer runs.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            // The base class disposes its own resources in both cases, so this call must stay
            // outside the if block.
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        
        // REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        // Elle peut être modifiée en utilisant le Concepteur Windows Form.  
        // Ne la modifiez pas en utilisant l'éditeur de code.
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The two bottom buttons share their handlers' pattern but differ in DialogResult. The
        /// validate button gives OK and the abort button gives Cancel.
        /// </summary>
        private QlmButton AbortButton;
        private QlmButton ValidateButton;
        internal System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Label HeaderLabel;
        private QlmButton CloseButton;
        /// <summary>
        /// Docked to the top, with a height of 33. The client height of 224 splits as 33 for the
        /// header, 158 for the content panel and 33 for the button bar.
        /// </summary>
        private System.Windows.Forms.Panel HeaderPanel;
        private System.Windows.Forms.Panel ButtonsPanel;
        /// <summary>
        /// Uses four percentage columns. At a width of 436 these come to about 44, 113, 235 and 44
        /// pixels, which places the labels in column 1 and the text boxes in column 2. The title
        /// spans all four columns.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel LayoutTable;
        internal System.Windows.Forms.Panel ContentPanel;
        private System.Windows.Forms.Label UserLabel;
        /// <summary>
        /// This box and the password box are internal rather than private, so other code in the
        /// assembly can reach them directly.
        /// </summary>
        internal ActivationTextBox UserTextBox;
        internal ActivationTextBox PasswordTextBox;
        private System.Windows.Forms.Label PasswordLabel;

        /// <summary>
        /// Méthode d'appui pour le constructeur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ValidateButton = new QlmControls.QlmButton();
            this.AbortButton = new QlmControls.QlmButton();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.HeaderLabel = new System.Windows.Forms.Label();
            this.CloseButton = new QlmControls.QlmButton();
            this.HeaderPanel = new System.Windows.Forms.Panel();
            this.ButtonsPanel = new System.Windows.Forms.Panel();
            this.LayoutTable = new System.Windows.Forms.TableLayoutPanel();
            this.UserLabel = new System.Windows.Forms.Label();
            this.UserTextBox = new ActivationTextBox();
            this.PasswordTextBox = new ActivationTextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.ContentPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.ValidateButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AbortButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).BeginInit();
            this.HeaderPanel.SuspendLayout();
            this.ButtonsPanel.SuspendLayout();
            this.LayoutTable.SuspendLayout();
            this.ContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnValider
            // 
            this.ValidateButton.Activated = false;
            this.ValidateButton.IdleFillColor = System.Drawing.SystemColors.Highlight;
            this.ValidateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ValidateButton.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ValidateButton.BackColor = System.Drawing.SystemColors.Highlight;
            this.ValidateButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ValidateButton.ActiveBorderColor = System.Drawing.Color.WhiteSmoke;
            this.ValidateButton.RoundedCornerRadius = 20;
            this.ValidateButton.ButtonText = "Valider";
            this.ValidateButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ValidateButton.DisabledColor = System.Drawing.Color.WhiteSmoke;
            this.ValidateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ValidateButton.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.ValidateButton.ForeColor = System.Drawing.Color.White;
            this.ValidateButton.GlowColor = System.Drawing.Color.Transparent;
            this.ValidateButton.HoverImage = null;
            this.ValidateButton.PressedImage = null;
            this.ValidateButton.DisabledImage = null;
            this.ValidateButton.IconImage = null;
            this.ValidateButton.IconLeft = 0;
            this.ValidateButton.IconTop = 0;
            this.ValidateButton.IconVisible = true;
            this.ValidateButton.GradientAngle = 0D;
            this.ValidateButton.ShadowVisible = true;
            this.ValidateButton.ShadowOpacity = 50D;
            this.ValidateButton.Image = null;
            this.ValidateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ValidateButton.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ValidateButton.IsDefault = false;
            this.ValidateButton.Location = new System.Drawing.Point(227, 2);
            this.ValidateButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ValidateButton.Name = "btnValider";
            this.ValidateButton.IdleBorderColor = System.Drawing.SystemColors.Highlight;
            this.ValidateButton.ActiveBackColor = System.Drawing.SystemColors.HotTrack;
            this.ValidateButton.ActiveForeColor = System.Drawing.Color.White;
            this.ValidateButton.FocusRectangle = false;
            this.ValidateButton.Size = new System.Drawing.Size(94, 28);
            this.ValidateButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.ValidateButton.TabIndex = 0;
            this.ValidateButton.Text = "Valider";
            this.ValidateButton.TextColor = System.Drawing.Color.White;
            this.ValidateButton.TextFont = new System.Drawing.Font("Segoe UI", 11F);
            this.ValidateButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ValidateButton.UseVisualStyleBackColor = false;
            this.ValidateButton.Elevation = 0;
            this.ValidateButton.Click += new System.EventHandler(this.ValidateButton_Click);
            // 
            // btnCancel
            // 
            this.AbortButton.Activated = false;
            this.AbortButton.IdleFillColor = System.Drawing.SystemColors.Highlight;
            this.AbortButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AbortButton.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.AbortButton.BackColor = System.Drawing.SystemColors.Highlight;
            this.AbortButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.AbortButton.ActiveBorderColor = System.Drawing.Color.WhiteSmoke;
            this.AbortButton.RoundedCornerRadius = 20;
            this.AbortButton.ButtonText = "Annuler";
            this.AbortButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AbortButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.AbortButton.DisabledColor = System.Drawing.Color.WhiteSmoke;
            this.AbortButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AbortButton.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.AbortButton.ForeColor = System.Drawing.Color.White;
            this.AbortButton.GlowColor = System.Drawing.Color.Transparent;
            this.AbortButton.HoverImage = null;
            this.AbortButton.PressedImage = null;
            this.AbortButton.DisabledImage = null;
            this.AbortButton.IconImage = null;
            this.AbortButton.IconLeft = 0;
            this.AbortButton.IconTop = 0;
            this.AbortButton.IconVisible = true;
            this.AbortButton.GradientAngle = 0D;
            this.AbortButton.ShadowVisible = true;
            this.AbortButton.ShadowOpacity = 50D;
            this.AbortButton.Image = null;
            this.AbortButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AbortButton.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.AbortButton.IsDefault = false;
            this.AbortButton.Location = new System.Drawing.Point(329, 2);
            this.AbortButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.AbortButton.Name = "btnCancel";
            this.AbortButton.IdleBorderColor = System.Drawing.SystemColors.Highlight;
            this.AbortButton.ActiveBackColor = System.Drawing.SystemColors.HotTrack;
            this.AbortButton.ActiveForeColor = System.Drawing.Color.White;
            this.AbortButton.FocusRectangle = false;
            this.AbortButton.Size = new System.Drawing.Size(94, 28);
            this.AbortButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.AbortButton.TabIndex = 1;
            this.AbortButton.Text = "Annuler";
            this.AbortButton.TextColor = System.Drawing.Color.White;
            this.AbortButton.TextFont = new System.Drawing.Font("Segoe UI", 11F);
            this.AbortButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AbortButton.UseVisualStyleBackColor = false;
            this.AbortButton.Elevation = 0;
            this.AbortButton.Click += new System.EventHandler(this.AbortButton_Click);
            // 
            // Label2
            //
            this.TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.LayoutTable.SetColumnSpan(this.TitleLabel, 4);
            this.TitleLabel.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.TitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TitleLabel.Location = new System.Drawing.Point(3, 10);
            this.TitleLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 20);
            this.TitleLabel.Name = "Label2";
            this.TitleLabel.Size = new System.Drawing.Size(430, 36);
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.Text = "...";
            // 
            // Label1
            //
            this.HeaderLabel.AutoSize = true;
            this.HeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.HeaderLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.HeaderLabel.ForeColor = System.Drawing.Color.White;
            this.HeaderLabel.Location = new System.Drawing.Point(6, 9);
            this.HeaderLabel.Name = "Label1";
            this.HeaderLabel.Size = new System.Drawing.Size(176, 19);
            this.HeaderLabel.TabIndex = 58;
            this.HeaderLabel.Text = "Assistant de licence";
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.BackColor = System.Drawing.Color.Transparent;
            this.CloseButton.BackgroundImage = global::QlmControls.Properties.Resources.close;
            this.CloseButton.Image = null;
            this.CloseButton.Location = new System.Drawing.Point(400, 4);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(32, 32);
            this.CloseButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.CloseButton.TabIndex = 75;
            this.CloseButton.BetterRoundedCorners = false;
            this.CloseButton.Elevation = 10;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // Panel1
            // 
            this.HeaderPanel.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.HeaderPanel.Controls.Add(this.CloseButton);
            this.HeaderPanel.Controls.Add(this.HeaderLabel);
            this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "Panel1";
            this.HeaderPanel.Size = new System.Drawing.Size(436, 33);
            this.HeaderPanel.TabIndex = 76;
            // 
            // Panel3
            // 
            this.ButtonsPanel.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.ButtonsPanel.Controls.Add(this.ValidateButton);
            this.ButtonsPanel.Controls.Add(this.AbortButton);
            this.ButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonsPanel.Location = new System.Drawing.Point(0, 191);
            this.ButtonsPanel.Name = "Panel3";
            this.ButtonsPanel.Size = new System.Drawing.Size(436, 33);
            this.ButtonsPanel.TabIndex = 78;
            // 
            // TableLayoutPanel1
            // 
            this.LayoutTable.AutoSize = true;
            this.LayoutTable.ColumnCount = 4;
            this.LayoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.LayoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26F));
            this.LayoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54F));
            this.LayoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.LayoutTable.Controls.Add(this.TitleLabel, 0, 0);
            this.LayoutTable.Controls.Add(this.UserLabel, 1, 1);
            this.LayoutTable.Controls.Add(this.UserTextBox, 2, 1);
            this.LayoutTable.Controls.Add(this.PasswordTextBox, 2, 2);
            this.LayoutTable.Controls.Add(this.PasswordLabel, 1, 2);
            this.LayoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutTable.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.LayoutTable.Location = new System.Drawing.Point(0, 0);
            this.LayoutTable.Name = "TableLayoutPanel1";
            this.LayoutTable.RowCount = 3;
            this.LayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LayoutTable.Size = new System.Drawing.Size(436, 158);
            this.LayoutTable.TabIndex = 80;
            // 
            // IdentifiantLabel
            //
            this.UserLabel.BackColor = System.Drawing.Color.Transparent;
            this.UserLabel.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.UserLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.UserLabel.Location = new System.Drawing.Point(43, 72);
            this.UserLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.UserLabel.Name = "IdentifiantLabel";
            this.UserLabel.Size = new System.Drawing.Size(86, 20);
            this.UserLabel.TabIndex = 4;
            this.UserLabel.Text = "Identifiant";
            // 
            // IdentifiantTextBox
            //
            this.UserTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.UserTextBox.BackColor = System.Drawing.SystemColors.Highlight;
            this.UserTextBox.HoverColor = System.Drawing.SystemColors.HotTrack;
            this.UserTextBox.BorderColor = System.Drawing.SystemColors.Highlight;
            this.UserTextBox.BorderFocusColor = System.Drawing.SystemColors.HotTrack;
            this.UserTextBox.BorderSize = 1;
            this.UserTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.UserTextBox.IconRepeat = false;
            this.UserTextBox.IconTextVisible = false;
            this.UserTextBox.isPassword = false;
            this.UserTextBox.Location = new System.Drawing.Point(147, 68);
            this.UserTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.UserTextBox.Mask = "";
            this.UserTextBox.Name = "IdentifiantTextBox";
            this.UserTextBox.Padding = new System.Windows.Forms.Padding(2);
            this.UserTextBox.ShortcutsEnabled = false;
            this.UserTextBox.Size = new System.Drawing.Size(245, 32);
            this.UserTextBox.TabIndex = 5;
            this.UserTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.UserTextBox.TextBackColor = System.Drawing.SystemColors.Window;
            this.UserTextBox.TextBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.UserTextBox.TextFieldHeight = 32;
            this.UserTextBox.TextFieldSize = new System.Drawing.Size(245, 32);
            // 
            // PasswordTextBox
            //
            this.PasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PasswordTextBox.BackColor = System.Drawing.SystemColors.Highlight;
            this.PasswordTextBox.HoverColor = System.Drawing.SystemColors.HotTrack;
            this.PasswordTextBox.BorderColor = System.Drawing.SystemColors.Highlight;
            this.PasswordTextBox.BorderFocusColor = System.Drawing.SystemColors.HotTrack;
            this.PasswordTextBox.BorderSize = 1;
            this.PasswordTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.PasswordTextBox.IconRepeat = false;
            this.PasswordTextBox.IconTextVisible = false;
            this.PasswordTextBox.isPassword = true;
            this.PasswordTextBox.Location = new System.Drawing.Point(147, 104);
            this.PasswordTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.PasswordTextBox.Mask = "";
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Padding = new System.Windows.Forms.Padding(2);
            this.PasswordTextBox.ShortcutsEnabled = false;
            this.PasswordTextBox.Size = new System.Drawing.Size(245, 32);
            this.PasswordTextBox.TabIndex = 9;
            this.PasswordTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.PasswordTextBox.TextBackColor = System.Drawing.SystemColors.Window;
            this.PasswordTextBox.TextBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PasswordTextBox.TextFieldHeight = 32;
            this.PasswordTextBox.TextFieldSize = new System.Drawing.Size(245, 32);
            // 
            // PasswordLabel
            //
            this.PasswordLabel.BackColor = System.Drawing.Color.Transparent;
            this.PasswordLabel.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.PasswordLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.PasswordLabel.Location = new System.Drawing.Point(43, 108);
            this.PasswordLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(86, 20);
            this.PasswordLabel.TabIndex = 8;
            this.PasswordLabel.Text = "Mot de passe";
            //
            // Panel4
            //
            this.ContentPanel.Controls.Add(this.LayoutTable);
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Location = new System.Drawing.Point(0, 33);
            this.ContentPanel.Name = "Panel4";
            this.ContentPanel.Size = new System.Drawing.Size(436, 158);
            this.ContentPanel.TabIndex = 81;
            // 
            // QlmUserPwdFrm
            // 
            this.AcceptButton = this.ValidateButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.AbortButton;
            this.ClientSize = new System.Drawing.Size(436, 224);
            this.Controls.Add(this.ContentPanel);
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.ButtonsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LicenceAssistantIntituleEmulatedDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LicenceAssistantIntituleEmulatedDlg";
            this.Load += new System.EventHandler(this.QlmUserPwdFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ValidateButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AbortButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).EndInit();
            this.HeaderPanel.ResumeLayout(false);
            this.HeaderPanel.PerformLayout();
            this.ButtonsPanel.ResumeLayout(false);
            this.LayoutTable.ResumeLayout(false);
            this.LayoutTable.PerformLayout();
            this.ContentPanel.ResumeLayout(false);
            this.ContentPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
