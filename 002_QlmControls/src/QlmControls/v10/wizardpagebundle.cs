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
		private DataTable bundleTable;
        private List<BundleProduct> bundleProducts = new List<BundleProduct>();
        private int daysLeft = -1;
        
		private bool isEvaluation = false;
		private bool isExpired = false;
		private bool isComputerInvalid = false;
		private bool bundlesChanged = false;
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

        private void CreateBundleTable()
		{
			bundleTable = new DataTable();
			TableHelper.vzy(bundleTable, StringResolver.jxd(11355));
			DataColumn c;
            c = bundleTable.Columns.Add("Name");
			// Name is the primary key, so two products with the same name cannot both be added;
			// Rows.Find in removeButton_Click relies on this key.
			bundleTable.PrimaryKey = new DataColumn[] {c};
			bundleTable.Columns.Add(StringResolver.jxd(11328));
			bundleTable.Columns.Add(StringResolver.jxd(11266));
			bundleTable.Columns.Add(StringResolver.jxd(11390));
		}

		public override void Initialize(QlmWizardControl parent)
		{
			base.Initialize(parent);
		}

        public void AddRow(DataTable table, string name, string version, string ak, string expiryDate)
		{
			DataRow dr = table.NewRow();
			// Values pass through krq before storage, so grid cells hold the transformed text
			// rather than the raw argument.
			dr["Name"] = KeyEncoder.krq(name);
			dr["Activation Key"] = KeyEncoder.krq(ak);
			dr["Version"] = KeyEncoder.krq(version);
			dr["Expiry Date"] = KeyEncoder.krq(expiryDate);
			table.Rows.Add(dr);
		}

        public void AddRow(DataTable table, BundleProduct bp)
		{
			try {
				DataRow dr = table.NewRow();
                dr["Name"] = KeyEncoder.krq(bp.name);
                // DateTime.MinValue marks a product with no expiry; its cell stays empty instead
                // of showing that date.
                if (bp.expiryDate != DateTime.MinValue){
                    dr["Expiry Date"] = bp.expiryDate.ToString();
                }
                dr["Activation Key"] = KeyEncoder.krq(bp.activationKey);
                // The folder path column holds the resolved settings file; configure and remove
                // reload the product from it.
                dr["Folder Path"] = bp.settingsFile;
				table.Rows.Add(dr);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, "QlmWizardLib", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        public override void PostInitialize()
		{
			string returnMsg = null;
			string activationKey;
			string computerKey = null;
			int numLicenses = 0;

			// Reloads only when a settings file exists and the table is empty or something was
			// added, configured or removed, so repeated page visits do not re-read every product.
			if ((wizardParent != null) && !string.IsNullOrEmpty(wizardParent.SettingsFile) && File.Exists(wizardParent.SettingsFile) && (bundleTable.Rows.Count <= 0 || bundlesChanged)) {
				fer.waq(this);
				bundleTable.Clear();
				bundleProducts.Clear();
				bundleGrid.DataSource = null;
				if (wizardParent.currentPage == this) {
                    RemoveActionColumn();
				}

                System.Data.DataSet ds = new System.Data.DataSet();
				ds.ReadXml(wizardParent.SettingsFile, System.Data.XmlReadMode.InferSchema);
                IEnumerator ienumeratorE = ds.Tables[0].Rows.GetEnumerator();
				try {
                    while (ienumeratorE.MoveNext()) {
                        DataRow dr = (DataRow)ienumeratorE.Current;
						string settingsFile = dr["Folder Path"].ToString();
                        // A path that does not exist as given and is relative is resolved against
                        // the folder of the main settings file; rooted missing paths stay as they
                        // are and the row is skipped.
                        if (!File.Exists(settingsFile)){
                            if (!Path.IsPathRooted(settingsFile)){
                                settingsFile = Path.Combine(Path.GetDirectoryName(wizardParent.SettingsFile), settingsFile);
                            }
                        }
                        if (File.Exists(settingsFile)){

                            ffb.wbk(wizardParent, settingsFile);
                            jz.klw(wizardParent.license);

                            // A product whose settings cannot be loaded is reported and skipped,
                            // so it appears neither in bundleProducts nor in the grid.
                            if (!ik.kjc(wizardParent.license, settingsFile, ref returnMsg)){
                                MessageBox.Show(string.Format(ffc.wbm(), settingsFile, returnMsg), "QlmWizardLib", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                continue;
                            }
                            else{
                                activationKey = string.Empty;
                                computerKey = string.Empty;
                                numLicenses = 0;
                                im.kjg(wizardParent.license, ref activationKey, ref computerKey);
                                // When the product has no stored key, the key from the bundle file
                                // is used; the activation page is filled and its action run only
                                // on the first load, then the keys are read again.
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
                                // A user-defined computer ID is used only when one is set and the
                                // binding is UserDefined; otherwise the ID comes from the license
                                // for the current binding.
                                string computerID = null;
                                if (string.IsNullOrEmpty(ComputerIdProvider.qqq(wizardParent)) || tv.lev(wizardParent) != ELicenseBinding.UserDefined)
                                {
                                    computerID = jg.kkk(wizardParent.license, tv.lev(wizardParent));
                                }
                                else{
                                    computerID = ComputerIdProvider.qqq(wizardParent);
                                }
                                bool needsActivation = false;
                                string validateMsg = string.Empty;
                                // With a computer key present the activation key is validated
                                // alone first so numLicenses reflects it; the second call then
                                // overwrites every status field with the computer-key result.
                                if (!string.IsNullOrEmpty(computerKey)){
                                    ValidateLicense(wizardParent.license, activationKey, string.Empty, computerID, ref needsActivation, ref validateMsg);
                                    numLicenses = dzo.tqg(wizardParent.license);
                                }
                                ValidateLicense(wizardParent.license, activationKey, computerKey, computerID, ref needsActivation, ref validateMsg);
                                var bp = new BundleProduct();
                                bp.name = dr["Name"].ToString();
                                bp.activationKey = activationKey;
                                bp.canDeactivate = eqm.uye(wizardParent);
                                bp.expiryDate = dyc.tni(wizardParent.license);
                                bp.settingsFile = settingsFile;
                                bp.numLicenses = numLicenses;
                                dzr.tqm(bp, wizardParent.license, evw.vja(wizardParent));
                                // Every loaded product is kept for lookups, but only products
                                // holding an activation or computer key get a grid row.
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

                bundleGrid.DataSource = bundleTable;

                AddActionColumn();
                bundleGrid.EnableHeadersVisualStyles = false;
                bundleGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
                czi.rpr(bundleGrid).ForeColor = dfz.scx(wizardParent);
                czi.rpr(bundleGrid).BackColor = dfs.scj(wizardParent);
                bundleGrid.BackgroundColor = dfs.scj(wizardParent);
                czl.rpx(bundleGrid).SelectionForeColor = dgd.sdf(wizardParent);
                czl.rpx(bundleGrid).SelectionBackColor = dgc.sdd(wizardParent);
                bundleGrid.Font = dgh.sdn(wizardParent);
                bundleGrid.Columns["Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                bundleGrid.Columns["Activation Key"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                bundleGrid.Columns[StringResolver.jxd(9646)].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                czf.rpl(bundleGrid.Columns[StringResolver.jxd(9663)], false);

				// Cleared after the first full load so later reloads never auto-fill and run the
				// activation page again.
				firstLoad = false;
			}
		}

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
            cbt.puo(buttonPanel, cgq.qei(layoutPanel));
		}

        private void addButton_Click(object sender, EventArgs e)
		{
            QlmAddBundleProduct dlg = new QlmAddBundleProduct(bundleProducts);
            if (dlg.ShowDialog() == DialogResult.OK){
                BundleProduct bp = dlg.loadedProduct;

                tu.les(wizardParent);
                sg.lby(wizardParent, bp.settingsFile, string.Empty, false);

                List<QlmWizardPage> pages = new List<QlmWizardPage>();
                pages.Add(this);
                ffk.wcc(wizardParent, pages);
                // Returns the wizard to its home page after the new product's settings are
                // applied, and bundlesChanged forces a reload on the next visit.
                exw.vna(wizardParent, wizardParent.HomePageIndex);

                string activationKey = string.Empty;
                string computerKey = string.Empty;
                // The stored key is read back after configuring so the product in bundleProducts
                // matches the license now held.
                im.kjg(wizardParent.license, ref activationKey, ref computerKey);
                bp.activationKey = activationKey;

                bundlesChanged = true;
            }
		}

        private void browseButton_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = bundleGrid.SelectedRows;

			if ((rowss != null) && rowss.Count > 0) {
                string settingsFile = rowss[0].Cells["Folder Path"].Value.ToString();
                ffb.wbk(wizardParent, settingsFile);
                string[] args = ffr.wcq(wizardParent);
                if (args != null) {
                    // index is shared by reference across the three lookups below, so each search
                    // is affected by where the previous one stopped.
                    int index = -1;
                    string firstValue = CommandLineArgumentFinder.lwb(args, StringResolver.jxd(14776), ref index);
                    if (!string.IsNullOrEmpty(firstValue)) {
                        oi.kuk(wizardParent, firstValue);
                    }
                    string secondValue = CommandLineArgumentFinder.lwb(args, StringResolver.jxd(14772), ref index);
                    if (!string.IsNullOrEmpty(secondValue)) {
                        pl.kwm(wizardParent, secondValue);
                    }
                    string thirdValue = CommandLineArgumentFinder.lwb(args, StringResolver.jxd(14752), ref index);
                    if (!string.IsNullOrEmpty(thirdValue)) {
                        su.lcy(wizardParent, thirdValue);
                    }
                }
                tp.lei(wizardParent);
                exw.vna(wizardParent, wizardParent.HomePageIndex);
                bundlesChanged = true;
			}
		}

        public override void NextPage()
        {
        }

        private void removeButton_Click(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = bundleGrid.SelectedRows;

			if ((rowss != null) && rowss.Count > 0) {

                DataGridViewRow dr = rowss[0];
                string batchName = dr.Cells["Name"].Value.ToString();
                // The row is removed only if the selected name is still in the table; the
                // product's settings are then loaded before its license is released.
                DataRow dra = bundleTable.Rows.Find(batchName);

                if (dra != null) {
                    string selectedKey = dr.Cells[StringResolver.jxd(15920)].Value.ToString();
                    string settingsFile = dr.Cells["Folder Path"].Value.ToString();
                    fft.wcu(dra);
                    bundlesChanged = true;

                    try {
                        ffb.wbk(wizardParent, settingsFile);
                        ebm.tud(wizardParent, sender, e, selectedKey);
                        tp.lei(wizardParent);
                        // The product stays in bundleProducts with its key cleared, so it can
                        // still be found by name after removal from the grid.
                        FindBundleProduct(batchName).activationKey = string.Empty;
                    }
                    catch (Exception ex){
                        MessageBox.Show(ex.Message, "QlmWizardLib", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
			}
		}

		private BundleProduct FindBundleProduct(string name)
		{
            foreach (BundleProduct loadedProduct in bundleProducts) {
				// Names are matched case-insensitively; null is returned when nothing matches, and
				// callers then fail inside their catch blocks.
				if (string.Compare(loadedProduct.name, name, true) == 0) {
					return loadedProduct;
				}
			}
			return null;
		}

		public virtual bool ValidateLicense(QlmLicense license, string activationKey, string computerKey, string computerID, ref bool needsActivation, ref string returnMsg)
		{
			string queryKey = null;
			bool isValid = false;
			// All status fields are reset first because one page instance validates every product
			// in turn, so results from the previous product must not carry over.
			needsActivation = false;
			isEvaluation = false;
			isExpired = false;
			daysLeft = -1;
			isComputerInvalid = false;
			// The computer key takes precedence; the activation key is only queried when no
			// computer key is held, and with neither the method returns false without touching
			// returnMsg.
			queryKey = computerKey;
			if (string.IsNullOrEmpty(queryKey)) {
				queryKey = activationKey;
				if (string.IsNullOrEmpty(queryKey)) {
					return false;
				}
			}
			returnMsg = je.kkg(license, queryKey, computerID);
            int flags = (int)LicenseStatusGetter.kkm(license);
            // Order matters: these five bits force invalid before the computer-mismatch,
            // evaluation and plain-valid checks are reached, so a key carrying both 2 and 8 is
            // rejected.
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
					// Days left are read only for a running evaluation; every other outcome leaves
					// daysLeft at -1.
					daysLeft = jj.kkq(license);
				}
			}
			else if (FlagCheck(flags, 2)) {
				isValid = true;
			}
			// A license that passes the status checks but whose type still needs activation is
			// reported through needsActivation and returned as not valid.
			if (isValid) {
				if (LicenseTypeValidator.kku(license, LicenseTypeGetter.kks(license))) {
                    needsActivation = true;
					isValid = false;
				}
			}
			return isValid;
		}

		private bool FlagCheck(int value, int flag)
		{
			// True when value's bits all lie inside flag as well as when flag is set, so value 0
			// matches every flag and the first test at 345 already makes the result invalid.
			// Example: flags 2 passes FlagCheck(2, 2) but also FlagCheck(2, 8)? No: 2&8 is 0,
			// which equals neither 2 nor 8.
			if ((value & flag) == value || (value & flag) == flag) {
				return true;
			}
			return false;
		}

        private void bundleGrid_CellSelected(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = bundleGrid.SelectedRows;

			if ((rowss != null) && rowss.Count > 0) {
				try {
                    string batchName = rowss[0].Cells["Name"].Value.ToString();
					BundleProduct bp = FindBundleProduct(batchName);
					// The remove button follows whether the selected product allows deactivation;
					// an unknown name leaves the button unchanged.
					removeButton.Enabled = bp.canDeactivate;
				}
				catch {
				}
			}
		}

		private void AddActionColumn()
		{
            // The column is added only once, keyed by its name.
            if (bundleGrid.Columns["DGVActionViewBundle"] == null)
			{
				DataGridViewButtonColumn db = new DataGridViewButtonColumn();
                ffx.wdc(db, "DGVActionViewBundle");
                ffy.wde(db, StringResolver.jxd(16178));
                ffz.wdg(db, "DGVActionViewBundle");
                db.FlatStyle = FlatStyle.Flat;
                db.UseColumnTextForButtonValue = true;
                bundleGrid.Columns.Add(db);
			}
		}

		private void RemoveActionColumn()
		{
            DataGridViewButtonColumn db = (DataGridViewButtonColumn)bundleGrid.Columns["DGVActionViewBundle"];
			if ((db != null)) {
				fgd.wdo(bundleGrid.Columns, db);
			}
		}

		private void bundleGrid_ButtonCellClick(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewSelectedRowCollection rowss = null;

			if ((((DataGridView)sender).Columns[e.ColumnIndex] is DataGridViewButtonColumn)) {
				// Clicks on the header row carry index -1 and are ignored.
				if (e.RowIndex < 0) {
					return;
				}
				rowss = bundleGrid.SelectedRows;
				if ((rowss != null) && rowss.Count > 0) {
					try {
                        string batchName = rowss[0].Cells["Name"].Value.ToString();
                        QlmBundleProductInfo pi = dzs.tqo(FindBundleProduct(batchName), true);
                        dgn.sdz(pi, dfs.scj(wizardParent), dft.scl(wizardParent), dfu.scn(wizardParent), dfv.scp(wizardParent), dfw.scr(wizardParent), dfx.sct(wizardParent), dfy.scv(wizardParent), dfz.scx(wizardParent), dga.scz(wizardParent), dgb.sdb(wizardParent), dgc.sdd(wizardParent), dgd.sdf(wizardParent), dge.sdh(wizardParent), dgf.sdj(wizardParent), dgg.sdl(wizardParent), dgh.sdn(wizardParent), dgi.sdp(wizardParent), dgj.sdr(wizardParent), dgk.sdt(wizardParent), dgl.sdv(wizardParent), dgm.sdx(wizardParent));
                        pi.ShowDialog();
                    }
                    catch {}
				}
			}
		}

		private void Page_FinishCheck(object sender, EventArgs e)
		{
			if (FadeStateChecker.khu(this)) {
				if (bundlesChanged) {
                    if (!string.IsNullOrEmpty(wizardParent.SettingsFile)) {
						dlt.son(this);
					}
				}
			}
		}

		public override void SetFinishButton()
		{
			// bundlesChanged is cleared here after the finish action runs, unlike
			// Page_FinishCheck, which leaves it set.
			if (FadeStateChecker.khu(this)) {
				if (bundlesChanged) {
					dlt.son(this);
					bundlesChanged = false;
				}
			}
		}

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
			ControlLayoutResetter.kvc(this);

			subtitleLabel.AutoSize = true;
			layoutPanel.SetColumnSpan(subtitleLabel, 4);
			subtitleLabel.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			subtitleLabel.ForeColor = BackgroundColorProvider.pwu();
			subtitleLabel.Location = new Point(8, 60);
			subtitleLabel.Margin = new Padding(3, 8, 3, 8);
			subtitleLabel.Name = StringResolver.jxd(15541);
			subtitleLabel.Size = new Size(216, 19);
			subtitleLabel.TabIndex = 1;
			subtitleLabel.Text = StringResolver.jxd(15495);

			titleLabel.AutoSize = true;
			layoutPanel.SetColumnSpan(titleLabel, 3);
			titleLabel.Font = new Font(StringResolver.jxd(15465), 20F, FontStyle.Regular, GraphicsUnit.Point);
			titleLabel.ForeColor = ColorDefaults.pxg();
			titleLabel.Location = new Point(61, 8);
			titleLabel.Margin = new Padding(8);
			titleLabel.Name = StringResolver.jxd(15572);
			titleLabel.Size = new Size(210, 33);
			titleLabel.TabIndex = 0;
			titleLabel.Text = StringResolver.jxd(13222);

			iconBox.Enabled = false;
			SingletonHolder530.plg(iconBox, fgh.wdw());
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
			czt.rqn(bundleGrid, false);
			alternatingCellStyle.BackColor = ColorPalette.kgm();
			bundleGrid.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
			bundleGrid.BackgroundColor = czv.rqr();
			bundleGrid.BorderStyle = BorderStyle.None;
			bundleGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
			bundleGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			bundleGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerCellStyle.BackColor = dab.rrd();
			headerCellStyle.Font = new Font(StringResolver.jxd(15465), 9F, FontStyle.Regular, GraphicsUnit.Point);
			headerCellStyle.ForeColor = dab.rrd();
			headerCellStyle.SelectionBackColor = dad.rrh();
			headerCellStyle.SelectionForeColor = dae.rrj();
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
			fgi.wdy(bundleGrid, new DataGridViewCellEventHandler(bundleGrid_CellSelected));
			fgj.wea(bundleGrid, new DataGridViewCellEventHandler(bundleGrid_ButtonCellClick));

			cvt.rin(browseButton, false);
			ButtonBackColorSetter.rco(browseButton, cvu.rip());
			browseButton.AutoSize = true;
			cvv.rir(browseButton, AutoValidate.Disable);
			browseButton.BackColor = cvu.rip();
			browseButton.BackgroundImageLayout = ImageLayout.Stretch;
			ButtonBackColorApplier.rda(browseButton, ColorDefaults.pxg());
			ButtonRadiusRenderer.rbk(browseButton, 25);
			cvw.rit(browseButton, StringResolver.jxd(12780));
			cvy.rix(browseButton, cvx.riv());
			cvz.riz(browseButton, ColorDefaults.pxg());
			browseButton.Dock = DockStyle.Fill;
			cke.qlk(browseButton, FlatStyle.Flat);
			browseButton.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			browseButton.ForeColor = DefaultFontProvider.kvg();
			cwa.rjb(browseButton, LabelAlignmentProvider.kha());
			cwb.rjd(browseButton, null);
			cwc.rjf(browseButton, null);
			cwd.rjh(browseButton, null);
			cwe.rjj(browseButton, null);
			cwf.rjl(browseButton, 0);
			cwg.rjn(browseButton, 0);
			cwh.rjp(browseButton, false);
			cwi.rjr(browseButton, 0d);
			cwj.rjt(browseButton, false);
			cwk.rjv(browseButton, 50d);
			cwl.rjx(browseButton, null);
			cwm.rjz(browseButton, ContentAlignment.MiddleLeft);
			cwo.rkd(browseButton, true);
			browseButton.Location = new Point(4, 4);
			browseButton.Margin = new Padding(4);
			browseButton.MaximumSize = new Size(0, 31);
			browseButton.MinimumSize = new Size(0, 31);
			browseButton.Name = StringResolver.jxd(15556);
			ButtonBackColorSyncer.rcq(browseButton, cvu.rip());
			ButtonHoverBackColorSetter.rcu(browseButton, qo.kyq());
			ButtonHoverForeColorSetter.rcw(browseButton, ColorPalette.kgm());
			cwp.rkf(browseButton, false);
			browseButton.Size = new Size(191, 31);
			cwq.rkh(browseButton, PictureBoxSizeMode.Normal);
			browseButton.TabIndex = 56;
			browseButton.Text = StringResolver.jxd(12780);
			ButtonForeColorSetter.rcs(browseButton, DefaultFontProvider.kvg());
			ButtonFontWriter.rkj(browseButton, new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point));
			cws.rkl(browseButton, TextImageRelation.ImageBeforeText);
			ButtonStyleSetter.pwk(browseButton, false);
			cwt.rkn(browseButton, 0);
			ClickBinder.pxi(browseButton, new EventHandler(browseButton_Click));

			cvt.rin(addButton, false);
			ButtonBackColorSetter.rco(addButton, cvu.rip());
			addButton.AutoSize = true;
			cvv.rir(addButton, AutoValidate.Disable);
			addButton.BackColor = cvu.rip();
			addButton.BackgroundImageLayout = ImageLayout.Stretch;
			ButtonBackColorApplier.rda(addButton, ColorDefaults.pxg());
			ButtonRadiusRenderer.rbk(addButton, 25);
			cvw.rit(addButton, StringResolver.jxd(15461));
			cvy.rix(addButton, cvx.riv());
			cvz.riz(addButton, ColorDefaults.pxg());
			addButton.Dock = DockStyle.Fill;
			cke.qlk(addButton, FlatStyle.Flat);
			addButton.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			addButton.ForeColor = DefaultFontProvider.kvg();
			cwa.rjb(addButton, LabelAlignmentProvider.kha());
			cwb.rjd(addButton, null);
			cwc.rjf(addButton, null);
			cwd.rjh(addButton, null);
			cwe.rjj(addButton, null);
			cwf.rjl(addButton, 0);
			cwg.rjn(addButton, 0);
			cwh.rjp(addButton, false);
			cwi.rjr(addButton, 0d);
			cwj.rjt(addButton, false);
			cwk.rjv(addButton, 50d);
			cwl.rjx(addButton, null);
			cwm.rjz(addButton, ContentAlignment.MiddleLeft);
			cwo.rkd(addButton, true);
			addButton.Location = new Point(203, 4);
			addButton.Margin = new Padding(4);
			addButton.MaximumSize = new Size(0, 31);
			addButton.MinimumSize = new Size(0, 31);
			addButton.Name = StringResolver.jxd(15431);
			ButtonBackColorSyncer.rcq(addButton, cvu.rip());
			ButtonHoverBackColorSetter.rcu(addButton, qo.kyq());
			ButtonHoverForeColorSetter.rcw(addButton, ColorPalette.kgm());
			cwp.rkf(addButton, false);
			addButton.Size = new Size(191, 31);
			cwq.rkh(addButton, PictureBoxSizeMode.Normal);
			addButton.TabIndex = 57;
			addButton.Text = StringResolver.jxd(15461);
			ButtonForeColorSetter.rcs(addButton, DefaultFontProvider.kvg());
			ButtonFontWriter.rkj(addButton, new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point));
			cws.rkl(addButton, TextImageRelation.ImageBeforeText);
			ButtonStyleSetter.pwk(addButton, false);
			cwt.rkn(addButton, 0);
			ClickBinder.pxi(addButton, new EventHandler(addButton_Click));

			cvt.rin(removeButton, false);
			ButtonBackColorSetter.rco(removeButton, cvu.rip());
			removeButton.AutoSize = true;
			cvv.rir(removeButton, AutoValidate.Disable);
			removeButton.BackColor = cvu.rip();
			removeButton.BackgroundImageLayout = ImageLayout.Stretch;
			ButtonBackColorApplier.rda(removeButton, ColorDefaults.pxg());
			ButtonRadiusRenderer.rbk(removeButton, 25);
			cvw.rit(removeButton, StringResolver.jxd(13075));
			cvy.rix(removeButton, cvx.riv());
			cvz.riz(removeButton, ColorDefaults.pxg());
			removeButton.Dock = DockStyle.Fill;
			cke.qlk(removeButton, FlatStyle.Flat);
			removeButton.Font = new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point);
			removeButton.ForeColor = DefaultFontProvider.kvg();
			cwa.rjb(removeButton, LabelAlignmentProvider.kha());
			cwb.rjd(removeButton, null);
			cwc.rjf(removeButton, null);
			cwd.rjh(removeButton, null);
			cwe.rjj(removeButton, null);
			cwf.rjl(removeButton, 0);
			cwg.rjn(removeButton, 0);
			cwh.rjp(removeButton, false);
			cwi.rjr(removeButton, 0d);
			cwj.rjt(removeButton, false);
			cwk.rjv(removeButton, 50d);
			cwl.rjx(removeButton, null);
			cwm.rjz(removeButton, ContentAlignment.MiddleLeft);
			cwo.rkd(removeButton, true);
			removeButton.Location = new Point(402, 4);
			removeButton.Margin = new Padding(4);
			removeButton.MaximumSize = new Size(0, 31);
			removeButton.MinimumSize = new Size(0, 31);
			removeButton.Name = StringResolver.jxd(15444);
			ButtonBackColorSyncer.rcq(removeButton, cvu.rip());
			ButtonHoverBackColorSetter.rcu(removeButton, qo.kyq());
			ButtonHoverForeColorSetter.rcw(removeButton, ColorPalette.kgm());
			cwp.rkf(removeButton, false);
			removeButton.Size = new Size(192, 31);
			cwq.rkh(removeButton, PictureBoxSizeMode.Normal);
			removeButton.TabIndex = 58;
			removeButton.Text = StringResolver.jxd(13075);
			ButtonForeColorSetter.rcs(removeButton, DefaultFontProvider.kvg());
			ButtonFontWriter.rkj(removeButton, new Font(StringResolver.jxd(15465), 12F, FontStyle.Regular, GraphicsUnit.Point));
			cws.rkl(removeButton, TextImageRelation.ImageBeforeText);
			ButtonStyleSetter.pwk(removeButton, false);
			cwt.rkn(removeButton, 0);
			ClickBinder.pxi(removeButton, new EventHandler(removeButton_Click));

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
			BackColor = DefaultFontProvider.kvg();
			Controls.Add(buttonPanel);
			Controls.Add(layoutPanel);
			FormTextSetter.lgr(this, StringResolver.jxd(12399));
			SingletonHolder456.pfo(this, new Size(598, 452));
			ClickBinder2.qwa(this, new EventHandler(Page_StateChanged));
			cdg.pxo(this, new EventHandler(Page_FinishCheck));
			((ISupportInitialize)iconBox).EndInit();
			layoutPanel.ResumeLayout(false);
			layoutPanel.PerformLayout();
			((ISupportInitialize)bundleGrid).EndInit();
			((ISupportInitialize)browseButton).EndInit();
			((ISupportInitialize)addButton).EndInit();
			((ISupportInitialize)removeButton).EndInit();
			buttonPanel.ResumeLayout(false);
			buttonPanel.PerformLayout();
			ControlVisibilitySetter.lbq(this, false);
		}
    }
}
