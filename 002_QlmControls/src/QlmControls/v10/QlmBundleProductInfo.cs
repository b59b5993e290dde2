/*
 * Shows one bundle product in a borderless popup: its name, its expiry date or a no-expiry text,
 * its license count and, when there are any, a grid of its features. The constructor does all the
 * work in order: designer layout, resource captions, handing the panels to the base form, then
 * binding the feature list. The override properties only have setters, and each one pushes a theme
 * color, font or radius onto the close button, labels or grid. The close button ends the dialog
 * with DialogResult.OK.
 */
using System.Drawing;

namespace QlmControls.v10
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using QlmControls;
    using QlmLicenseLib;
    
    /// <summary>
    ///Description for QlmBundleProductInfo.
    /// </summary>
    public class QlmBundleProductInfo : wizardPopupForm
    {
        private System.Data.DataTable dataTable;
        
        /// <summary>
        /// Set from the constructor argument; the labels and grid below read from the parameter
        /// itself.
        /// </summary>
        private BundleProduct bundleProduct;
        
        /// <summary>
        ///Initializes a new instance of the QlmBundleProductInfo class.
        /// </summary>
        public QlmBundleProductInfo(BundleProduct product, bool showSelectedFeaturesOnly) : 
                base()
        {
            // Must come first, because it creates every control that the following lines assign
            // captions and settings to.
            InitializeComponent();

            bundleProduct = product;

            // Resource captions replace designer defaults such as "&Close" and "Name".
            btnClose.Text = ProductInformation.Close;
            TitleLabel.Text = ProductInformation.Name;

            //Set window text from resource
            lblBundleInfo.Text = ProductInformation.BundleInformation;
            lblInBundle.Text = ProductInformation.InBundle;

            LicenseCaptionLabel.Text = ProductInformation.NumberOfLicenses;
            ExpiryCaptionLabel.Text = ProductInformation.ExpiryDate;

            // Passes the header panel, the bottom and middle panels and the header label to the
            // base form; the second argument is null.
            InitControls(pnlButton, null, pnlBottom, pnlMiddle, lblBundleInfo);

            //Get the features in the bundle
            List<QlmFeatureInfo> features = null;
            // When the flag is false, the raw features list is bound; when true, GetFeatures()
            // supplies the list, and any filtering happens inside BundleProduct.
            if (showSelectedFeaturesOnly == false)
            {
                features = product.features;
            }
            else
            {
                features = product.GetFeatures();
            }
            // A null or empty list hides both the "in bundle" caption and the grid, leaving only
            // name, expiry and license count.
            if (features != null && features.Count > 0)
            {
                // The shared grid setup runs first, so the settings below override whatever it
                // sets.
                ConfigureManager.ConfigureDataGrid(dgvBundleProductInfo, true);

                dgvBundleProductInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
                dgvBundleProductInfo.RowHeadersVisible = false;
                dgvBundleProductInfo.ColumnHeadersVisible = false;
                dgvBundleProductInfo.BackgroundColor = this.BackColor;
                dgvBundleProductInfo.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11f, FontStyle.Regular);

                // Binding the list makes the grid generate its columns from QlmFeatureInfo, so the
                // name lookups below only work after this line; Columns["x"] returns null for a
                // missing column and the setter would then throw.
                dgvBundleProductInfo.DataSource = features;

                // Description takes the remaining width and Included moves to display position 0,
                // so each row reads as the included flag followed by the description; FeatureCode
                // and Quantity stay hidden.
                dgvBundleProductInfo.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvBundleProductInfo.Columns["FeatureCode"].Visible = false;
                dgvBundleProductInfo.Columns["Included"].Visible = true;
                dgvBundleProductInfo.Columns["Included"].DisplayIndex = 0;
                dgvBundleProductInfo.Columns["Quantity"].Visible = false;

                lblInBundle.Visible = true;
                dgvBundleProductInfo.Visible = true;
            }
            else
            {
                lblInBundle.Visible = false;
                dgvBundleProductInfo.Visible = false;
            }
            ProductNameLabel.Text = product.name;

            
            // DateTime.MinValue means no expiry, which shows the NoExpiry text instead of a
            // first-of-year-1 date.
            if (product.expiryDate != DateTime.MinValue)
            {
                // The short date format follows the current culture.
                ExpiryDateLabel.Text = product.expiryDate.ToShortDateString();
            }
            else
            {
                ExpiryDateLabel.Text = ProductInformation.NoExpiry;
            }
            LicenseCountLabel.Text = product.numLicenses.ToString();
        }

        //OK button
        private void Button1_Click(object sender, EventArgs e)
        {
            // The caller's ShowDialog returns OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Colors the title and caption labels and the grid header text; column headers are hidden
        /// in the constructor, so the header color only shows if headers are turned back on.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorControls
        {
            set
            {
                TitleLabel.ForeColor = value;
                ExpiryCaptionLabel.ForeColor = value;
                LicenseCaptionLabel.ForeColor = value;
                lblInBundle.ForeColor = value;

                //DGV
                dgvBundleProductInfo.ColumnHeadersDefaultCellStyle.ForeColor = value;
            }
        }
        
        // The ForeColorResult property sets foreground color for the form's results labels
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorResult
        {
            // Colors only the three value labels (name, expiry, license count), not the captions.
            set
            {
                ProductNameLabel.ForeColor = value;
                ExpiryDateLabel.ForeColor = value;
                LicenseCountLabel.ForeColor = value;
            }
        }
        
        // The BackColorButtons property sets background color for the form's buttons
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorButtons
        {
            set
            {
                // Normal and active states get the same color, and the grid header background
                // follows the button color.
                btnClose.NormalBackColor = btnClose.ActiveBackColor = value;
                dgvBundleProductInfo.ColumnHeadersDefaultCellStyle.BackColor = value;
            }
        }

        // The FormBackColor property sets background color for the form
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color FormBackColor
        {
            set
            {
                // This also sets the close button border, as BorderColorButtons does, so whichever
                // setter runs last decides that border.
                this.BackColor = value;
                btnClose.BorderColor = value;
            }
        }
        
        // The HoverBackColorButtons property sets background color for the form's buttons
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color HoverBackColorButtons
        {
            set
            {
                btnClose.HoverBackColor = value;
                // The button hover color doubles as the grid's selected-row background.
                dgvBundleProductInfo.DefaultCellStyle.SelectionBackColor = value;
            }
        }
        
        // The HoverForeColorButtons property sets foreground color for the form's buttons
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color HoverForeColorButtons
        {
            set
            {
                btnClose.HoverForeColor = value;
            }
        }
        
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color HoverColor
        {
            // Writes the same HoverBackColor as HoverBackColorButtons, so the later assignment
            // wins.
            set
            {
                btnClose.HoverBackColor = value;
            }
        }
        
        // The ForeColorButtons property sets foreground color for the form's buttons
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorButtons
        {
            set
            {
                btnClose.TextColor = value;
            }
        }

        /// <summary>
        /// Accepted but has no effect on this form.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorText
        {
            set
            {
            }
        }
        
        // The BorderColorButtons property sets border color for the form and its buttons
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorButtons
        {
            set
            {
                // popupBorderColor belongs to the base popup form.
                this.popupBorderColor = value;
                btnClose.BorderColor = value;
            }
        }

        //The ButtonBorderRadius property
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override int ButtonBorderRadius
        {
            set
            {
                // Passes the radius along with a fixed second argument of 20.
                btnClose.SetBorderRadius(value, 20);
            }
        }
        #region "DGV"

        /// <summary>
        /// This setter and TextFont below do nothing, so the grid's cell colors and font stay as
        /// the constructor set them.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorText
        {
            set
            {
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Font TextFont
        {
            set
            {
            }
        }

        #endregion
        
        // The LabelsFont property sets the font for the caption labels on the form
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Font LabelsFont
        {
            set
            {
                // Applies only to the title and caption labels; the value labels and the grid keep
                // their own fonts.
                TitleLabel.Font = value;
                ExpiryCaptionLabel.Font = value;
                LicenseCaptionLabel.Font = value;
                lblInBundle.Font = value;
            }
        }
        
        /// <summary>
        ///Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit Dispose, not when called
            // with false; the base call then releases the form itself.
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        //
        //Required by the Windows Form Designer
        //
        private System.ComponentModel.IContainer components;
        
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnClose = new QlmButton();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.lblBundleInfo = new System.Windows.Forms.Label();
            this.lblInBundle = new System.Windows.Forms.Label();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlMiddle = new System.Windows.Forms.Panel();
            this.LicenseCountLabel = new System.Windows.Forms.Label();
            this.LicenseCaptionLabel = new System.Windows.Forms.Label();
            this.ExpiryDateLabel = new System.Windows.Forms.Label();
            this.ExpiryCaptionLabel = new System.Windows.Forms.Label();
            this.ProductNameLabel = new System.Windows.Forms.Label();
            this.dgvBundleProductInfo = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            this.pnlButton.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlMiddle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBundleProductInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.AllowFocus = false;
            this.btnClose.ActiveBackColor = System.Drawing.SystemColors.Control;
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnClose.BorderRadius = 20;
            this.btnClose.Caption = "&Close";
            this.btnClose.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.btnClose.DisabledBorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.DisabledImage = null;
            this.btnClose.FocusImage = null;
            this.btnClose.HoverImage = null;
            this.btnClose.PressedImage = null;
            this.btnClose.ImageOffsetX = 0;
            this.btnClose.ImageOffsetY = 0;
            this.btnClose.ShowImage = true;
            this.btnClose.GradientAngle = 0D;
            this.btnClose.ShowText = true;
            this.btnClose.HoverShadePercent = 50D;
            this.btnClose.Image = null;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.btnClose.IsUnicode = false;
            this.btnClose.Location = new System.Drawing.Point(402, 5);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalBackColor = System.Drawing.SystemColors.Control;
            this.btnClose.HoverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnClose.HoverForeColor = System.Drawing.Color.White;
            this.btnClose.ShowFocusRectangle = false;
            this.btnClose.Size = new System.Drawing.Size(94, 28);
            this.btnClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.btnClose.TabIndex = 56;
            this.btnClose.Text = "&Close";
            this.btnClose.TextColor = System.Drawing.Color.White;
            this.btnClose.TextFont = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.ImageIndex = 0;
            this.btnClose.Click += new System.EventHandler(this.Button1_Click);
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.TitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TitleLabel.Location = new System.Drawing.Point(13, 16);
            this.TitleLabel.Name = "lblResultName";
            this.TitleLabel.Size = new System.Drawing.Size(60, 18);
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.Text = "Name";
            // 
            // lblBundleInfo
            // 
            this.lblBundleInfo.AutoSize = true;
            this.lblBundleInfo.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 12F);
            this.lblBundleInfo.ForeColor = System.Drawing.Color.White;
            this.lblBundleInfo.Location = new System.Drawing.Point(6, 9);
            this.lblBundleInfo.Name = "lblBundleInfo";
            this.lblBundleInfo.Size = new System.Drawing.Size(137, 19);
            this.lblBundleInfo.TabIndex = 58;
            this.lblBundleInfo.Text = "In Bundle";
            // 
            // lblInBundle
            // 
            this.lblInBundle.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.lblInBundle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInBundle.Location = new System.Drawing.Point(15, 115);
            this.lblInBundle.Name = "lblInBundle";
            this.lblInBundle.Size = new System.Drawing.Size(101, 20);
            this.lblInBundle.TabIndex = 2;
            this.lblInBundle.Text = "Included Features";
            // 
            // pnlButton
            // 
            this.pnlButton.BackColor = System.Drawing.SystemColors.Highlight;
            this.pnlButton.Controls.Add(this.lblBundleInfo);
            this.pnlButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlButton.Location = new System.Drawing.Point(0, 0);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Size = new System.Drawing.Size(500, 38);
            this.pnlButton.TabIndex = 76;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.SystemColors.Highlight;
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 289);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(500, 38);
            this.pnlBottom.TabIndex = 7;
            // 
            // pnlMiddle
            // 
            this.pnlMiddle.Controls.Add(this.LicenseCountLabel);
            this.pnlMiddle.Controls.Add(this.LicenseCaptionLabel);
            this.pnlMiddle.Controls.Add(this.ExpiryDateLabel);
            this.pnlMiddle.Controls.Add(this.ExpiryCaptionLabel);
            this.pnlMiddle.Controls.Add(this.ProductNameLabel);
            this.pnlMiddle.Controls.Add(this.dgvBundleProductInfo);
            this.pnlMiddle.Controls.Add(this.TitleLabel);
            this.pnlMiddle.Controls.Add(this.lblInBundle);
            this.pnlMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMiddle.Location = new System.Drawing.Point(0, 38);
            this.pnlMiddle.Name = "pnlMiddle";
            this.pnlMiddle.Size = new System.Drawing.Size(500, 251);
            this.pnlMiddle.TabIndex = 77;
            // 
            // LicenseCountLabel
            // 
            this.LicenseCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LicenseCountLabel.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.LicenseCountLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LicenseCountLabel.Location = new System.Drawing.Point(175, 72);
            this.LicenseCountLabel.Name = "lblLicenses";
            this.LicenseCountLabel.Size = new System.Drawing.Size(294, 24);
            this.LicenseCountLabel.TabIndex = 61;
            // 
            // LicenseCaptionLabel
            // 
            this.LicenseCaptionLabel.AutoSize = true;
            this.LicenseCaptionLabel.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.LicenseCaptionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LicenseCaptionLabel.Location = new System.Drawing.Point(13, 72);
            this.LicenseCaptionLabel.Name = "lblNumLicenses";
            this.LicenseCaptionLabel.Size = new System.Drawing.Size(134, 18);
            this.LicenseCaptionLabel.TabIndex = 60;
            this.LicenseCaptionLabel.Tag = "NumberOfLicenses";
            this.LicenseCaptionLabel.Text = "Number of Licences";
            // 
            // ExpiryDateLabel
            // 
            this.ExpiryDateLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ExpiryDateLabel.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.ExpiryDateLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ExpiryDateLabel.Location = new System.Drawing.Point(175, 44);
            this.ExpiryDateLabel.Name = "lblExpiryDate";
            this.ExpiryDateLabel.Size = new System.Drawing.Size(294, 24);
            this.ExpiryDateLabel.TabIndex = 59;
            // 
            // ExpiryCaptionLabel
            // 
            this.ExpiryCaptionLabel.AutoSize = true;
            this.ExpiryCaptionLabel.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.ExpiryCaptionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ExpiryCaptionLabel.Location = new System.Drawing.Point(13, 44);
            this.ExpiryCaptionLabel.Name = "lblExpiry";
            this.ExpiryCaptionLabel.Size = new System.Drawing.Size(82, 18);
            this.ExpiryCaptionLabel.TabIndex = 58;
            this.ExpiryCaptionLabel.Text = "Expiry";
            // 
            // ProductNameLabel
            // 
            this.ProductNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProductNameLabel.Font = new System.Drawing.Font(QlmFontResource.GetDefaultFontName(), 11F);
            this.ProductNameLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ProductNameLabel.Location = new System.Drawing.Point(175, 16);
            this.ProductNameLabel.Name = "lblName";
            this.ProductNameLabel.Size = new System.Drawing.Size(297, 24);
            this.ProductNameLabel.TabIndex = 57;
            this.ProductNameLabel.Text = "Name";
            // 
            // dgvBundleProductInfo
            // 
            this.dgvBundleProductInfo.AllowUserToAddRows = false;
            this.dgvBundleProductInfo.AllowUserToDeleteRows = false;
            this.dgvBundleProductInfo.AllowUserToOrderColumns = true;
            this.dgvBundleProductInfo.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dgvBundleProductInfo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvBundleProductInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvBundleProductInfo.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgvBundleProductInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvBundleProductInfo.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvBundleProductInfo.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgvBundleProductInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.MenuHighlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvBundleProductInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvBundleProductInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBundleProductInfo.EnableHeadersVisualStyles = false;
            this.dgvBundleProductInfo.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvBundleProductInfo.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvBundleProductInfo.Location = new System.Drawing.Point(16, 138);
            this.dgvBundleProductInfo.MultiSelect = false;
            this.dgvBundleProductInfo.Name = "dgvBundleProductInfo";
            this.dgvBundleProductInfo.ReadOnly = true;
            this.dgvBundleProductInfo.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvBundleProductInfo.RowHeadersVisible = false;
            this.dgvBundleProductInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvBundleProductInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvBundleProductInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBundleProductInfo.Size = new System.Drawing.Size(472, 106);
            this.dgvBundleProductInfo.TabIndex = 56;
            // 
            // QlmBundleProductInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(500, 327);
            this.Controls.Add(this.pnlMiddle);
            this.Controls.Add(this.pnlButton);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QlmBundleProductInfo";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bundle Product Information";
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            this.pnlButton.ResumeLayout(false);
            this.pnlButton.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlMiddle.ResumeLayout(false);
            this.pnlMiddle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBundleProductInfo)).EndInit();
            this.ResumeLayout(false);
        }
        private QlmButton btnClose;
        /// <summary>
        /// The internal labels can be reached by other classes in the same assembly, unlike the
        /// private controls.
        /// </summary>
        internal System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Label lblBundleInfo;
        private System.Windows.Forms.Label lblInBundle;
        private System.Windows.Forms.Panel pnlButton;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlMiddle;
        private System.Windows.Forms.DataGridView dgvBundleProductInfo;
        internal System.Windows.Forms.Label ExpiryDateLabel;
        internal System.Windows.Forms.Label ExpiryCaptionLabel;
        internal System.Windows.Forms.Label ProductNameLabel;
        internal System.Windows.Forms.Label LicenseCountLabel;
        internal System.Windows.Forms.Label LicenseCaptionLabel;
    }
}
