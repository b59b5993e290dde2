/*
 * A wizard page lists the products of a bundle in a grid and offers three buttons that change the
 * wizard's license state. PostInitialize reads the bundle XML file named by the parent wizard and
 * handles each product's settings file against the shared wizardParent.license. It validates each
 * product and fills both the bundleProducts list and the bundleTable that the grid is bound to.
 * The button handlers set bundlesChanged, and the Resize and VisibleChanged handlers then call
 * PostInitialize again to rebuild the table. ValidateLicense turns the license status bits into
 * the isEvaluation, isExpired, isComputerInvalid and daysLeft fields, which each call overwrites.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using QlmLicenseLib;



namespace QlmControls.v10
{
	[ToolboxItem(false)]
	public partial class wizardPageBundle : QlmWizardPage
	{
		/// <summary>
		/// Backing store for the grid. Its Name column is the primary key, so product names must be
		/// unique within it.
		/// </summary>
		private DataTable bundleTable;
        /// <summary>
        /// Holds every product that passed the settings check in PostInitialize, including ones
        /// with no keys that get no grid row. It is searched by name, ignoring case.
        /// </summary>
        private List<BundleProduct> bundleProducts = new List<BundleProduct>();
        /// <summary>
        /// Stays -1 unless the last ValidateLicense call found an unexpired evaluation.
        /// </summary>
        private int daysLeft = -1;
        
		/// <summary>
		/// These three flags and daysLeft are reset at the start of each ValidateLicense call, so
		/// they describe only the product validated most recently.
		/// </summary>
		private bool isEvaluation = false;
		private bool isExpired = false;
		private bool isComputerInvalid = false;
		/// <summary>
		/// The button handlers set this. It forces PostInitialize to reload even when the table
		/// already has rows, and only SetFinishButton clears it.
		/// </summary>
		private bool bundlesChanged = false;
        /// <summary>
        /// Stays true until the first full load pass ends. Only on that pass may PostInitialize put
        /// a bundle's activation key into the online activation page.
        /// </summary>
        private bool firstLoad = true;

        private IContainer components;
        internal Label titleLabel;
        internal Label subtitleLabel;
        internal PictureBox iconBox;
        private TableLayoutPanel layoutPanel;
        private DataGridView bundleGrid;
        internal QlmButton browseButton;
        internal QlmButton addButton;
        internal QlmButton removeButton;
        private TableLayoutPanel buttonPanel;

		public wizardPageBundle()
		{
			InitializeComponent();
			CreateBundleTable();
		}

        protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Builds the empty table once. Later reloads clear its rows but keep these columns.
        /// </summary>
        private void CreateBundleTable()
		{
			bundleTable = new DataTable();
			bundleTable.TableName = StringResolver.jxd(11355);
			DataColumn c;
            c = bundleTable.Columns.Add("Name");
			// The primary key lets Rows.Find in removeButton_Click locate a row by name. Adding a
			// second row with the same name throws a ConstraintException.
			bundleTable.PrimaryKey = new DataColumn[] {c};
			bundleTable.Columns.Add(StringResolver.jxd(11328));
			bundleTable.Columns.Add(StringResolver.jxd(11266));
			bundleTable.Columns.Add(StringResolver.jxd(11390));
		}

		public override void Initialize(QlmWizardControl parent)
		{
			base.Initialize(parent);
		}

        /// <summary>
        /// Writes through fixed column names and throws if any of them is not a column of the given
        /// table. It has no catch of its own, unlike the overload below.
        /// </summary>
        public void AddRow(DataTable table, string name, string version, string ak, string expiryDate)
		{
			DataRow dr = table.NewRow();
			// A null value is stored as an empty cell.
			dr["Name"] = KeyText.OrEmpty(name);
			dr["Activation Key"] = KeyText.OrEmpty(ak);
			dr["Version"] = KeyText.OrEmpty(version);
			dr["Expiry Date"] = KeyText.OrEmpty(expiryDate);
			table.Rows.Add(dr);
		}

        /// <summary>
        /// Any error, such as a duplicate Name key, is shown in a message box; that product gets no
        /// row, and the caller's loop goes on.
        /// </summary>
        public void AddRow(DataTable table, BundleProduct bp)
		{
			try {
				DataRow dr = table.NewRow();
                dr["Name"] = KeyText.OrEmpty(bp.name);
                // DateTime.MinValue marks a missing date, so the cell is left as DBNull and shows
                // empty.
                if (bp.expiryDate != DateTime.MinValue){
                    dr["Expiry Date"] = bp.expiryDate.ToString();
                }
                dr["Activation Key"] = KeyText.OrEmpty(bp.activationKey);
                dr["Folder Path"] = bp.settingsFile;
				table.Rows.Add(dr);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, "QlmWizardLib", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Runs only with a parent wizard, an existing bundle file, and either an empty table or
        /// bundlesChanged set. Otherwise the current rows are kept. Products are handled one after
        /// another against the single wizardParent.license object.
        /// </summary>
        public override void PostInitialize()
		{
			string returnMsg = null;
			string activationKey;
			string computerKey = null;
			int numLicenses = 0;

			if ((wizardParent != null) && !string.IsNullOrEmpty(wizardParent.BundleFile) && File.Exists(wizardParent.BundleFile) && (bundleTable.Rows.Count <= 0 || bundlesChanged)) {
				Cursor.Current = Cursors.WaitCursor;
				bundleTable.Clear();
				bundleProducts.Clear();
				// The grid is unbound here and rebound to the rebuilt table after the loop. The
				// action column is removed only when this page is the current one, and
				// AddActionColumn re-adds it afterwards.
				bundleGrid.DataSource = null;
				if (wizardParent.CurrentPage == this) {
                    RemoveActionColumn();
				}

                System.Data.DataSet ds = new System.Data.DataSet();
				// InferSchema builds the columns from the XML itself, and only the first table is
				// read. Indexing its rows by Name, Folder Path or Activation Key throws if the XML
				// has no such column.
				ds.ReadXml(wizardParent.BundleFile, System.Data.XmlReadMode.InferSchema);
                IEnumerator ienumeratorE = ds.Tables[0].Rows.GetEnumerator();
				try {
                    while (ienumeratorE.MoveNext()) {
                        DataRow dr = (DataRow)ienumeratorE.Current;
						string settingsFile = dr["Folder Path"].ToString();
                        // A relative path that does not exist as given is resolved against the
                        // bundle file's folder; for a bundle in folder B and the path p\s.xml, the
                        // file tried is B\p\s.xml. A file still missing is skipped without a
                        // message.
                        if (!File.Exists(settingsFile)){
                            if (!Path.IsPathRooted(settingsFile)){
                                settingsFile = Path.Combine(Path.GetDirectoryName(wizardParent.BundleFile), settingsFile);
                            }
                        }
                        if (File.Exists(settingsFile)){

                            ffb.wbk(wizardParent, settingsFile);
                            jz.klw(wizardParent.license);

                            // On failure a message with the settings path and returnMsg is shown,
                            // and the product gets neither a list entry nor a row.
                            if (!ik.kjc(wizardParent.license, settingsFile, ref returnMsg)){
                                MessageBox.Show(string.Format(ffc.wbm(), settingsFile, returnMsg), "QlmWizardLib", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                continue;
                            }
                            else{
                                activationKey = string.Empty;
                                computerKey = string.Empty;
                                numLicenses = 0;
                                im.kjg(wizardParent.license, ref activationKey, ref computerKey);
                                // With no activation key from the license, the key stored in the
                                // bundle row is used. Only on the first load, and with no computer
                                // key, is that key also put into the online activation page, after
                                // which both keys are read again.
                                if (string.IsNullOrEmpty(activationKey)) {
                                    activationKey = dr["Activation Key"].ToString();
                                    if (!string.IsNullOrEmpty(activationKey)) {
                                        pb.kvs(wizardParent, activationKey);
                                        if (string.IsNullOrEmpty(computerKey)) {
                                            if (firstLoad) {
                                                wizardParent.onlineActivationPage.activationKeyBox.Text = activationKey;
                                                fdw.vza(wizardParent);
                                                im.kjg(wizardParent.license, ref activationKey, ref computerKey);
                                            }
                                        }
                                    }
                                }
                                string computerID = null;
                                // The ComputerIdProvider value is used only when it is non-empty
                                // and the binding is UserDefined. Otherwise the ID is computed for
                                // the current binding.
                                if (string.IsNullOrEmpty(ComputerIdProvider.Get(wizardParent)) || tv.lev(wizardParent) != ELicenseBinding.UserDefined)
                                {
                                    computerID = jg.kkk(wizardParent.license, tv.lev(wizardParent));
                                }
                                else{
                                    computerID = ComputerIdProvider.Get(wizardParent);
                                }
                                bool needsActivation = false;
                                string validateMsg = string.Empty;
                                // With a computer key present, the license is first validated with
                                // an empty computer key, so ValidateLicense queries with the
                                // activation key. numLicenses is read after that call and stays 0
                                // otherwise.
                                if (!string.IsNullOrEmpty(computerKey)){
                                    ValidateLicense(wizardParent.license, activationKey, string.Empty, computerID, ref needsActivation, ref validateMsg);
                                    numLicenses = dzo.tqg(wizardParent.license);
                                }
                                // This second call queries with the computer key when there is
                                // one. Its results overwrite the first call's, and its return
                                // value is not used here.
                                ValidateLicense(wizardParent.license, activationKey, computerKey, computerID, ref needsActivation, ref validateMsg);
                                var bp = new BundleProduct();
                                bp.name = dr["Name"].ToString();
                                bp.activationKey = activationKey;
                                bp.canDeactivate = eqm.uye(wizardParent);
                                bp.expiryDate = dyc.tni(wizardParent.license);
                                bp.settingsFile = settingsFile;
                                bp.numLicenses = numLicenses;
                                dzr.tqm(bp, wizardParent.license, evw.vja(wizardParent));
                                // The product always enters the list, but it gets a grid row only
                                // if it has an activation key or a computer key.
                                bundleProducts.Add(bp);
                                if (!string.IsNullOrEmpty(activationKey) || !string.IsNullOrEmpty(computerKey)){
                                    AddRow(bundleTable, bp);
                                }
                            }
                        }
                    }
				}
				finally {
					System.IDisposable disp = ienumeratorE as System.IDisposable;
					if (disp != null){
                        disp.Dispose();
					}
				}

                // Styling follows binding because the grid generates its columns from the table
                // when it is bound, so Columns["Name"] exists only after this line.
                bundleGrid.DataSource = bundleTable;

                AddActionColumn();
                bundleGrid.EnableHeadersVisualStyles = false;
                bundleGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
                bundleGrid.DefaultCellStyle.ForeColor = wizardParent.QlmForeColorText;
                bundleGrid.DefaultCellStyle.BackColor = wizardParent.QlmFormBackColor;
                bundleGrid.BackgroundColor = wizardParent.QlmFormBackColor;
                bundleGrid.DefaultCellStyle.SelectionForeColor = wizardParent.QlmHoverForeColorButtons;
                bundleGrid.DefaultCellStyle.SelectionBackColor = wizardParent.QlmHoverColor;
                bundleGrid.Font = wizardParent.QlmFontText;
                bundleGrid.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                bundleGrid.Columns["Activation Key"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                bundleGrid.Columns[StringResolver.jxd(9646)].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                bundleGrid.Columns[StringResolver.jxd(9663)].Visible = false;

				// Cleared only by a pass that got past the bundle file checks, so a missing bundle
				// file leaves firstLoad true.
				firstLoad = false;
			}
		}

		/// <summary>
		/// Wired to Resize, so a resize can trigger a reload through SetFinishButton.
		/// </summary>
		private void Page_StateChanged(object sender, EventArgs e)
		{
			this.SetFinishButton();
		}

		public override void PositionControls()
		{
			base.PositionControls();
			if (wizardParent == null) {
				return;
			}
            // Keeps the button row directly below the layout panel.
            buttonPanel.Top = layoutPanel.Bottom;
		}

        /// <summary>
        /// On OK the chosen product's settings are loaded, only this page is reinitialised, and the
        /// wizard returns home. The activation key is then read from the license and stored on the
        /// dialog's product. bundlesChanged makes the next visibility change or resize rebuild the
        /// table.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
		{
            QlmAddBundleProduct dlg = new QlmAddBundleProduct(bundleProducts);
            if (dlg.ShowDialog() == DialogResult.OK){
                BundleProduct bp = dlg.loadedProduct;

                wizardParent.ResetLicense();
                wizardParent.LoadSettings(bp.settingsFile, string.Empty, false);

                List<QlmWizardPage> pages = new List<QlmWizardPage>();
                pages.Add(this);
                wizardParent.PostInitialize(pages);
                wizardParent.GoToPage(wizardParent.HomePageIndex);

                string activationKey = string.Empty;
                string computerKey = string.Empty;
                im.kjg(wizardParent.license, ref activationKey, ref computerKey);
                bp.activationKey = activationKey;

                bundlesChanged = true;
            }
		}

        /// <summary>
        /// Acts on the selected row only. Its settings path is applied, command-line values
        /// override QlmActivationKey, QlmComputerKey and QlmUserData when present, and then the
        /// wizard is reinitialised and sent to its home page.
        /// </summary>
        private void browseButton_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = bundleGrid.SelectedRows;

			if ((rowss != null) && rowss.Count > 0) {
                string settingsFile = rowss[0].Cells["Folder Path"].Value.ToString();
                ffb.wbk(wizardParent, settingsFile);
                string[] args = wizardParent.CommandLineArgs;
                if (args != null) {
                    // The same index, starting at -1, is passed by reference to all three lookups,
                    // so each lookup receives whatever the previous one left in it.
                    int index = -1;
                    string firstValue = CommandLineArgumentFinder.ValueAfterSwitch(args, StringResolver.jxd(14776), ref index);
                    if (!string.IsNullOrEmpty(firstValue)) {
                        wizardParent.QlmActivationKey = firstValue;
                    }
                    string secondValue = CommandLineArgumentFinder.ValueAfterSwitch(args, StringResolver.jxd(14772), ref index);
                    if (!string.IsNullOrEmpty(secondValue)) {
                        wizardParent.QlmComputerKey = secondValue;
                    }
                    string thirdValue = CommandLineArgumentFinder.ValueAfterSwitch(args, StringResolver.jxd(14752), ref index);
                    if (!string.IsNullOrEmpty(thirdValue)) {
                        wizardParent.QlmUserData = thirdValue;
                    }
                }
                wizardParent.Reinitialize();
                wizardParent.GoToPage(wizardParent.HomePageIndex);
                bundlesChanged = true;
			}
		}

        /// <summary>
        /// The empty override means asking this page to move on does nothing.
        /// </summary>
        public override void NextPage()
        {
        }

        /// <summary>
        /// The table row is deleted before deactivation. An error while deactivating or
        /// reinitialising is shown, but the row stays deleted.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = bundleGrid.SelectedRows;

			if ((rowss != null) && rowss.Count > 0) {

                DataGridViewRow dr = rowss[0];
                string batchName = dr.Cells["Name"].Value.ToString();
                // Find searches the primary key, and DataTable comparisons ignore case by default,
                // as FindBundleProduct does.
                DataRow dra = bundleTable.Rows.Find(batchName);

                if (dra != null) {
                    // Key and settings path are read from the grid cells before Delete, because
                    // deleting the bound row removes it from the grid.
                    string selectedKey = dr.Cells[StringResolver.jxd(15920)].Value.ToString();
                    string settingsFile = dr.Cells["Folder Path"].Value.ToString();
                    dra.Delete();
                    bundlesChanged = true;

                    try {
                        ffb.wbk(wizardParent, settingsFile);
                        wizardParent.DeactivateLicense(sender, e, selectedKey);
                        wizardParent.Reinitialize();
                        FindBundleProduct(batchName).activationKey = string.Empty;
                    }
                    catch (Exception ex){
                        MessageBox.Show(ex.Message, "QlmWizardLib", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
			}
		}

		/// <summary>
		/// Returns the first product whose name matches, ignoring case, or null. With duplicate
		/// names the later products are never found.
		/// </summary>
		private BundleProduct FindBundleProduct(string name)
		{
            foreach (BundleProduct loadedProduct in bundleProducts) {
				if (string.Compare(loadedProduct.name, name, true) == 0) {
					return loadedProduct;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true only for a valid license that does not need activation. The computer key is
		/// preferred as the query key. If both keys are empty it returns false at once and leaves
		/// returnMsg unchanged.
		/// </summary>
		public virtual bool ValidateLicense(QlmLicense license, string activationKey, string computerKey, string computerID, ref bool needsActivation, ref string returnMsg)
		{
			string queryKey = null;
			bool isValid = false;
			needsActivation = false;
			isEvaluation = false;
			isExpired = false;
			daysLeft = -1;
			isComputerInvalid = false;
			queryKey = computerKey;
			if (string.IsNullOrEmpty(queryKey)) {
				queryKey = activationKey;
				if (string.IsNullOrEmpty(queryKey)) {
					return false;
				}
			}
			returnMsg = je.kkg(license, queryKey, computerID);
            // Bits are tested in a fixed order and the first match wins. For flags 6, the first
            // group and 32 fail, 4 matches and 64 does not, so the result is a valid evaluation
            // with daysLeft set.
            int flags = (int)LicenseStatusGetter.kkm(license);
            if ((FlagCheck(flags, 8) || FlagCheck(flags, 16) || FlagCheck(flags, 256) || FlagCheck(flags, 1024) || FlagCheck(flags, 128)))
            {
				isValid = false;
			}
			else if (FlagCheck(flags, 32)) {
				isComputerInvalid = true;
				isValid = false;
			}
			else if (FlagCheck(flags, 4)) {
				isEvaluation = true;
				if (FlagCheck(flags, 64)) {
					isValid = false;
					isExpired = true;
				}
				else {
					isValid = true;
					daysLeft = jj.kkq(license);
				}
			}
			else if (FlagCheck(flags, 2)) {
				isValid = true;
			}
			if (isValid) {
				// Even a valid license is reported invalid, with needsActivation set, when this
				// check returns true.
				if (LicenseTypeValidator.kku(license, LicenseTypeGetter.kks(license))) {
                    needsActivation = true;
					isValid = false;
				}
			}
			return isValid;
		}

		/// <summary>
		/// Returns true when all of flag's bits are set in value, or when value has no bits outside
		/// flag. For value 6 and flag 4, 6 &amp; 4 = 4 equals flag, so true. For flag 8, 6 &amp; 8
		/// = 0 matches neither test, so false.
		/// </summary>
		private bool FlagCheck(int value, int flag)
		{
			if ((value & flag) == value || (value & flag) == flag) {
				return true;
			}
			return false;
		}

        /// <summary>
        /// Sets removeButton from the selected product's canDeactivate. Any exception leaves the
        /// button as it was.
        /// </summary>
        private void bundleGrid_CellSelected(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = bundleGrid.SelectedRows;

			if ((rowss != null) && rowss.Count > 0) {
				try {
                    string batchName = rowss[0].Cells["Name"].Value.ToString();
					BundleProduct bp = FindBundleProduct(batchName);
					removeButton.Enabled = bp.canDeactivate;
				}
				catch {
				}
			}
		}

		/// <summary>
		/// Adds the column only when none with this name exists, so repeated loads do not stack
		/// button columns.
		/// </summary>
		private void AddActionColumn()
		{
            if (bundleGrid.Columns["DGVActionViewBundle"] == null)
			{
				DataGridViewButtonColumn db = new DataGridViewButtonColumn();
                db.Name = "DGVActionViewBundle";
                db.Text = StringResolver.jxd(16178);
                GridColumnHeader.ShowAsToolTip(db, "DGVActionViewBundle");
                db.FlatStyle = FlatStyle.Flat;
                db.UseColumnTextForButtonValue = true;
                bundleGrid.Columns.Add(db);
			}
		}

		private void RemoveActionColumn()
		{
            DataGridViewButtonColumn db = (DataGridViewButtonColumn)bundleGrid.Columns["DGVActionViewBundle"];
			if ((db != null)) {
				bundleGrid.Columns.Remove(db);
			}
		}

		/// <summary>
		/// Reacts only to button columns and ignores header clicks, where the row index is -1. It
		/// shows the selected product in a dialog styled with the wizard's colours and fonts, and
		/// any error is swallowed.
		/// </summary>
		private void bundleGrid_ButtonCellClick(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = null;

			if ((((DataGridView)sender).Columns[e.ColumnIndex] is DataGridViewButtonColumn)) {
				if (e.RowIndex < 0) {
					return;
				}
				rowss = bundleGrid.SelectedRows;
				if ((rowss != null) && rowss.Count > 0) {
					try {
                        string batchName = rowss[0].Cells["Name"].Value.ToString();
                        QlmBundleProductInfo pi = new QlmBundleProductInfo(FindBundleProduct(batchName), true);
                        ProductDialogTheme.Apply(pi, wizardParent.QlmFormBackColor, wizardParent.QlmFormHeaderBackColor, wizardParent.QlmFormHeaderForeColor, wizardParent.QlmBackColorButtons, wizardParent.QlmForeColorButtons, wizardParent.QlmBorderColorButtons, wizardParent.QlmHoverBackColorButtons, wizardParent.QlmForeColorText, wizardParent.QlmTitlesForeColor, wizardParent.QlmHoverForeColor, wizardParent.QlmHoverColor, wizardParent.QlmHoverForeColorButtons, wizardParent.QlmBorderColorText, wizardParent.QlmForeColorResult, wizardParent.QlmFormFooterColor, wizardParent.QlmFontText, wizardParent.QlmTitlesFont, wizardParent.QlmFontButtons, wizardParent.QlmFormBackColor2, wizardParent.BorderWidth, wizardParent.QlmFormCurvature);
                        pi.ShowDialog();
                    }
                    catch {}
				}
			}
		}

		/// <summary>
		/// Runs on VisibleChanged and reloads when the page is visible after a change and a bundle
		/// file is set. It leaves bundlesChanged set, so the next SetFinishButton call reloads once
		/// more and only then clears it.
		/// </summary>
		private void Page_FinishCheck(object sender, EventArgs e)
		{
			if (Visible) {
				if (bundlesChanged) {
                    if (!string.IsNullOrEmpty(wizardParent.BundleFile)) {
						PostInitialize();
					}
				}
			}
		}

		/// <summary>
		/// After reloading it clears the flag, so later calls do nothing until a button sets it
		/// again.
		/// </summary>
		public override void SetFinishButton()
		{
			if (Visible) {
				if (bundlesChanged) {
					PostInitialize();
					bundlesChanged = false;
				}
			}
		}

		/// <summary>
		/// Builds the title, icon, read-only grid and three buttons, and wires the event handlers.
		/// Full-row selection with MultiSelect off is what lets the handlers treat SelectedRows[0]
		/// as the chosen product.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
			subtitleLabel = new Label();
			titleLabel = new Label();
			iconBox = new PictureBox();
			layoutPanel = new TableLayoutPanel();
			bundleGrid = new DataGridView();
			browseButton = new QlmButton();
			addButton = new QlmButton();
			removeButton = new QlmButton();
			buttonPanel = new TableLayoutPanel();
			((ISupportInitialize)iconBox).BeginInit();
			layoutPanel.SuspendLayout();
			((ISupportInitialize)bundleGrid).BeginInit();
			((ISupportInitialize)browseButton).BeginInit();
			((ISupportInitialize)addButton).BeginInit();
			((ISupportInitialize)removeButton).BeginInit();
			buttonPanel.SuspendLayout();
			SuspendLayout();

			subtitleLabel.AutoSize = true;
			layoutPanel.SetColumnSpan(subtitleLabel, 4);
			subtitleLabel.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			subtitleLabel.ForeColor = Color.FromArgb(45, 45, 48);
			subtitleLabel.Location = new Point(8, 60);
			subtitleLabel.Margin = new Padding(3, 8, 3, 8);
			subtitleLabel.Name = StringResolver.jxd(15541);
			subtitleLabel.Size = new Size(216, 19);
			subtitleLabel.TabIndex = 1;
			subtitleLabel.Text = StringResolver.jxd(15495);

			titleLabel.AutoSize = true;
			layoutPanel.SetColumnSpan(titleLabel, 3);
			titleLabel.Font = new Font(StringResolver.jxd(15465), 20F, FontStyle.Regular, GraphicsUnit.Point);
			titleLabel.ForeColor = Color.FromArgb(0, 122, 204);
			titleLabel.Location = new Point(61, 8);
			titleLabel.Margin = new Padding(8);
			titleLabel.Name = StringResolver.jxd(15572);
			titleLabel.Size = new Size(210, 33);
			titleLabel.TabIndex = 0;
			titleLabel.Text = StringResolver.jxd(13222);

			iconBox.Enabled = false;
			iconBox.Image = QlmControlResourceBitmaps.activate_32x32_blue;
			iconBox.Location = new Point(13, 12);
			iconBox.Margin = new Padding(8, 12, 8, 8);
			iconBox.MinimumSize = new Size(32, 32);
			iconBox.Name = StringResolver.jxd(13192);
			iconBox.Size = new Size(32, 32);
			iconBox.SizeMode = PictureBoxSizeMode.StretchImage;
			iconBox.TabIndex = 54;
			iconBox.TabStop = false;

			layoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			layoutPanel.ColumnCount = 4;
			layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48F));
			layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			layoutPanel.Controls.Add(iconBox, 0, 0);
			layoutPanel.Controls.Add(titleLabel, 1, 0);
			layoutPanel.Controls.Add(subtitleLabel, 0, 1);
			layoutPanel.Controls.Add(bundleGrid, 0, 2);
			layoutPanel.Dock = DockStyle.Top;
			layoutPanel.Location = new Point(0, 0);
			layoutPanel.Name = StringResolver.jxd(13278);
			layoutPanel.Padding = new Padding(5, 0, 5, 0);
			layoutPanel.RowCount = 3;
			layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			layoutPanel.Size = new Size(598, 390);
			layoutPanel.TabIndex = 55;

			bundleGrid.AllowUserToAddRows = false;
			bundleGrid.AllowUserToDeleteRows = false;
			bundleGrid.AllowUserToOrderColumns = true;
			bundleGrid.AllowUserToResizeRows = false;
			alternatingCellStyle.BackColor = Color.White;
			bundleGrid.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
			bundleGrid.BackgroundColor = SystemColors.Window;
			bundleGrid.BorderStyle = BorderStyle.None;
			bundleGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
			bundleGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			bundleGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerCellStyle.BackColor = SystemColors.ControlText;
			headerCellStyle.Font = new Font(StringResolver.jxd(15465), 9F, FontStyle.Regular, GraphicsUnit.Point);
			headerCellStyle.ForeColor = SystemColors.ControlText;
			headerCellStyle.SelectionBackColor = SystemColors.Highlight;
			headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
			headerCellStyle.WrapMode = DataGridViewTriState.True;
			bundleGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
			bundleGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			layoutPanel.SetColumnSpan(bundleGrid, 4);
			bundleGrid.Dock = DockStyle.Fill;
			bundleGrid.EnableHeadersVisualStyles = false;
			bundleGrid.Location = new Point(8, 90);
			bundleGrid.MultiSelect = false;
			bundleGrid.Name = StringResolver.jxd(12728);
			bundleGrid.ReadOnly = true;
			bundleGrid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			bundleGrid.RowHeadersVisible = false;
			bundleGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			bundleGrid.ScrollBars = ScrollBars.Vertical;
			bundleGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			bundleGrid.Size = new Size(582, 297);
			bundleGrid.TabIndex = 55;
			bundleGrid.CellClick += new DataGridViewCellEventHandler(bundleGrid_CellSelected);
			bundleGrid.CellContentClick += new DataGridViewCellEventHandler(bundleGrid_ButtonCellClick);

			browseButton.Active = false;
			browseButton.ActiveColor = Color.FromArgb(0, 122, 204);
			browseButton.AutoSize = true;
			browseButton.AutoValidate = AutoValidate.Disable;
			browseButton.BackColor = Color.FromArgb(0, 122, 204);
			browseButton.BackgroundImageLayout = ImageLayout.Stretch;
			browseButton.BackColor = Color.FromArgb(0, 122, 204);
			browseButton.BorderRadius = 25;
			browseButton.ButtonText = StringResolver.jxd(12780);
			browseButton.Cursor = Cursors.Hand;
			browseButton.BorderColor = Color.FromArgb(0, 122, 204);
			browseButton.Dock = DockStyle.Fill;
			browseButton.FlatStyle = FlatStyle.Flat;
			browseButton.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			browseButton.ForeColor = Color.WhiteSmoke;
			browseButton.GlowColor = Color.Transparent;
			browseButton.HoverImage = null;
			browseButton.IconDisabled = null;
			browseButton.IconHover = null;
			browseButton.IconNormal = null;
			browseButton.IconOffsetX = 0;
			browseButton.IconOffsetY = 0;
			browseButton.IconOnLeft = false;
			browseButton.IconRotation = 0d;
			browseButton.HoverEffect = false;
			browseButton.HoverOpacity = 50d;
			browseButton.ImageActive = null;
			browseButton.ImageAlign = ContentAlignment.MiddleLeft;
			browseButton.IsDefault = true;
			browseButton.Location = new Point(4, 4);
			browseButton.Margin = new Padding(4);
			browseButton.MaximumSize = new Size(0, 31);
			browseButton.MinimumSize = new Size(0, 31);
			browseButton.Name = StringResolver.jxd(15556);
			browseButton.NormalColor = Color.FromArgb(0, 122, 204);
			browseButton.HoverBackColor = Color.FromArgb(28, 151, 234);
			browseButton.HoverForeColor = Color.White;
			browseButton.ShowFocusRectangle = false;
			browseButton.Size = new Size(191, 31);
			browseButton.SizeMode = PictureBoxSizeMode.Normal;
			browseButton.TabIndex = 56;
			browseButton.Text = StringResolver.jxd(12780);
			browseButton.TextColor = Color.WhiteSmoke;
			browseButton.TextFont = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			browseButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			browseButton.UseVisualStyleBackColor = false;
			browseButton.Zoom = 0;
			browseButton.Click += new EventHandler(browseButton_Click);

			addButton.Active = false;
			addButton.ActiveColor = Color.FromArgb(0, 122, 204);
			addButton.AutoSize = true;
			addButton.AutoValidate = AutoValidate.Disable;
			addButton.BackColor = Color.FromArgb(0, 122, 204);
			addButton.BackgroundImageLayout = ImageLayout.Stretch;
			addButton.BackColor = Color.FromArgb(0, 122, 204);
			addButton.BorderRadius = 25;
			addButton.ButtonText = StringResolver.jxd(15461);
			addButton.Cursor = Cursors.Hand;
			addButton.BorderColor = Color.FromArgb(0, 122, 204);
			addButton.Dock = DockStyle.Fill;
			addButton.FlatStyle = FlatStyle.Flat;
			addButton.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			addButton.ForeColor = Color.WhiteSmoke;
			addButton.GlowColor = Color.Transparent;
			addButton.HoverImage = null;
			addButton.IconDisabled = null;
			addButton.IconHover = null;
			addButton.IconNormal = null;
			addButton.IconOffsetX = 0;
			addButton.IconOffsetY = 0;
			addButton.IconOnLeft = false;
			addButton.IconRotation = 0d;
			addButton.HoverEffect = false;
			addButton.HoverOpacity = 50d;
			addButton.ImageActive = null;
			addButton.ImageAlign = ContentAlignment.MiddleLeft;
			addButton.IsDefault = true;
			addButton.Location = new Point(203, 4);
			addButton.Margin = new Padding(4);
			addButton.MaximumSize = new Size(0, 31);
			addButton.MinimumSize = new Size(0, 31);
			addButton.Name = StringResolver.jxd(15431);
			addButton.NormalColor = Color.FromArgb(0, 122, 204);
			addButton.HoverBackColor = Color.FromArgb(28, 151, 234);
			addButton.HoverForeColor = Color.White;
			addButton.ShowFocusRectangle = false;
			addButton.Size = new Size(191, 31);
			addButton.SizeMode = PictureBoxSizeMode.Normal;
			addButton.TabIndex = 57;
			addButton.Text = StringResolver.jxd(15461);
			addButton.TextColor = Color.WhiteSmoke;
			addButton.TextFont = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			addButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			addButton.UseVisualStyleBackColor = false;
			addButton.Zoom = 0;
			addButton.Click += new EventHandler(addButton_Click);

			removeButton.Active = false;
			removeButton.ActiveColor = Color.FromArgb(0, 122, 204);
			removeButton.AutoSize = true;
			removeButton.AutoValidate = AutoValidate.Disable;
			removeButton.BackColor = Color.FromArgb(0, 122, 204);
			removeButton.BackgroundImageLayout = ImageLayout.Stretch;
			removeButton.BackColor = Color.FromArgb(0, 122, 204);
			removeButton.BorderRadius = 25;
			removeButton.ButtonText = StringResolver.jxd(13075);
			removeButton.Cursor = Cursors.Hand;
			removeButton.BorderColor = Color.FromArgb(0, 122, 204);
			removeButton.Dock = DockStyle.Fill;
			removeButton.FlatStyle = FlatStyle.Flat;
			removeButton.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			removeButton.ForeColor = Color.WhiteSmoke;
			removeButton.GlowColor = Color.Transparent;
			removeButton.HoverImage = null;
			removeButton.IconDisabled = null;
			removeButton.IconHover = null;
			removeButton.IconNormal = null;
			removeButton.IconOffsetX = 0;
			removeButton.IconOffsetY = 0;
			removeButton.IconOnLeft = false;
			removeButton.IconRotation = 0d;
			removeButton.HoverEffect = false;
			removeButton.HoverOpacity = 50d;
			removeButton.ImageActive = null;
			removeButton.ImageAlign = ContentAlignment.MiddleLeft;
			removeButton.IsDefault = true;
			removeButton.Location = new Point(402, 4);
			removeButton.Margin = new Padding(4);
			removeButton.MaximumSize = new Size(0, 31);
			removeButton.MinimumSize = new Size(0, 31);
			removeButton.Name = StringResolver.jxd(15444);
			removeButton.NormalColor = Color.FromArgb(0, 122, 204);
			removeButton.HoverBackColor = Color.FromArgb(28, 151, 234);
			removeButton.HoverForeColor = Color.White;
			removeButton.ShowFocusRectangle = false;
			removeButton.Size = new Size(192, 31);
			removeButton.SizeMode = PictureBoxSizeMode.Normal;
			removeButton.TabIndex = 58;
			removeButton.Text = StringResolver.jxd(13075);
			removeButton.TextColor = Color.WhiteSmoke;
			removeButton.TextFont = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			removeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			removeButton.UseVisualStyleBackColor = false;
			removeButton.Zoom = 0;
			removeButton.Click += new EventHandler(removeButton_Click);

			buttonPanel.ColumnCount = 3;
			buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
			buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
			buttonPanel.Controls.Add(addButton, 1, 0);
			buttonPanel.Controls.Add(removeButton, 2, 0);
			buttonPanel.Controls.Add(browseButton, 0, 0);
			buttonPanel.Location = new Point(0, 412);
			buttonPanel.Name = StringResolver.jxd(12324);
			buttonPanel.RowCount = 1;
			buttonPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			buttonPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
			buttonPanel.Size = new Size(598, 40);
			buttonPanel.TabIndex = 59;

			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.WhiteSmoke;
			Controls.Add(buttonPanel);
			Controls.Add(layoutPanel);
			Name = StringResolver.jxd(12399);
			Size = new Size(598, 452);
			Resize += new EventHandler(Page_StateChanged);
			VisibleChanged += new EventHandler(Page_FinishCheck);
			((ISupportInitialize)iconBox).EndInit();
			layoutPanel.ResumeLayout(false);
			layoutPanel.PerformLayout();
			((ISupportInitialize)bundleGrid).EndInit();
			((ISupportInitialize)browseButton).EndInit();
			((ISupportInitialize)addButton).EndInit();
			((ISupportInitialize)removeButton).EndInit();
			buttonPanel.ResumeLayout(false);
			buttonPanel.PerformLayout();
			ResumeLayout(false);
		}
    }
}
