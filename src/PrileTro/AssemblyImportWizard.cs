/*
 * Runs a five-page import wizard: pick an assembly type, pick a file or folder (plus an optional
 * project file for the Inventor type), pick and authenticate a target vault, set preferences, then
 * finish. Every choice is collected into the one AssemblyImporter in asmImporter. The page
 * handlers write into it when the user moves on and read it back when a page is shown again, so
 * going back and forth keeps earlier answers. On Finish the form hides, runs ImportRunner modally
 * and then shows the LogList. A Retry from the log list restarts the wizard at the first page
 * instead of closing it. Registry values under the active product key set the UI culture, the
 * default log file location and whether original file names are kept.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using PrileTro.Helpers;
using PrileTro.Resources;
using BlueCieloECM.InnoCielo.Meridian.Client;
using BlueCieloECM.InnoCielo.Meridian.Server;
using Microsoft.Win32;
using WizardTab;
using Application = System.Windows.Forms.Application;
using BlueCieloECM.InnoCielo.Interop.AMLink;

namespace PrileTro
{
	/// <summary>
	/// Builds on WizardForm and supplies its navigation hooks, which switch on the selected page
	/// index 0 to 4 in the order the designer sets up the pages.
	/// </summary>
	public class AssemblyImportWizard : WizardForm
	{
		private IContainer components;

		private Label lblMessage;

		private GroupBox grBoxAssemblyType;

		private RadioButton rbtnMicrostation;

		private RadioButton rbtnSolidWorks;

		private RadioButton rbtnInventor;

		private RadioButton rbtnAutoCADEl;

		private RadioButton rbtnSheetSet;

		private RadioButton rbtnAutoCAD;

		private Label lblAction;

		private WizardTabPage tabPageAsm;

		private Label lblSelectAsm;

		private Button btnProjBrowse;

		private TextBox tBoxProject;

		private Label lblSelectProject;

		private Button btnAsmBrowse;

		private CheckBox cBoxImportFolder;

		private TextBox tBoxAsm;

		private Label lblAsmNote;

		private WizardTabPage tabPageVault;

		private TextBox tBoxRootDir;

		private Label label3;

		private Button btnSelVault;

		private TextBox tBoxVault;

		private Label lblTarget;

		private Label label2;

		private WizardTabPage tabPagePrefs;

		private GroupBox gBoxExistDocs;

		private CheckBox cBoxInvMigrForce;

		private CheckBox cBoxInvMigration;

		private Label lblPrefsMessage;

		private Button btnLogFile;

		private TextBox tBoxLogFile;

		private Label lblLogFile;

		private RadioButton rbtnOverride;


		private RadioButton rBtnSkip;

		/// <summary>
		/// Holds the existing-document choice and the log file controls; it is made visible only in
		/// folder mode.
		/// </summary>
		private Panel pnlFolderModePrefs;


		private CheckBox cBoxImportTitleBlocks;

		private CheckBox cBoxRaiseNewEvents;

		private WizardTabPage tabPageComplete;

		private Label lblCompleting;

		private RadioButton rbtnAutoCADPID;

		/// <summary>
		/// The single importer object shared by every handler; the wizard owns it and disposes it
		/// when the form closes, or after the runner returns No.
		/// </summary>
		private AssemblyImporter asmImporter = new AssemblyImporter();



		public AssemblyImportWizard()
		{
			// The culture must be set before InitializeComponent and SetFormStrings read
			// resources, because resource lookups without an explicit culture use the current UI
			// culture.
			InitLocale();
			this.InitializeComponent();
		}

		/// <summary>
		/// Localizes the texts and picks a default log file. It reads the optional
		/// CalculateFileName flag, then shows the first page with Next disabled until an assembly
		/// type is chosen.
		/// </summary>
		private void AssemblyImportWizard_Load(object sender, EventArgs e)
		{
			SetFormStrings();
			string activeProduct = string.Empty;
			if (Shared.RegGetString(Registry.LocalMachine, "SOFTWARE\\Teldavio", "Active Product", ref activeProduct))
			{
				string productPathName = string.Empty;
				if (Shared.RegGetString(Registry.LocalMachine, $"SOFTWARE\\Teldavio\\{activeProduct.Trim()}\\CurrentVersion", "PathName", ref productPathName))
				{
					string fileName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
					// The default log file sits beside the product's PathName entry, e.g. PathName
					// "C:\Prod\App" and executable "PrileTro.exe" give "C:\Prod\PrileTro.log".
					this.asmImporter.LogFileName = Path.GetDirectoryName(productPathName) + "\\" + fileName + ".log";
					Stream s = null;
					try
					{
						// Opening in Append mode probes whether the location is writable, and
						// creates the file if it is missing; any failure leaves s null.
						s = File.Open(this.asmImporter.LogFileName, FileMode.Append);
					}
					catch
					{
					}
					if (s == null)
					{
						// Falls back to the temp folder when the product folder can't be opened
						// for writing.
						this.asmImporter.LogFileName = Path.GetTempPath() + fileName + ".log";
					}
					else
					{
						s.Close();
					}
				}
				int CalculateFileName = 0;
				// The flag is read per user; when it is missing or zero, UseOrgFileName keeps the
				// importer's default.
				if (Shared.RegGetDWord(Registry.CurrentUser, $"SOFTWARE\\Teldavio\\{activeProduct.Trim()}\\CurrentVersion\\AssemblyImport", "CalculateFileName", ref CalculateFileName) && CalculateFileName != 0)
				{
					this.asmImporter.UseOrgFileName = false;
				}
			}
			this.WizardControl1.MoveFirst();
			// The type radio handlers enable Next once a type is checked; OnWizPageChanged case 0
			// does the same when a type was already checked.
			this.WizardControl1.NextButton.Enabled = false;
		}

		/// <summary>
		/// Maps the product's registry Language value to a culture for this thread. It uppercases
		/// the value, parses it into MeridianLanguages and uses that member's string value as the
		/// culture name.
		/// </summary>
		private void InitLocale()
		{
			string activeProduct = string.Empty;
			if (Shared.RegGetString(Registry.LocalMachine, "SOFTWARE\\Teldavio", "Active Product", ref activeProduct))
			{
				string productLanguage = string.Empty;
				if (Shared.RegGetString(Registry.LocalMachine, $"SOFTWARE\\Teldavio\\{activeProduct.Trim()}\\CurrentVersion", "Language", ref productLanguage))
				{
					try
					{
						Shared.MeridianLanguages localValue = (Shared.MeridianLanguages)Enum.Parse(typeof(Shared.MeridianLanguages), productLanguage.ToUpper());
						Thread.CurrentThread.CurrentUICulture = new CultureInfo(StringEnum.GetStringValue(localValue));
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// CheckedChanged fires both on the button that loses the check and on the one that gains
		/// it. Testing Checked means only the newly chosen type reaches CheckIsNewType. The other
		/// type handlers below follow the same pattern.
		/// </summary>
		private void rbtnAutoCAD_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.AutoCAD);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		private void rbtnSheetSet_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.SheetSet);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		private void rbtnAutoCADEl_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.AutoCADEl);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		private void rbtnAutoCADPID_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.AutoCADPnID);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		private void rbtnInventor_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.Inventor);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		private void rbtnSolidWorks_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.SolidWorks);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		private void rbtnMicrostation_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton senderRadioButton) && senderRadioButton.Checked)
			{
				this.asmImporter.CheckIsNewType(AssemblyTypes.Microstation);
				this.WizardControl1.NextButton.Enabled = true;
			}
		}

		/// <summary>
		/// Switches between single-file and folder import and re-checks Next against the new mode.
		/// In folder mode the path must be an existing directory, otherwise an existing file.
		/// </summary>
		private void cBoxImportFolder_CheckedChanged(object sender, EventArgs e)
		{
			this.asmImporter.SetFolderMode(this.cBoxImportFolder.Checked);
			if (this.asmImporter.IsFolderMode(false))
			{
				this.lblSelectAsm.Text = Resources.Resources.Page2_lblMessage2;
				this.WizardControl1.NextButton.Enabled = Directory.Exists(this.tBoxAsm.Text);
			}
			else
			{
				this.lblSelectAsm.Text = Resources.Resources.Page2_lblMessage;
				this.WizardControl1.NextButton.Enabled = File.Exists(this.tBoxAsm.Text);
			}
		}

		private void tabPage1_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Setting tBoxAsm.Text from the dialog raises tBoxAsm_TextChanged, which re-validates the
		/// Next button.
		/// </summary>
		private void btnAsmBrowse_Click(object sender, EventArgs e)
		{
			if (this.asmImporter.IsFolderMode(false))
			{
				FolderBrowserDialog folderDlg = new FolderBrowserDialog();
				if (folderDlg.ShowDialog() == DialogResult.OK)
				{
					this.tBoxAsm.Text = folderDlg.SelectedPath;
				}
			}
			else
			{
				OpenFileDialog fileDlg = new OpenFileDialog();
				// The file filter comes from the importer, so it follows the type chosen on the
				// first page.
				fileDlg.Filter = this.asmImporter.AsmFilter;
				if (fileDlg.ShowDialog() == DialogResult.OK)
				{
					this.tBoxAsm.Text = fileDlg.FileName;
				}
			}
		}

		private void btnProjBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog fileDlg = new OpenFileDialog();
			fileDlg.Filter = "Inventor Project Files (*.ipj)|*.ipj";
			// Pre-selects the current project file in the dialog only if it still exists.
			if (File.Exists(this.tBoxProject.Text))
			{
				fileDlg.FileName = this.tBoxProject.Text;
			}
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				this.tBoxProject.Text = fileDlg.FileName;
			}
		}

		/// <summary>
		/// Keeps Next enabled only while the typed path exists in the current mode; an empty or
		/// partial path disables it.
		/// </summary>
		private void tBoxAsm_TextChanged(object sender, EventArgs e)
		{
			if (this.asmImporter.IsFolderMode(false))
			{
				this.WizardControl1.NextButton.Enabled = Directory.Exists(this.tBoxAsm.Text);
			}
			else
			{
				this.WizardControl1.NextButton.Enabled = File.Exists(this.tBoxAsm.Text);
			}
		}

		/// <summary>
		/// Lets the user pick a vault, authenticates against it through the link workspace and, on
		/// success, stores the vault and shows its display name. If LinkWorkSpace is null or the
		/// workspace doesn't expose IAMLinkWorkSpace15, authenticated stays false and nothing
		/// changes.
		/// </summary>
		private void btnSelVault_Click(object sender, EventArgs e)
		{
			IntPtr handle;
			try
			{
				using (BCOpenVaultDialog selVaultLinkDlg = new BCOpenVaultDialog())
				{
					selVaultLinkDlg.ShowDateTime = false;
					selVaultLinkDlg.ShowWorkPackages = true;
					if (selVaultLinkDlg.ShowDialog(this))
					{
						bool authenticated = false;
						AMLinkWorkSpace linkWorkSpace = this.asmImporter.LinkWorkSpace;
						if (linkWorkSpace != null)
						{
							handle = IntPtr.Zero;
							// The window handle is read through Invoke so it is taken on the
							// thread that owns the form.
							this.Invoke(new MethodInvoker(delegate
							{
								handle = Handle;
							}));
							// The workspace is allowed to show UI parented to this form only for
							// the authentication call; the finally block turns it back off.
							linkWorkSpace.EnableUI = handle.ToInt32();
							IAMLinkDocAddress2 address = null;
							try
							{
								address = (linkWorkSpace.CreateAMLinkObject(amlinkObjectType.amlinkObjectTypeDocAddress) as IAMLinkDocAddress2);
								if (address != null)
								{
									address.CompName = selVaultLinkDlg.SelectedVault.MachineName;
									address.DataStore = selVaultLinkDlg.SelectedVault.DataStoreName;
									address.Section = selVaultLinkDlg.SelectedVault.VaultName;
									IAMLinkWorkSpace15 ws15 = (linkWorkSpace as IAMLinkWorkSpace15);
									if (ws15 != null)
									{
										authenticated = ws15.AuthenticateVault(address as AMLinkDocAddress);
									}
								}
							}
							finally
							{
								// Runs even if authentication throws, so the UI flag is cleared
								// and the COM address object is released every time.
								linkWorkSpace.EnableUI = 0;
								if (address != null)
								{
									Shared.ReleaseComObject(address, true);
									address = null;
								}
							}
						}
						if (authenticated)
						{
							this.asmImporter.VaultLink = selVaultLinkDlg.SelectedVault;
							using (BCRepository selVault = selVaultLinkDlg.SelectedVault.CreateVault())
							{
								if (selVault != null)
								{
									using (BCServer selAmServer = selVault.AMServer)
									{
										WizardControl1.NextButton.Enabled = true;
										string wp = string.Empty;
										using (BCWorkPackage curWP = selVault.CurrentWorkPackage)
										{
											if (curWP != null)
											{
												wp = wp + "\\" + curWP.DisplayName;
											}
										}
										// The display text is "vault[\workpackage] <Page3_On>
										// \\server"; for example, vault "Projects", work package
										// "WP1" and server address "srv01" give "Projects\WP1
										// <Page3_On> \\srv01".
										this.asmImporter.VaultName = selVault.DisplayName + wp + " " + Resources.Resources.Page3_On + " \\\\" + selAmServer.Address;
										this.tBoxVault.Text = this.asmImporter.VaultName;
									}
								}
							}
						}
					}
				}
			}
			catch (COMException exCOM)
			{
				// COM failures keep their HRESULT as the error code; other exceptions are reported
				// with -1.
				Shared.ShowErrMsgAndStop(new NativeError
				{
					ErrCode = exCOM.ErrorCode,
					ErrDescription = exCOM.Message
				});
			}
			catch (Exception exGen)
			{
				Shared.ShowErrMsgAndStop(new NativeError
				{
					ErrCode = -1,
					ErrDescription = exGen.Message
				});
			}
			finally
			{
				// Visual styles are re-enabled for client and non-client areas whatever the
				// outcome of the dialog.
				Application.VisualStyleState = VisualStyleState.ClientAndNonClientAreasEnabled;
			}
		}

		/// <summary>
		/// Lets the user choose the log file path, starting from the folder in the text box when
		/// that folder exists.
		/// </summary>
		private void btnLogFile_Click(object sender, EventArgs e)
		{
			SaveFileDialog logfileDlg = new SaveFileDialog();
			logfileDlg.Title = Resources.Resources.Page4_LogFileDialogCaption;
			logfileDlg.Filter = "LOG Files (*.log)|*.log";
			string iniDir = string.Empty;
			try
			{
				// GetDirectoryName throws on a malformed path; the exception is swallowed so the
				// dialog opens at its default location.
				iniDir = Path.GetDirectoryName(this.tBoxLogFile.Text);
			}
			catch
			{
			}
			if (!string.IsNullOrEmpty(iniDir) && Directory.Exists(iniDir))
			{
				logfileDlg.InitialDirectory = iniDir;
			}
			logfileDlg.FileName = Path.GetFileName(this.tBoxLogFile.Text);
			if (logfileDlg.ShowDialog() == DialogResult.OK)
			{
				this.tBoxLogFile.Text = logfileDlg.FileName;
				// The importer's log path changes only when the dialog is confirmed.
				this.asmImporter.LogFileName = this.tBoxLogFile.Text;
			}
		}

		private void cBoxInvMigration_CheckedChanged(object sender, EventArgs e)
		{
			// The force option is only usable while migration is allowed.
			this.cBoxInvMigrForce.Enabled = this.cBoxInvMigration.Checked;
		}

		/// <summary>
		/// Runs when Next is pressed, with SelectedIndex still on the page being left. It validates
		/// that page and copies its inputs into the importer; setting eCancel.Cancel keeps the user
		/// on the page.
		/// </summary>
		protected override void OnWizMoveNext(WizardControl pWizard, WizardTabPage pTabPage, CancelEventArgs eCancel)
		{
			switch (pWizard.SelectedIndex)
			{
			case 0:
			{
				bool canContinue = true;
				string msg = string.Empty;
				// Only the SolidWorks and Inventor types need their application present; the other
				// types pass straight through.
				if (this.asmImporter.AsmType == AssemblyTypes.SolidWorks)
				{
					this.lblAction.Text = Resources.Resources.Page1_loadSolidWorks;
					if (!this.asmImporter.CheckSolidWorks())
					{
						msg = Resources.Resources.Page1_needSolidWorks;
						canContinue = false;
					}
				}
				else if (this.asmImporter.AsmType == AssemblyTypes.Inventor)
				{
					this.lblAction.Text = Resources.Resources.Page1_loadInventor;
					if (!this.asmImporter.CheckInventor(false))
					{
						msg = Resources.Resources.Page1_needInventor;
						canContinue = false;
					}
				}
				this.lblAction.Text = string.Empty;
				if (!canContinue)
				{
					MessageBox.Show(msg, Resources.Resources.MessageBox_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					eCancel.Cancel = true;
				}
				else
				{
					// The path boxes are cleared so a path chosen for a previous type is not
					// carried over to the next page.
					this.tBoxProject.Text = string.Empty;
					this.tBoxAsm.Text = string.Empty;
				}
				this.asmImporter.SetFolderMode(this.cBoxImportFolder.Checked);
				break;
			}
			case 1:
				this.asmImporter.SetFolderMode(this.cBoxImportFolder.Checked);
				if (this.asmImporter.IsFolderMode(false))
				{
					this.asmImporter.StartFolder = this.tBoxAsm.Text;
				}
				else
				{
					// In file mode the list is rebuilt from scratch with the one chosen file as
					// its only entry.
					this.asmImporter.ClearFileList();
					string fileName = Shared.CheckPath(this.tBoxAsm.Text, false);
					this.asmImporter.AddNewListEntry(fileName, Shared.startLevel, -1);
				}
				// The project file is used as the search path only when it exists on disk;
				// otherwise the search path is reset to empty.
				if (File.Exists(this.tBoxProject.Text))
				{
					this.asmImporter.AsmSearchPath = this.tBoxProject.Text;
				}
				else
				{
					this.asmImporter.AsmSearchPath = "";
				}
				break;
			case 2:
				if (this.asmImporter.VaultSelected)
				{
					using (BCNameSpace aNameSpace = new BCNameSpace())
					{
						if (aNameSpace != null)
						{
							using (BCRepository selVault = this.asmImporter.VaultLink.CreateVault())
							{
								// AMFS use comes from the namespace setting, but it is turned off
								// when the vault's path is not an existing directory from this
								// machine.
								this.asmImporter.UseAMFS = aNameSpace.GetUseAMFS(selVault);
								if (this.asmImporter.UseAMFS && !Directory.Exists(selVault.Path(true)))
								{
									this.asmImporter.UseAMFS = false;
								}
							}
						}
					}
					this.asmImporter.RootDir = Shared.CheckPath(this.tBoxRootDir.Text, true);
				}
				break;
			}
		}

		/// <summary>
		/// Runs when Back is pressed, with SelectedIndex on the page being left. Leaving the
		/// preferences page saves its controls so OnWizPageChanged case 3 can restore them.
		/// </summary>
		protected override void OnWizMoveBack(WizardControl pWizard, WizardTabPage pTabPage, CancelEventArgs eCancel)
		{
			switch (pWizard.SelectedIndex)
			{
			case 3:
				this.asmImporter.InventorMigrateAllow = this.cBoxInvMigration.Checked;
				Shared.allowInventorMigrate = this.asmImporter.InventorMigrateAllow;
				this.asmImporter.InventorMigrateForce = this.cBoxInvMigrForce.Checked;
				if (this.asmImporter.IsFolderMode(false))
				{
					if (this.rBtnSkip.Checked)
					{
						this.asmImporter.ExistingAction = ExistingDocAction.edaSkip;
					}
					else if (this.rbtnOverride.Checked)
					{
						this.asmImporter.ExistingAction = ExistingDocAction.edaOverride;
					}
					this.asmImporter.LogFileName = this.tBoxLogFile.Text;
				}
				this.asmImporter.RaiseNewObjectEvents = this.cBoxRaiseNewEvents.Checked;
				this.asmImporter.ImportTitleBlocks = this.cBoxImportTitleBlocks.Checked;
				break;
			case 4:
				// Undoes the disabling of Next that happens when the completion page is shown.
				this.WizardControl1.NextButton.Enabled = true;
				break;
			}
		}

		/// <summary>
		/// Runs after a page becomes current and prepares it from the importer's state.
		/// </summary>
		protected override void OnWizPageChanged(WizardControl pWizard, WizardTabPage pTabPage)
		{
			switch (pWizard.SelectedIndex)
			{
			case 0:
				// Shared state and the importer's lists are reset every time the first page is
				// shown, including after a Retry from the log list.
				Shared.InitShared();
				this.asmImporter.InitLists();
				// A button that is already checked raises no CheckedChanged when the page is
				// revisited, so Next is enabled here instead.
				if (grBoxAssemblyType.Controls.OfType<RadioButton>().FirstOrDefault((RadioButton radioButton) => radioButton.Checked) != null)
				{
					this.WizardControl1.NextButton.Enabled = true;
				}
				break;
			case 1:
				this.WizardControl1.NextButton.Enabled = false;
				// The project file controls apply only to the Inventor type, and the note applies
				// only to SolidWorks.
				if (this.asmImporter.AsmType == AssemblyTypes.Inventor)
				{
					this.lblSelectProject.Visible = true;
					this.tBoxProject.Visible = true;
					this.btnProjBrowse.Visible = true;
				}
				else
				{
					this.lblSelectProject.Visible = false;
					this.tBoxProject.Visible = false;
					this.btnProjBrowse.Visible = false;
				}
				if (this.asmImporter.AsmType == AssemblyTypes.SolidWorks)
				{
					this.lblAsmNote.Visible = true;
				}
				else
				{
					this.lblAsmNote.Visible = false;
				}
				if (this.asmImporter.IsFolderMode(false))
				{
					this.WizardControl1.NextButton.Enabled = Directory.Exists(this.tBoxAsm.Text);
				}
				else
				{
					this.WizardControl1.NextButton.Enabled = File.Exists(this.tBoxAsm.Text);
				}
				break;
			case 2:
				// The fields are cleared first. When a vault was chosen on an earlier visit, its
				// display text and root folder are rebuilt from the importer so the user can go
				// straight on.
				this.WizardControl1.NextButton.Enabled = false;
				this.tBoxVault.Text = string.Empty;
				this.tBoxRootDir.Text = string.Empty;
				if (this.asmImporter.VaultSelected)
				{
					try
					{
						this.WizardControl1.NextButton.Enabled = true;
						string wp = string.Empty;
						string machine = string.Empty;
						using (BCRepository selVault = this.asmImporter.VaultLink.CreateVault())
						{
							using (BCWorkPackage curWP = selVault.CurrentWorkPackage)
							{
								if (curWP != null)
								{
									wp = wp + "\\" + curWP.DisplayName;
								}
							}
							using (BCServer selAmServer = selVault.AMServer)
							{
								machine += selAmServer.Address;
							}
							this.asmImporter.VaultName = selVault.DisplayName + wp + " " + Resources.Resources.Page3_On + " \\\\" + machine;
							this.tBoxVault.Text = this.asmImporter.VaultName;
							this.tBoxRootDir.Text = this.asmImporter.RootDir;
						}
					}
					catch (COMException exCOM)
					{
						Shared.ShowErrMsgAndStop(new NativeError
						{
							ErrCode = exCOM.ErrorCode,
							ErrDescription = exCOM.Message
						});
					}
					catch (Exception exGen)
					{
						Shared.ShowErrMsgAndStop(new NativeError
						{
							ErrCode = -1,
							ErrDescription = exGen.Message
						});
					}
				}
				break;
			case 3:
				// Defaults the existing-document choice to Skip when neither option is set, for
				// example on the first visit.
				if (!this.rBtnSkip.Checked && !this.rbtnOverride.Checked)
				{
					this.rBtnSkip.Checked = true;
				}
				if (this.asmImporter.InventorMigrateAllow)
				{
					this.cBoxInvMigration.Checked = true;
				}
				else
				{
					this.cBoxInvMigration.Checked = false;
				}
				if (this.asmImporter.InventorMigrateForce)
				{
					this.cBoxInvMigrForce.Checked = true;
				}
				else
				{
					this.cBoxInvMigrForce.Checked = false;
				}
				if (this.asmImporter.RaiseNewObjectEvents)
				{
					this.cBoxRaiseNewEvents.Checked = true;
				}
				else
				{
					this.cBoxRaiseNewEvents.Checked = false;
				}
				if (this.asmImporter.ImportTitleBlocks)
				{
					this.cBoxImportTitleBlocks.Checked = true;
				}
				else
				{
					this.cBoxImportTitleBlocks.Checked = false;
				}
				// Migration options are shown only for the Inventor type, and the force option
				// stays disabled unless migration is allowed.
				if (this.asmImporter.AsmType == AssemblyTypes.Inventor)
				{
					this.cBoxInvMigration.Visible = true;
					this.cBoxInvMigrForce.Visible = true;
					this.cBoxInvMigrForce.Enabled = this.asmImporter.InventorMigrateAllow;
				}
				else
				{
					this.cBoxInvMigration.Visible = false;
					this.cBoxInvMigrForce.Visible = false;
				}
				if (this.asmImporter.IsFolderMode(false))
				{
					if (this.asmImporter.ExistingAction == ExistingDocAction.edaSkip)
					{
						this.rBtnSkip.Checked = true;
					}
					else if (this.asmImporter.ExistingAction == ExistingDocAction.edaOverride)
					{
						this.rbtnOverride.Checked = true;
					}
					this.tBoxLogFile.Text = this.asmImporter.LogFileName;
					this.pnlFolderModePrefs.Visible = true;
				}
				else
				{
					this.pnlFolderModePrefs.Visible = false;
				}
				break;
			case 4:
				// Commits the preferences as the completion page opens, because Finish is pressed
				// from this page.
				this.asmImporter.InventorMigrateAllow = this.cBoxInvMigration.Checked;
				Shared.allowInventorMigrate = this.asmImporter.InventorMigrateAllow;
				this.asmImporter.InventorMigrateForce = this.cBoxInvMigrForce.Checked;
				this.asmImporter.RaiseNewObjectEvents = this.cBoxRaiseNewEvents.Checked;
				this.asmImporter.ImportTitleBlocks = this.cBoxImportTitleBlocks.Checked;
				if (this.asmImporter.InventorMigrateAllow)
				{
					// Allowing migration overrides the AMFS choice made when leaving the vault
					// page.
					this.asmImporter.UseAMFS = false;
				}
				if (this.asmImporter.IsFolderMode(false) && !this.asmImporter.IsFolderMode(true))
				{
					if (this.rBtnSkip.Checked)
					{
						this.asmImporter.ExistingAction = ExistingDocAction.edaSkip;
					}
					else if (this.rbtnOverride.Checked)
					{
						this.asmImporter.ExistingAction = ExistingDocAction.edaOverride;
					}
					this.asmImporter.LogFileName = this.tBoxLogFile.Text;
				}
				this.WizardControl1.NextButton.Enabled = false;
				break;
			}
		}

		protected override void OnWizCancelled(WizardControl pWizardControl, CancelEventArgs e)
		{
		}

		protected override void OnWizFinished(WizardControl pWizardControl, CancelEventArgs e)
		{
			// The custom format gives day and month without leading zeros and a 24-hour time; "/"
			// is replaced by the current culture's date separator.
			this.asmImporter.StartTime = $"{DateTime.Now:d/M/yyyy HH:mm:ss}";
			LogList logList = new LogList(this.asmImporter);
			// Start and stop records are written to the log only in folder mode.
			if (this.asmImporter.IsFolderMode(false))
			{
				logList.WriteLogStart();
			}
			ImportRunner runner = new ImportRunner(logList, this.asmImporter);
			Hide();
			runner.StartPosition = FormStartPosition.CenterParent;
			DialogResult imResult = runner.ShowDialog(this);
			// Abort still goes on to show the log, marked as aborted. No disposes the importer,
			// runner and log and returns at once, so the wizard finishes without showing the log.
			if (imResult == DialogResult.Abort)
			{
				this.asmImporter.WasAborted = true;
			}
			else if (imResult == DialogResult.No)
			{
				this.asmImporter.Dispose();
				runner.Dispose();
				logList.Dispose();
				return;
			}
			runner.Dispose();
			this.asmImporter.EndTime = $"{DateTime.Now:d/M/yyyy HH:mm:ss}";
			if (this.asmImporter.IsFolderMode(false))
			{
				logList.WriteLogStop(this.asmImporter.WasAborted);
			}
			logList.StartPosition = FormStartPosition.CenterParent;
			DialogResult listResult = logList.ShowDialog(this);
			logList.Dispose();
			// Retry cancels the finish, clears the dialog result so the form stays open, and
			// restarts the wizard at the first page.
			if (listResult == DialogResult.Retry)
			{
				e.Cancel = true;
				base.DialogResult = DialogResult.None;
				this.WizardControl1.MoveFirst();
				Show();
			}
		}

		/// <summary>
		/// Replaces the designer's default texts with localized resource strings; it runs from
		/// Load, after the culture has been set. Tooltips are set for six of the type buttons.
		/// </summary>
		private void SetFormStrings()
		{
			Text = Resources.Resources.Wizard_Caption;
			WizardControl1.BackButton.Text = Resources.Resources.Wizard_btnBack;
			WizardControl1.NextButton.Text = Resources.Resources.Wizard_btnNext;
			WizardControl1.FinishButton.Text = Resources.Resources.Wizard_btnFinish;
			WizardControl1.CancelButton.Text = Resources.Resources.Wizard_btnCancel;
			tabPage1.Title = Resources.Resources.Page1_Title;
			lblMessage.Text = Resources.Resources.Page1_lblMessage;
			grBoxAssemblyType.Text = Resources.Resources.Page1_asmType;
			rbtnAutoCAD.Text = Resources.Resources.Page1_optAutoCAD;
			rbtnSheetSet.Text = Resources.Resources.Page1_optSheetSet;
			rbtnAutoCADEl.Text = Resources.Resources.Page1_optCADEl;
			rbtnInventor.Text = Resources.Resources.Page1_optInventor;
			rbtnSolidWorks.Text = Resources.Resources.Page1_optSolidWorks;
			rbtnMicrostation.Text = Resources.Resources.Page1_optMicrostation;
			rbtnAutoCADPID.Text = Resources.Resources.Page1_optCADPnID;
			tabPageAsm.Title = Resources.Resources.Page2_Title;
			lblSelectAsm.Text = Resources.Resources.Page2_lblMessage;
			btnAsmBrowse.Text = Resources.Resources.Page2_cmdBrowse;
			btnProjBrowse.Text = Resources.Resources.Page2_cmdPrjBrowse;
			cBoxImportFolder.Text = Resources.Resources.Page2_lblSelectFolder;
			lblAsmNote.Text = Resources.Resources.Page2_SldWorksNote;
			lblSelectProject.Text = Resources.Resources.Page2_lblPrjMessage;
			tabPageVault.Title = Resources.Resources.Page3_Title;
			label2.Text = Resources.Resources.Page3_Label2;
			lblTarget.Text = Resources.Resources.Page3_lblTarget;
			label3.Text = Resources.Resources.Page3_Label3;
			btnSelVault.Text = Resources.Resources.Page3_cmdBrowse;
			tabPagePrefs.Title = Resources.Resources.Page4_Title;
			lblPrefsMessage.Text = Resources.Resources.Page4_lblMessage;
			cBoxInvMigration.Text = Resources.Resources.Page4_chbxInvMigration;
			cBoxInvMigrForce.Text = Resources.Resources.Page4_chbxInvMigrForce;
			gBoxExistDocs.Text = Resources.Resources.Page4_grpExistingDocs;
			rBtnSkip.Text = Resources.Resources.Page4_rbtnSkip;
			rbtnOverride.Text = Resources.Resources.Page4_rbtnOverride;
			lblLogFile.Text = Resources.Resources.Page4_grpLogFile;
			btnLogFile.Text = Resources.Resources.Page4_cmdBrowseLog;
			tabPageComplete.Title = Resources.Resources.Page5_Title;
			lblCompleting.Text = Resources.Resources.Page5_lblMessage;
			ToolTip tt = new ToolTip();
			tt.SetToolTip(rbtnAutoCAD, Resources.Resources.Page1_optAutoCadToolTip);
			tt.SetToolTip(rbtnSheetSet, Resources.Resources.Page1_optSheetSetToolTip);
			tt.SetToolTip(rbtnAutoCADEl, Resources.Resources.Page1_optCADElToolTip);
			tt.SetToolTip(rbtnInventor, Resources.Resources.Page1_optInventorToolTip);
			tt.SetToolTip(rbtnSolidWorks, Resources.Resources.Page1_optSolidWorksToolTip);
			tt.SetToolTip(rbtnMicrostation, Resources.Resources.Page1_optMicrostationToolTip);
		}

		/// <summary>
		/// Disposes the importer whenever the form closes, however the wizard ended.
		/// </summary>
		private void AssemblyImportWizard_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.asmImporter != null)
			{
				this.asmImporter.Dispose();
			}
		}

		/// <summary>
		/// The designer container is disposed only on an explicit dispose, and before the base
		/// form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls and wires the event handlers used above. The
		/// SetChildIndex calls each move a page to the front, so the final child order is tabPage1,
		/// tabPageAsm, tabPageVault, tabPagePrefs, tabPageComplete, which matches the index cases 0
		/// to 4 in the navigation handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrileTro.AssemblyImportWizard));
			this.lblMessage = new System.Windows.Forms.Label();
			this.grBoxAssemblyType = new System.Windows.Forms.GroupBox();
			this.rbtnAutoCADPID = new System.Windows.Forms.RadioButton();
			this.rbtnMicrostation = new System.Windows.Forms.RadioButton();
			this.rbtnSolidWorks = new System.Windows.Forms.RadioButton();
			this.rbtnInventor = new System.Windows.Forms.RadioButton();
			this.rbtnAutoCADEl = new System.Windows.Forms.RadioButton();
			this.rbtnSheetSet = new System.Windows.Forms.RadioButton();
			this.rbtnAutoCAD = new System.Windows.Forms.RadioButton();
			this.lblAction = new System.Windows.Forms.Label();
			this.tabPageAsm = new WizardTab.WizardTabPage();
			this.btnProjBrowse = new System.Windows.Forms.Button();
			this.tBoxProject = new System.Windows.Forms.TextBox();
			this.lblSelectProject = new System.Windows.Forms.Label();
			this.btnAsmBrowse = new System.Windows.Forms.Button();
			this.cBoxImportFolder = new System.Windows.Forms.CheckBox();
			this.tBoxAsm = new System.Windows.Forms.TextBox();
			this.lblAsmNote = new System.Windows.Forms.Label();
			this.lblSelectAsm = new System.Windows.Forms.Label();
			this.tabPageVault = new WizardTab.WizardTabPage();
			this.tBoxRootDir = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnSelVault = new System.Windows.Forms.Button();
			this.tBoxVault = new System.Windows.Forms.TextBox();
			this.lblTarget = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tabPagePrefs = new WizardTab.WizardTabPage();
			this.cBoxImportTitleBlocks = new System.Windows.Forms.CheckBox();
			this.cBoxRaiseNewEvents = new System.Windows.Forms.CheckBox();
			this.pnlFolderModePrefs = new System.Windows.Forms.Panel();
			this.gBoxExistDocs = new System.Windows.Forms.GroupBox();
			this.rbtnOverride = new System.Windows.Forms.RadioButton();
			this.rBtnSkip = new System.Windows.Forms.RadioButton();
			this.tBoxLogFile = new System.Windows.Forms.TextBox();
			this.lblLogFile = new System.Windows.Forms.Label();
			this.btnLogFile = new System.Windows.Forms.Button();
			this.cBoxInvMigrForce = new System.Windows.Forms.CheckBox();
			this.cBoxInvMigration = new System.Windows.Forms.CheckBox();
			this.lblPrefsMessage = new System.Windows.Forms.Label();
			this.tabPageComplete = new WizardTab.WizardTabPage();
			this.lblCompleting = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.WizardLogo)).BeginInit();
			this.WizardControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.grBoxAssemblyType.SuspendLayout();
			this.tabPageAsm.SuspendLayout();
			this.tabPageVault.SuspendLayout();
			this.tabPagePrefs.SuspendLayout();
			this.pnlFolderModePrefs.SuspendLayout();
			this.gBoxExistDocs.SuspendLayout();
			this.tabPageComplete.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(342, 365);
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(262, 365);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(182, 365);
			// 
			// WizardLogo
			// 
			this.WizardLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("WizardLogo.BackgroundImage")));
			this.WizardLogo.Location = new System.Drawing.Point(406, 0);
			this.WizardLogo.Size = new System.Drawing.Size(104, 60);
			this.WizardLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			// 
			// WizardTitle
			// 
			this.WizardTitle.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.WizardTitle.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.WizardTitle.Size = new System.Drawing.Size(406, 60);
			this.WizardTitle.Text = "Browse...";
			// 
			// WizardControl1
			// 
			this.WizardControl1.Controls.Add(this.tabPageAsm);
			this.WizardControl1.Controls.Add(this.tabPageVault);
			this.WizardControl1.Controls.Add(this.tabPagePrefs);
			this.WizardControl1.Controls.Add(this.tabPageComplete);
			this.WizardControl1.Location = new System.Drawing.Point(-3, 58);
			this.WizardControl1.Size = new System.Drawing.Size(513, 299);
			this.WizardControl1.Controls.SetChildIndex(this.tabPageComplete, 0);
			this.WizardControl1.Controls.SetChildIndex(this.tabPagePrefs, 0);
			this.WizardControl1.Controls.SetChildIndex(this.tabPageVault, 0);
			this.WizardControl1.Controls.SetChildIndex(this.tabPageAsm, 0);
			this.WizardControl1.Controls.SetChildIndex(this.tabPage1, 0);
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage1.Controls.Add(this.lblAction);
			this.tabPage1.Controls.Add(this.grBoxAssemblyType);
			this.tabPage1.Controls.Add(this.lblMessage);
			this.tabPage1.Size = new System.Drawing.Size(505, 273);
			this.tabPage1.Text = "tabPageAsmType";
			this.tabPage1.Title = Resources.Resources.Page2_cmdPrjBrowse;
			this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
			// 
			// btnFinish
			// 
			this.btnFinish.Location = new System.Drawing.Point(422, 365);
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblMessage.Location = new System.Drawing.Point(18, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(460, 18);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Select the type of assembly you want to import:";
			// 
			// grBoxAssemblyType
			// 
			this.grBoxAssemblyType.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.grBoxAssemblyType.Controls.Add(this.rbtnAutoCADPID);
			this.grBoxAssemblyType.Controls.Add(this.rbtnMicrostation);
			this.grBoxAssemblyType.Controls.Add(this.rbtnSolidWorks);
			this.grBoxAssemblyType.Controls.Add(this.rbtnInventor);
			this.grBoxAssemblyType.Controls.Add(this.rbtnAutoCADEl);
			this.grBoxAssemblyType.Controls.Add(this.rbtnSheetSet);
			this.grBoxAssemblyType.Controls.Add(this.rbtnAutoCAD);
			this.grBoxAssemblyType.Location = new System.Drawing.Point(21, 33);
			this.grBoxAssemblyType.Name = "grBoxAssemblyType";
			this.grBoxAssemblyType.Size = new System.Drawing.Size(457, 175);
			this.grBoxAssemblyType.TabIndex = 1;
			this.grBoxAssemblyType.TabStop = false;
			this.grBoxAssemblyType.Text = "Assembly type";
			// 
			// rbtnAutoCADPID
			// 
			this.rbtnAutoCADPID.AutoSize = true;
			this.rbtnAutoCADPID.Location = new System.Drawing.Point(6, 81);
			this.rbtnAutoCADPID.Name = "rbtnAutoCADPID";
			this.rbtnAutoCADPID.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnAutoCADPID.Size = new System.Drawing.Size(136, 17);
			this.rbtnAutoCADPID.TabIndex = 6;
			this.rbtnAutoCADPID.TabStop = true;
			this.rbtnAutoCADPID.Text = "AutoCAD Plant 3D Project";
			this.rbtnAutoCADPID.UseVisualStyleBackColor = true;
			this.rbtnAutoCADPID.CheckedChanged += new System.EventHandler(this.rbtnAutoCADPID_CheckedChanged);
			// 
			// rbtnMicrostation
			// 
			this.rbtnMicrostation.AutoSize = true;
			this.rbtnMicrostation.Location = new System.Drawing.Point(6, 144);
			this.rbtnMicrostation.Name = "rbtnMicrostation";
			this.rbtnMicrostation.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnMicrostation.Size = new System.Drawing.Size(86, 17);
			this.rbtnMicrostation.TabIndex = 5;
			this.rbtnMicrostation.TabStop = true;
			this.rbtnMicrostation.Text = "Microstation";
			this.rbtnMicrostation.UseVisualStyleBackColor = true;
			this.rbtnMicrostation.CheckedChanged += new System.EventHandler(this.rbtnMicrostation_CheckedChanged);
			// 
			// rbtnSolidWorks
			// 
			this.rbtnSolidWorks.AutoSize = true;
			this.rbtnSolidWorks.Location = new System.Drawing.Point(6, 123);
			this.rbtnSolidWorks.Name = "rbtnSolidWorks";
			this.rbtnSolidWorks.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnSolidWorks.Size = new System.Drawing.Size(83, 17);
			this.rbtnSolidWorks.TabIndex = 4;
			this.rbtnSolidWorks.TabStop = true;
			this.rbtnSolidWorks.Text = "SolidWorks";
			this.rbtnSolidWorks.UseVisualStyleBackColor = true;
			this.rbtnSolidWorks.CheckedChanged += new System.EventHandler(this.rbtnSolidWorks_CheckedChanged);
			// 
			// rbtnInventor
			// 
			this.rbtnInventor.AutoSize = true;
			this.rbtnInventor.Location = new System.Drawing.Point(6, 102);
			this.rbtnInventor.Name = "rbtnInventor";
			this.rbtnInventor.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnInventor.Size = new System.Drawing.Size(116, 17);
			this.rbtnInventor.TabIndex = 3;
			this.rbtnInventor.TabStop = true;
			this.rbtnInventor.Text = "Autodesk Inventor";
			this.rbtnInventor.UseVisualStyleBackColor = true;
			this.rbtnInventor.CheckedChanged += new System.EventHandler(this.rbtnInventor_CheckedChanged);
			// 
			// rbtnAutoCADEl
			// 
			this.rbtnAutoCADEl.AutoSize = true;
			this.rbtnAutoCADEl.Location = new System.Drawing.Point(6, 60);
			this.rbtnAutoCADEl.Name = "rbtnAutoCADEl";
			this.rbtnAutoCADEl.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnAutoCADEl.Size = new System.Drawing.Size(155, 17);
			this.rbtnAutoCADEl.TabIndex = 2;
			this.rbtnAutoCADEl.TabStop = true;
			this.rbtnAutoCADEl.Text = "AutoCAD Electrical Project";
			this.rbtnAutoCADEl.UseVisualStyleBackColor = true;
			this.rbtnAutoCADEl.CheckedChanged += new System.EventHandler(this.rbtnAutoCADEl_CheckedChanged);
			// 
			// rbtnSheetSet
			// 
			this.rbtnSheetSet.AutoSize = true;
			this.rbtnSheetSet.Location = new System.Drawing.Point(6, 39);
			this.rbtnSheetSet.Name = "rbtnSheetSet";
			this.rbtnSheetSet.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnSheetSet.Size = new System.Drawing.Size(120, 17);
			this.rbtnSheetSet.TabIndex = 1;
			this.rbtnSheetSet.TabStop = true;
			this.rbtnSheetSet.Text = "AutoCAD SheetSet";
			this.rbtnSheetSet.UseVisualStyleBackColor = true;
			this.rbtnSheetSet.CheckedChanged += new System.EventHandler(this.rbtnSheetSet_CheckedChanged);
			// 
			// rbtnAutoCAD
			// 
			this.rbtnAutoCAD.AutoSize = true;
			this.rbtnAutoCAD.Location = new System.Drawing.Point(6, 18);
			this.rbtnAutoCAD.Name = "rbtnAutoCAD";
			this.rbtnAutoCAD.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rbtnAutoCAD.Size = new System.Drawing.Size(176, 17);
			this.rbtnAutoCAD.TabIndex = 0;
			this.rbtnAutoCAD.TabStop = true;
			this.rbtnAutoCAD.Text = "AutoCAD/Mechanical Desktop";
			this.rbtnAutoCAD.UseVisualStyleBackColor = true;
			this.rbtnAutoCAD.CheckedChanged += new System.EventHandler(this.rbtnAutoCAD_CheckedChanged);
			// 
			// lblAction
			// 
			this.lblAction.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblAction.AutoSize = true;
			this.lblAction.Location = new System.Drawing.Point(18, 208);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(0, 13);
			this.lblAction.TabIndex = 2;
			// 
			// tabPageAsm
			// 
			this.tabPageAsm.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageAsm.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPageAsm.Controls.Add(this.btnProjBrowse);
			this.tabPageAsm.Controls.Add(this.tBoxProject);
			this.tabPageAsm.Controls.Add(this.lblSelectProject);
			this.tabPageAsm.Controls.Add(this.btnAsmBrowse);
			this.tabPageAsm.Controls.Add(this.cBoxImportFolder);
			this.tabPageAsm.Controls.Add(this.tBoxAsm);
			this.tabPageAsm.Controls.Add(this.lblAsmNote);
			this.tabPageAsm.Controls.Add(this.lblSelectAsm);
			this.tabPageAsm.Location = new System.Drawing.Point(4, 22);
			this.tabPageAsm.Name = "tabPageAsm";
			this.tabPageAsm.Size = new System.Drawing.Size(505, 273);
			this.tabPageAsm.TabIndex = 1;
			this.tabPageAsm.Text = "tabPageAsm";
			this.tabPageAsm.Title = null;
			// 
			// btnProjBrowse
			// 
			this.btnProjBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnProjBrowse.Location = new System.Drawing.Point(403, 166);
			this.btnProjBrowse.Name = "btnProjBrowse";
			this.btnProjBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnProjBrowse.TabIndex = 7;
			this.btnProjBrowse.Text = "Browse...";
			this.btnProjBrowse.UseVisualStyleBackColor = true;
			this.btnProjBrowse.Visible = false;
			this.btnProjBrowse.Click += new System.EventHandler(this.btnProjBrowse_Click);
			// 
			// tBoxProject
			// 
			this.tBoxProject.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.tBoxProject.Location = new System.Drawing.Point(18, 140);
			this.tBoxProject.Name = "tBoxProject";
			this.tBoxProject.Size = new System.Drawing.Size(460, 20);
			this.tBoxProject.TabIndex = 6;
			this.tBoxProject.Visible = false;
			// 
			// lblSelectProject
			// 
			this.lblSelectProject.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblSelectProject.Location = new System.Drawing.Point(18, 124);
			this.lblSelectProject.Name = "lblSelectProject";
			this.lblSelectProject.Size = new System.Drawing.Size(460, 13);
			this.lblSelectProject.TabIndex = 5;
			this.lblSelectProject.Text = "Select a project file:";
			this.lblSelectProject.Visible = false;
			// 
			// btnAsmBrowse
			// 
			this.btnAsmBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnAsmBrowse.Location = new System.Drawing.Point(403, 54);
			this.btnAsmBrowse.Name = "btnAsmBrowse";
			this.btnAsmBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnAsmBrowse.TabIndex = 4;
			this.btnAsmBrowse.Text = "Browse...";
			this.btnAsmBrowse.UseVisualStyleBackColor = true;
			this.btnAsmBrowse.Click += new System.EventHandler(this.btnAsmBrowse_Click);
			// 
			// cBoxImportFolder
			// 
			this.cBoxImportFolder.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cBoxImportFolder.AutoSize = true;
			this.cBoxImportFolder.Location = new System.Drawing.Point(18, 54);
			this.cBoxImportFolder.Name = "cBoxImportFolder";
			this.cBoxImportFolder.Size = new System.Drawing.Size(87, 17);
			this.cBoxImportFolder.TabIndex = 3;
			this.cBoxImportFolder.Text = "Import Folder";
			this.cBoxImportFolder.UseVisualStyleBackColor = true;
			this.cBoxImportFolder.CheckedChanged += new System.EventHandler(this.cBoxImportFolder_CheckedChanged);
			// 
			// tBoxAsm
			// 
			this.tBoxAsm.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.tBoxAsm.Location = new System.Drawing.Point(18, 28);
			this.tBoxAsm.Name = "tBoxAsm";
			this.tBoxAsm.Size = new System.Drawing.Size(460, 20);
			this.tBoxAsm.TabIndex = 2;
			this.tBoxAsm.TextChanged += new System.EventHandler(this.tBoxAsm_TextChanged);
			// 
			// lblAsmNote
			// 
			this.lblAsmNote.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblAsmNote.Location = new System.Drawing.Point(18, 80);
			this.lblAsmNote.Name = "lblAsmNote";
			this.lblAsmNote.Size = new System.Drawing.Size(385, 30);
			this.lblAsmNote.TabIndex = 1;
			this.lblAsmNote.Text = "Note:";
			this.lblAsmNote.Visible = false;
			// 
			// lblSelectAsm
			// 
			this.lblSelectAsm.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblSelectAsm.Location = new System.Drawing.Point(18, 12);
			this.lblSelectAsm.Name = "lblSelectAsm";
			this.lblSelectAsm.Size = new System.Drawing.Size(460, 13);
			this.lblSelectAsm.TabIndex = 0;
			this.lblSelectAsm.Text = "Select the assembly to import:";
			// 
			// tabPageVault
			// 
			this.tabPageVault.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageVault.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPageVault.Controls.Add(this.tBoxRootDir);
			this.tabPageVault.Controls.Add(this.label3);
			this.tabPageVault.Controls.Add(this.btnSelVault);
			this.tabPageVault.Controls.Add(this.tBoxVault);
			this.tabPageVault.Controls.Add(this.lblTarget);
			this.tabPageVault.Controls.Add(this.label2);
			this.tabPageVault.Location = new System.Drawing.Point(4, 22);
			this.tabPageVault.Name = "tabPageVault";
			this.tabPageVault.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageVault.Size = new System.Drawing.Size(505, 273);
			this.tabPageVault.TabIndex = 2;
			this.tabPageVault.Text = "tabPageVault";
			this.tabPageVault.Title = null;
			// 
			// tBoxRootDir
			// 
			this.tBoxRootDir.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.tBoxRootDir.Location = new System.Drawing.Point(18, 179);
			this.tBoxRootDir.Name = "tBoxRootDir";
			this.tBoxRootDir.Size = new System.Drawing.Size(379, 20);
			this.tBoxRootDir.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.label3.Location = new System.Drawing.Point(18, 135);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(379, 41);
			this.label3.TabIndex = 4;
			// 
			// btnSelVault
			// 
			this.btnSelVault.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnSelVault.Location = new System.Drawing.Point(403, 88);
			this.btnSelVault.Name = "btnSelVault";
			this.btnSelVault.Size = new System.Drawing.Size(75, 23);
			this.btnSelVault.TabIndex = 3;
			this.btnSelVault.Text = "Select...";
			this.btnSelVault.UseVisualStyleBackColor = true;
			this.btnSelVault.Click += new System.EventHandler(this.btnSelVault_Click);
			// 
			// tBoxVault
			// 
			this.tBoxVault.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.tBoxVault.Location = new System.Drawing.Point(18, 91);
			this.tBoxVault.Name = "tBoxVault";
			this.tBoxVault.ReadOnly = true;
			this.tBoxVault.Size = new System.Drawing.Size(379, 20);
			this.tBoxVault.TabIndex = 2;
			// 
			// lblTarget
			// 
			this.lblTarget.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblTarget.Location = new System.Drawing.Point(18, 69);
			this.lblTarget.Name = "lblTarget";
			this.lblTarget.Size = new System.Drawing.Size(379, 18);
			this.lblTarget.TabIndex = 1;
			this.lblTarget.Text = "Target vault:";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.label2.Location = new System.Drawing.Point(18, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(460, 39);
			this.label2.TabIndex = 0;
			// 
			// tabPagePrefs
			// 
			this.tabPagePrefs.BackColor = System.Drawing.SystemColors.Control;
			this.tabPagePrefs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPagePrefs.Controls.Add(this.cBoxImportTitleBlocks);
			this.tabPagePrefs.Controls.Add(this.cBoxRaiseNewEvents);
			this.tabPagePrefs.Controls.Add(this.pnlFolderModePrefs);
			this.tabPagePrefs.Controls.Add(this.cBoxInvMigrForce);
			this.tabPagePrefs.Controls.Add(this.cBoxInvMigration);
			this.tabPagePrefs.Controls.Add(this.lblPrefsMessage);
			this.tabPagePrefs.Location = new System.Drawing.Point(4, 22);
			this.tabPagePrefs.Name = "tabPagePrefs";
			this.tabPagePrefs.Padding = new System.Windows.Forms.Padding(3);
			this.tabPagePrefs.Size = new System.Drawing.Size(505, 273);
			this.tabPagePrefs.TabIndex = 3;
			this.tabPagePrefs.Text = "tabPagePrefs";
			this.tabPagePrefs.Title = null;
			// 
			// cBoxImportTitleBlocks
			// 
			this.cBoxImportTitleBlocks.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cBoxImportTitleBlocks.Location = new System.Drawing.Point(18, 75);
			this.cBoxImportTitleBlocks.Name = "cBoxImportTitleBlocks";
			this.cBoxImportTitleBlocks.Size = new System.Drawing.Size(461, 24);
			this.cBoxImportTitleBlocks.TabIndex = 9;
			this.cBoxImportTitleBlocks.Text = "Import title blocks";
			this.cBoxImportTitleBlocks.UseVisualStyleBackColor = true;
			// 
			// cBoxRaiseNewEvents
			// 
			this.cBoxRaiseNewEvents.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cBoxRaiseNewEvents.Location = new System.Drawing.Point(18, 51);
			this.cBoxRaiseNewEvents.Name = "cBoxRaiseNewEvents";
			this.cBoxRaiseNewEvents.Size = new System.Drawing.Size(461, 24);
			this.cBoxRaiseNewEvents.TabIndex = 8;
			this.cBoxRaiseNewEvents.Text = "Raise new object events";
			this.cBoxRaiseNewEvents.UseVisualStyleBackColor = true;
			// 
			// pnlFolderModePrefs
			// 
			this.pnlFolderModePrefs.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.pnlFolderModePrefs.Controls.Add(this.gBoxExistDocs);
			this.pnlFolderModePrefs.Controls.Add(this.tBoxLogFile);
			this.pnlFolderModePrefs.Controls.Add(this.lblLogFile);
			this.pnlFolderModePrefs.Controls.Add(this.btnLogFile);
			this.pnlFolderModePrefs.Location = new System.Drawing.Point(1, 159);
			this.pnlFolderModePrefs.Name = "pnlFolderModePrefs";
			this.pnlFolderModePrefs.Size = new System.Drawing.Size(502, 107);
			this.pnlFolderModePrefs.TabIndex = 7;
			// 
			// gBoxExistDocs
			// 
			this.gBoxExistDocs.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.gBoxExistDocs.Controls.Add(this.rbtnOverride);
			this.gBoxExistDocs.Controls.Add(this.rBtnSkip);
			this.gBoxExistDocs.Location = new System.Drawing.Point(18, 3);
			this.gBoxExistDocs.Name = "gBoxExistDocs";
			this.gBoxExistDocs.Size = new System.Drawing.Size(460, 51);
			this.gBoxExistDocs.TabIndex = 3;
			this.gBoxExistDocs.TabStop = false;
			this.gBoxExistDocs.Text = "Existing documents";
			// 
			// rbtnOverride
			// 
			this.rbtnOverride.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
			this.rbtnOverride.Location = new System.Drawing.Point(236, 13);
			this.rbtnOverride.Name = "rbtnOverride";
			this.rbtnOverride.Size = new System.Drawing.Size(217, 32);
			this.rbtnOverride.TabIndex = 1;
			this.rbtnOverride.TabStop = true;
			this.rbtnOverride.Text = "Override";
			this.rbtnOverride.UseVisualStyleBackColor = true;
			// 
			// rBtnSkip
			// 
			this.rBtnSkip.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.rBtnSkip.Location = new System.Drawing.Point(6, 13);
			this.rBtnSkip.Name = "rBtnSkip";
			this.rBtnSkip.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.rBtnSkip.Size = new System.Drawing.Size(224, 32);
			this.rBtnSkip.TabIndex = 0;
			this.rBtnSkip.TabStop = true;
			this.rBtnSkip.Text = "Skip";
			this.rBtnSkip.UseVisualStyleBackColor = true;
			// 
			// tBoxLogFile
			// 
			this.tBoxLogFile.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.tBoxLogFile.Location = new System.Drawing.Point(18, 78);
			this.tBoxLogFile.Name = "tBoxLogFile";
			this.tBoxLogFile.Size = new System.Drawing.Size(375, 20);
			this.tBoxLogFile.TabIndex = 6;
			// 
			// lblLogFile
			// 
			this.lblLogFile.AutoSize = true;
			this.lblLogFile.Location = new System.Drawing.Point(18, 64);
			this.lblLogFile.Name = "lblLogFile";
			this.lblLogFile.Size = new System.Drawing.Size(47, 13);
			this.lblLogFile.TabIndex = 5;
			this.lblLogFile.Text = "Log File:";
			// 
			// btnLogFile
			// 
			this.btnLogFile.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
			this.btnLogFile.Location = new System.Drawing.Point(403, 76);
			this.btnLogFile.Name = "btnLogFile";
			this.btnLogFile.Size = new System.Drawing.Size(75, 23);
			this.btnLogFile.TabIndex = 4;
			this.btnLogFile.Text = "Browse";
			this.btnLogFile.UseVisualStyleBackColor = true;
			this.btnLogFile.Click += new System.EventHandler(this.btnLogFile_Click);
			// 
			// cBoxInvMigrForce
			// 
			this.cBoxInvMigrForce.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cBoxInvMigrForce.Location = new System.Drawing.Point(18, 123);
			this.cBoxInvMigrForce.Name = "cBoxInvMigrForce";
			this.cBoxInvMigrForce.Size = new System.Drawing.Size(461, 24);
			this.cBoxInvMigrForce.TabIndex = 2;
			this.cBoxInvMigrForce.Text = "Migrate all Inventor documents";
			this.cBoxInvMigrForce.UseVisualStyleBackColor = true;
			// 
			// cBoxInvMigration
			// 
			this.cBoxInvMigration.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cBoxInvMigration.Location = new System.Drawing.Point(18, 99);
			this.cBoxInvMigration.Name = "cBoxInvMigration";
			this.cBoxInvMigration.Size = new System.Drawing.Size(461, 24);
			this.cBoxInvMigration.TabIndex = 1;
			this.cBoxInvMigration.Text = "Allow migration Inventor documents";
			this.cBoxInvMigration.UseVisualStyleBackColor = true;
			this.cBoxInvMigration.CheckedChanged += new System.EventHandler(this.cBoxInvMigration_CheckedChanged);
			// 
			// lblPrefsMessage
			// 
			this.lblPrefsMessage.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblPrefsMessage.Location = new System.Drawing.Point(18, 12);
			this.lblPrefsMessage.Name = "lblPrefsMessage";
			this.lblPrefsMessage.Size = new System.Drawing.Size(460, 33);
			this.lblPrefsMessage.TabIndex = 0;
			// 
			// tabPageComplete
			// 
			this.tabPageComplete.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageComplete.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPageComplete.Controls.Add(this.lblCompleting);
			this.tabPageComplete.Location = new System.Drawing.Point(4, 22);
			this.tabPageComplete.Name = "tabPageComplete";
			this.tabPageComplete.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageComplete.Size = new System.Drawing.Size(505, 273);
			this.tabPageComplete.TabIndex = 4;
			this.tabPageComplete.Text = "tabPageComplete";
			this.tabPageComplete.Title = null;
			// 
			// lblCompleting
			// 
			this.lblCompleting.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblCompleting.Location = new System.Drawing.Point(18, 12);
			this.lblCompleting.Name = "lblCompleting";
			this.lblCompleting.Size = new System.Drawing.Size(458, 47);
			this.lblCompleting.TabIndex = 0;
			// 
			// AssemblyImportWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(510, 394);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(363, 364);
			this.Name = "AssemblyImportWizard";
			this.Text = "Assembly Import Wizard";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AssemblyImportWizard_FormClosing);
			this.Load += new System.EventHandler(this.AssemblyImportWizard_Load);
			((System.ComponentModel.ISupportInitialize)(this.WizardLogo)).EndInit();
			this.WizardControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.grBoxAssemblyType.ResumeLayout(false);
			this.grBoxAssemblyType.PerformLayout();
			this.tabPageAsm.ResumeLayout(false);
			this.tabPageAsm.PerformLayout();
			this.tabPageVault.ResumeLayout(false);
			this.tabPageVault.PerformLayout();
			this.tabPagePrefs.ResumeLayout(false);
			this.pnlFolderModePrefs.ResumeLayout(false);
			this.pnlFolderModePrefs.PerformLayout();
			this.gBoxExistDocs.ResumeLayout(false);
			this.tabPageComplete.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
