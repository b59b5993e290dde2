/*
 * Lists the licenses tied to an activation key in an owner-drawn list, lets the user find one by
 * typing, and deactivates the selected one. The constructor stores the license object, activation
 * key and computer ID. HandleFormLoad uses them to fill the list, and HandleSubmitClick uses them
 * to deactivate the chosen key. The color and font setters theme the controls; the button hover
 * colors they set also paint the selected row in the draw handlers. GetFormatFlags supplies the
 * text layout for both draw handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QlmLicenseLib;

namespace QlmControls.v10
{
    public partial class QlmDeactivateFrm : wizardPopupForm
    {
        /// <summary>
        /// Set only in the constructor; both form load and submit call through it, so it must be
        /// non-null by the time the form loads.
        /// </summary>
        QlmLicense m_license = null;
        string m_activationKey;
        string m_computerID;
        /// <summary>
        /// Stays Color.Empty unless ForeColorText is assigned; HandleFormLoad passes it to
        /// SetCustomValidateText.
        /// </summary>
        Color m_originalInfoTextColor;

        public QlmDeactivateFrm(QlmLicense license, string activationKey, string computerID)
        {
            // Must run first, since the lines below write to controls it creates.
            InitializeComponent();

            m_license = license;
            m_activationKey = activationKey;
            m_computerID = computerID;

            lblHeader.Text = ucstrings.DeactivateHeaderCaption;
            titleLabel.Text = ucstrings.DeactivateCaption;

            InitControls(pnlInner, null, pnlButtons, pnlMainSection, lblHeader);

            // OwnerDraw makes the list raise the DrawItem, DrawSubItem and DrawColumnHeader events
            // wired in the designer; HideSelection true overrides the designer's false.
            lvLicenseList.OwnerDraw = true;
            lvLicenseList.HideSelection = true;
        }

        private void HandleCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        #region ICustomControl Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorControls
        {
            set { titleLabel.ForeColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorText
        {
            // sets the textbox color which both have the same
            set { tbLicenses.ForeColor = value;
            // Kept so HandleFormLoad can reapply this color to the search box after loading.
            m_originalInfoTextColor = value; }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorButtons
        {
            set 
            {
                btnOk.ActiveBackColor = value;
                btnOk.NormalBackColor = value;
                btnCancel.ActiveBackColor = value;
                btnCancel.NormalBackColor = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorText
        {
            set
            {
                tbLicenses.BackColor = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorButtons
        {
            set
            {
                btnOk.TextColor = value;
                btnCancel.TextColor = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverBackColorButtons
        {
            set
            {
                btnOk.HoverBackColor = value;
                btnCancel.HoverBackColor = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverForeColorButtons
        {
            set
            {
                btnOk.HoverForeColor = value;
                btnCancel.HoverForeColor = value;
            }
        }
        
        /// <summary>
        /// Writes the same button property as HoverBackColorButtons, so whichever is set last wins;
        /// that color is also the selected-row fill in the list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverColor
        {
            set
            {
                btnOk.HoverBackColor = value;
                btnCancel.HoverBackColor = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorText
        {
            set
            {
                //not required.
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorButtons
        {
            set
            {
                // Unlike the other setters, this one also passes the value on to the base.
                base.BorderColorButtons = value;
                btnOk.BorderColor = value;
                btnCancel.BorderColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font LabelsFont
        {
            set
            {
                titleLabel.Font = value;

            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font TextFont
        {
            set
            {
                tbLicenses.Font = value;
            }
        }

        #endregion

        #region EventHandlers

        private void HandleFormLoad(object sender, EventArgs e)
        {
            string response;
            var licensesList = m_license.GetLicenses(string.Empty, m_activationKey, out response);
            if (licensesList != null)
            {
                foreach (var lic in licensesList)
                {
                    // Skips the entry whose key equals the computer ID, ignoring case, so "ABC"
                    // and "abc" count as equal.
                    if (string.Compare(lic.LicenseKey, m_computerID, true) == 0)
                        continue;

                    // The item text is the license key, which HandleSubmitClick sends for
                    // deactivation. Image index 0 is the entry named Tick. The three subitems fill
                    // columns 1 to 3, which the search reads by index.
                    var lvItem = new ListViewItem(lic.LicenseKey, 0);
                        lvItem.SubItems.Add(lic.ProductName);
                        lvItem.SubItems.Add(lic.DueDate.ToShortDateString());
                        lvItem.SubItems.Add(lic.LicenseType);
                    lvLicenseList.Items.Add(lvItem);
                }
                

            // Two passes run; the second, sized by headers, sets the final widths.
            lvLicenseList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

            lvLicenseList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            // The notice appears only when a list came back but was empty or every entry was
            // skipped; a null list shows nothing.
            if (lvLicenseList.Items.Count == 0)
            {
                MessageBox.Show(this, ucstrings.HeaderNoValidLicenses, m_license.GetCompanyName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            }

            // restore original text color to be used throughout this method and it's calls.
            SetCustomValidateText(tbLicenses, ucstrings.GenericSerialMismatchMessage, m_originalInfoTextColor);
        }

        void HandleSubmitClick(object sender, EventArgs e)
        {
            // With nothing selected, no deactivation call is made, but the dialog still closes
            // with OK.
            if (lvLicenseList.SelectedItems.Count > 0)
            {
                var lvItem = lvLicenseList.SelectedItems[0];
                if (lvItem != null)
                {
                    string key = lvItem.Text;
                    string resultMessage = string.Empty;
                    
                    // The key comes from the row text; the result string is then parsed, and only
                    // a failed parse is reported to the user.
                    m_license.DeactivateLicense(string.Empty, m_activationKey, key, string.Empty, false, false, out resultMessage);

                    ILicenseInfo licenseInfo = new LicenseInfo();
                    string errorMessage = string.Empty;
                    if (!m_license.ParseResults(resultMessage, ref licenseInfo, ref errorMessage))
                    {
                        MessageBox.Show(this, errorMessage, m_license.GetCompanyName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Reached on every path, including after the error box, so the caller gets OK either
            // way.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void HandleLicensesTextChanged(object sender, EventArgs e)
        {
            // Empty text leaves the current selection as it is.
            if (!string.IsNullOrEmpty(tbLicenses.Text))
            {
                string searchText = tbLicenses.Text.ToLower();
                // Case-insensitive substring search across all four columns, where the first hit
                // in list order wins. The designer sorts ascending by key. For example, typing
                // "pro" selects the first row whose key, product, date or type contains "pro".
                ListViewItem match = lvLicenseList.Items.Cast<ListViewItem>()
                    .Where(item => item.Text.ToLower().Contains(searchText)
                        || item.SubItems[1].Text.ToLower().Contains(searchText)
                        || item.SubItems[2].Text.ToLower().Contains(searchText)
                        || item.SubItems[3].Text.ToLower().Contains(searchText))
                    .FirstOrDefault();
                // With MultiSelect off, selecting the match clears the previous selection; with no
                // match, the old selection is kept.
                if (match != null)
                    match.Selected = true;
            }
        }
        #endregion

        #region ListViewCustomDraw
        void HandleListDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListView mylv = sender as ListView;
            // In Details view this returns at once, and every cell, column 0 included, is drawn by
            // HandleListDrawSubItem.
            if (mylv.View == View.Details) return;
            TextFormatFlags flags = this.GetFormatFlags(mylv, 0);
            Color textColor = e.Item.ForeColor;
            if (e.Item.Selected)
            {
                // A selected item is filled with the OK button's hover colors, so the highlight
                // follows the theme.
                using (SolidBrush sb = new SolidBrush(btnOk.HoverBackColor))
                    e.Graphics.FillRectangle(sb, e.Bounds);
                textColor = btnOk.HoverForeColor;
            }
            else
                e.DrawBackground();

            TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.Font, e.Bounds, textColor, flags);

            // Tile view adds the second subitem in gray, aligned to the bottom by GetFormatFlags.
            if (mylv.View == View.Tile && e.Item.SubItems.Count > 1)
            {
                var subItem = e.Item.SubItems[1];
                flags = this.GetFormatFlags(mylv, 1);
                TextRenderer.DrawText(e.Graphics, subItem.Text, subItem.Font, e.Bounds, SystemColors.GrayText, flags);
            }
        }

        void HandleListDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            TextFormatFlags flags;
            Color textColor;
            ListView mylv = sender as ListView;

            flags = this.GetFormatFlags(mylv, e.ColumnIndex);
            textColor = e.Item.ForeColor;
            
            if (e.Item.Selected)
            {
                // FullRowSelect is on in the designer, so every cell of a selected row is filled.
                // Without it, only column 0 would be filled, and the other selected cells would
                // get no background painted.
                if (e.ColumnIndex == 0 || mylv.FullRowSelect)
                {
                    using (SolidBrush sb = new SolidBrush(btnOk.HoverBackColor))
                        e.Graphics.FillRectangle(sb, e.Bounds);
                    textColor = btnOk.HoverForeColor;
                }
            }
            else
            {
                e.DrawBackground();
            }

            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font, e.Bounds, textColor, flags);
        }

        private TextFormatFlags GetFormatFlags(ListView lv, int col)
        {
            // Example: a left-aligned column in Details view gives VerticalCenter |
            // LeftAndRightPadding, and a right-aligned one adds Right. Tile view uses Default for
            // column 0 and Bottom for the others.
            TextFormatFlags flags = (lv.View == View.Tile) ? (col == 0 ? TextFormatFlags.Default : TextFormatFlags.Bottom) : TextFormatFlags.VerticalCenter;

            if (lv.View == View.Details)
                flags |= TextFormatFlags.LeftAndRightPadding;

            // col must be a valid column index, since it indexes lv.Columns directly.
            if (lv.Columns[col].TextAlign != HorizontalAlignment.Left)
                flags |= (lv.Columns[col].TextAlign == HorizontalAlignment.Right) ? TextFormatFlags.Right : TextFormatFlags.HorizontalCenter;

            return flags;
        }

        void HandleListDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are drawn by the system rather than by this form.
            e.DrawDefault = true;
        }
        #endregion
    }
}
