using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QlmLicenseLib;

namespace QlmControls.v10
{
    partial class QlmDeactivateFrm
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QlmDeactivateFrm));
            this.pnlInner = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOk = new QlmButton();
            this.btnCancel = new QlmButton();
            this.pnlMainSection = new System.Windows.Forms.Panel();
            this.tbLicenses = new System.Windows.Forms.TextBox();
            this.lvLicenseList = new System.Windows.Forms.ListView();
            this.colXofX = new System.Windows.Forms.ColumnHeader();
            this.colProductName = new System.Windows.Forms.ColumnHeader();
            this.colDueDate = new System.Windows.Forms.ColumnHeader();
            this.colIsEvalLicense = new System.Windows.Forms.ColumnHeader();
            this.imlListIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnlInner.SuspendLayout();
            this.pnlMainSection.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlInner
            // 
            this.pnlInner.BackColor = System.Drawing.Color.Transparent;
            this.pnlInner.Controls.Add(this.lblHeader);
            this.pnlInner.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInner.Location = new System.Drawing.Point(0, 0);
            this.pnlInner.Name = "pnlInner";
            this.pnlInner.Size = new System.Drawing.Size(640, 38);
            this.pnlInner.TabIndex = 76;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeader.Location = new System.Drawing.Point(6, 9);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(129, 19);
            this.lblHeader.TabIndex = 58;
            // 
            // titleLabel
            // 
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.Font = new System.Drawing.Font("Tahoma", 11F);
            this.titleLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.titleLabel.Location = new System.Drawing.Point(0, 38);
            this.titleLabel.Name = "lblCaption";
            this.titleLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.titleLabel.Size = new System.Drawing.Size(640, 66);
            this.titleLabel.TabIndex = 1;
            // 
            // pnlMainSection
            // 
            this.pnlMainSection.Controls.Add(this.tbLicenses);
            this.pnlMainSection.Controls.Add(this.lvLicenseList);
            this.pnlMainSection.Location = new System.Drawing.Point(10, 121);
            this.pnlMainSection.Name = "pnlMainSection";
            this.pnlMainSection.Size = new System.Drawing.Size(616, 185);
            this.pnlMainSection.TabIndex = 77;
            // 
            // tbLicenses
            // 
            this.tbLicenses.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbLicenses.Location = new System.Drawing.Point(0, 0);
            this.tbLicenses.Name = "tbLicenses";
            this.tbLicenses.Size = new System.Drawing.Size(616, 20);
            this.tbLicenses.TabIndex = 1;
            this.tbLicenses.TextChanged += new System.EventHandler(this.HandleLicensesTextChanged);
            // 
            // lvLicenseList
            // 
            this.lvLicenseList.AllowColumnReorder = true;
            this.lvLicenseList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvLicenseList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colXofX,
            this.colProductName,
            this.colDueDate,
            this.colIsEvalLicense});
            this.lvLicenseList.FullRowSelect = true;
            this.lvLicenseList.GridLines = true;
            this.lvLicenseList.HideSelection = false;
            this.lvLicenseList.LargeImageList = this.imlListIcons;
            this.lvLicenseList.Location = new System.Drawing.Point(0, 22);
            this.lvLicenseList.MultiSelect = false;
            this.lvLicenseList.Name = "lvLicenseList";
            this.lvLicenseList.Size = new System.Drawing.Size(616, 160);
            this.lvLicenseList.SmallImageList = this.imlListIcons;
            this.lvLicenseList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvLicenseList.TabIndex = 0;
            this.lvLicenseList.UseCompatibleStateImageBehavior = false;
            this.lvLicenseList.View = System.Windows.Forms.View.Details;
            this.lvLicenseList.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.HandleListDrawColumnHeader);
            this.lvLicenseList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.HandleListDrawItem);
            this.lvLicenseList.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.HandleListDrawSubItem);
            // 
            // colXofX
            // 
            this.colXofX.Text = "#";
            this.colXofX.Width = 100;
            // 
            // colProductName
            // 
            this.colProductName.Text = "Product Name";
            this.colProductName.Width = 107;
            // 
            // colDueDate
            // 
            this.colDueDate.Text = "Due Date";
            this.colDueDate.Width = 118;
            // 
            // colIsEvalLicense
            // 
            this.colIsEvalLicense.Text = "Type";
            this.colIsEvalLicense.Width = 196;
            // 
            // imlListIcons
            // 
            this.imlListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlListIcons.ImageStream")));
            this.imlListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlListIcons.Images.SetKeyName(0, "Tick");
            this.imlListIcons.Images.SetKeyName(1, "Cross");
            this.imlListIcons.Images.SetKeyName(2, "Warning");
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.Transparent;
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 312);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(640, 38);
            this.pnlButtons.TabIndex = 7;
            // 
            // btnOk
            // 
            this.btnOk.Active = false;
            this.btnOk.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnOk.BackColor = System.Drawing.SystemColors.Window;
            this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOk.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnOk.BorderRadius = 20;
            this.btnOk.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.btnOk.DisabledBorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 11F);
            this.btnOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOk.GradientColor = System.Drawing.Color.Transparent;
            this.btnOk.HoverImage = null;
            this.btnOk.PressedImage = null;
            this.btnOk.DisabledImage = null;
            this.btnOk.FocusImage = null;
            this.btnOk.GradientAngle = 0;
            this.btnOk.BorderSize = 0;
            this.btnOk.HoverEffect = true;
            this.btnOk.ShadowDepth = 0D;
            this.btnOk.RoundedCorners = true;
            this.btnOk.HoverOpacity = 50D;
            this.btnOk.Image = null;
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.btnOk.IsDefault = false;
            this.btnOk.Location = new System.Drawing.Point(429, 5);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.NormalBackColor = System.Drawing.SystemColors.Window;
            this.btnOk.HoverBackColor = System.Drawing.Color.Silver;
            this.btnOk.HoverForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOk.Pressed = false;
            this.btnOk.Size = new System.Drawing.Size(94, 28);
            this.btnOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.btnOk.TabIndex = 56;
            this.btnOk.Text = "OK";
            this.btnOk.TextColor = System.Drawing.SystemColors.ControlText;
            this.btnOk.TextFont = new System.Drawing.Font("Tahoma", 11F);
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.ShadowSize = 0;
            this.btnOk.Click += new System.EventHandler(this.HandleSubmitClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Active = false;
            this.btnCancel.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.btnCancel.BackColor = System.Drawing.SystemColors.Window;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnCancel.BorderRadius = 20;
            this.btnCancel.ButtonText = "Cancel";
            this.btnCancel.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.btnCancel.DisabledBorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 11F);
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.GradientColor = System.Drawing.Color.Transparent;
            this.btnCancel.HoverImage = null;
            this.btnCancel.PressedImage = null;
            this.btnCancel.DisabledImage = null;
            this.btnCancel.FocusImage = null;
            this.btnCancel.GradientAngle = 0;
            this.btnCancel.BorderSize = 0;
            this.btnCancel.HoverEffect = true;
            this.btnCancel.ShadowDepth = 0D;
            this.btnCancel.RoundedCorners = true;
            this.btnCancel.HoverOpacity = 50D;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.btnCancel.IsDefault = false;
            this.btnCancel.Location = new System.Drawing.Point(531, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalBackColor = System.Drawing.SystemColors.Window;
            this.btnCancel.HoverBackColor = System.Drawing.Color.Silver;
            this.btnCancel.HoverForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Pressed = false;
            this.btnCancel.Size = new System.Drawing.Size(94, 28);
            this.btnCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.btnCancel.TabIndex = 57;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.TextFont = new System.Drawing.Font("Tahoma", 11F);
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.ShadowSize = 0;
            this.btnCancel.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // QlmDeactivateFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(640, 350);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.pnlMainSection);
            this.Controls.Add(this.pnlInner);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QlmDeactivateFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Deactivation";
            this.Load += new System.EventHandler(this.HandleFormLoad);
            this.pnlInner.ResumeLayout(false);
            this.pnlInner.PerformLayout();
            this.pnlMainSection.ResumeLayout(false);
            this.pnlMainSection.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Panel pnlInner;
        private Label lblHeader;
        internal Label titleLabel;
        private Panel pnlButtons;
        private QlmButton btnOk;
        private QlmButton btnCancel;
        private Panel pnlMainSection;
        private ListView lvLicenseList;
        private ColumnHeader colXofX;
        private ColumnHeader colProductName;
        private ColumnHeader colDueDate;
        private ColumnHeader colIsEvalLicense;
        private TextBox tbLicenses;
        private ImageList imlListIcons;
    }
}
