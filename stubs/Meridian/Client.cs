// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian.Client): the vault can't
// be had here, so this plain replacement does the vault's work on folders of this machine.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BlueCieloECM.InnoCielo.Interop.AMEdmUI;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace BlueCieloECM.InnoCielo.Meridian.Client
{
    public class BCVaultLink : DisposableObject
    {
        internal BCVaultLink(string machineName, string dataStoreName, string vaultName)
        {
            MachineName = machineName;
            DataStoreName = dataStoreName;
            VaultName = vaultName;
        }

        public string MachineName { get; private set; }
        public string DataStoreName { get; private set; }
        public string VaultName { get; private set; }

        /// <summary>Opens the vault; only the vaults of this machine can be reached.</summary>
        public BCRepository CreateVault()
        {
            if (string.Compare(MachineName, Environment.MachineName, true) != 0)
                throw VaultStore.Error("The server '" + MachineName + "' can't be reached.");
            return new BCRepository(VaultName);
        }
    }

    /// <summary>Lists the vault folders of VAULT_ROOT (not hidden ones) to choose from.</summary>
    public class BCOpenVaultDialog : IDisposable
    {
        public bool ShowDateTime { get; set; }
        public bool ShowWorkPackages { get; set; }
        public BCVaultLink SelectedVault { get; private set; }

        public bool ShowDialog(IWin32Window owner)
        {
            string[] vaults = new DirectoryInfo(VaultStore.Root).GetDirectories()
                .Where(dir => !dir.Name.StartsWith(".") && (dir.Attributes & FileAttributes.Hidden) == 0)
                .Select(dir => dir.Name).OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToArray();
            using (Form form = new Form())
            {
                ListBox listVaults = new ListBox();
                Button btnOK = new Button();
                Button btnCancel = new Button();
                listVaults.SetBounds(12, 12, 260, 160);
                listVaults.Items.AddRange(vaults);
                listVaults.SelectedIndexChanged += (sender, e) => btnOK.Enabled = listVaults.SelectedIndex >= 0;
                listVaults.DoubleClick += (sender, e) => { if (listVaults.SelectedIndex >= 0) form.DialogResult = DialogResult.OK; };
                btnOK.SetBounds(116, 184, 75, 23);
                btnOK.Text = "OK";
                btnOK.Enabled = false;
                btnOK.DialogResult = DialogResult.OK;
                btnCancel.SetBounds(197, 184, 75, 23);
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                form.Text = "Select Vault";
                form.ClientSize = new Size(284, 219);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.AcceptButton = btnOK;
                form.CancelButton = btnCancel;
                form.Controls.AddRange(new Control[] { listVaults, btnOK, btnCancel });
                if (form.ShowDialog(owner) != DialogResult.OK || listVaults.SelectedIndex < 0)
                    return false;
                string vault = (string)listVaults.SelectedItem;
                SelectedVault = new BCVaultLink(Environment.MachineName, vault, vault);
                return true;
            }
        }

        public void Dispose()
        {
        }
    }

    public class BCNameSpace : DisposableObject
    {
        /// <summary>VAULT_AMFS=1: the vault offers online file access.</summary>
        public bool GetUseAMFS(BCRepository repository)
        {
            return Environment.GetEnvironmentVariable("VAULT_AMFS") == "1";
        }

        /// <summary>
        /// The document whose workspace copy or vault file is the local path, or null. A null
        /// repository is set to the document's vault; a given one must be that vault.
        /// </summary>
        public BCDocument DocumentFromPath(string path, ref BCRepository repository)
        {
            string vault = null;
            string vaultPath = null;
            if (string.IsNullOrEmpty(path) || !VaultStore.ParseLocalPath(path, ref vault, ref vaultPath))
                return null;
            if (!File.Exists(VaultStore.FilePath(vault, vaultPath)))
                return null;
            if (repository == null)
                repository = new BCRepository(vault);
            else if (string.Compare(repository.VaultName, vault, true) != 0)
                return null;
            return new BCDocument(repository, vaultPath);
        }
    }

    public class BCServiceProvider : DisposableObject
    {
        private readonly Dictionary<Guid, object> mvarServices = new Dictionary<Guid, object>();

        public BCServiceProvider(BCRepository repository)
        {
            Repository = repository;
        }

        internal BCRepository Repository { get; private set; }

        public object this[Guid service]
        {
            get
            {
                object value;
                return mvarServices.TryGetValue(service, out value) ? value : null;
            }
            set
            {
                mvarServices[service] = value;
            }
        }
    }

    /// <summary>The vault's naming rule and new-object step for a folder or document.</summary>
    public class BCObjectExtender : DisposableObject
    {
        private readonly BCFSObject mvarFSObject;
        private readonly BCServiceProvider mvarProvider;

        public BCObjectExtender(BCFSObject fsObject, BCServiceProvider provider) : this(fsObject, provider, null)
        {
        }

        public BCObjectExtender(BCFSObject fsObject, BCServiceProvider provider, IWin32Window owner)
        {
            mvarFSObject = fsObject;
            mvarProvider = provider;
        }

        /// <summary>
        /// VAULT_FILENAME_RULE formatted with the imported file's name without extension, the file
        /// being the one the import host names; without a rule or a file the result is empty.
        /// </summary>
        public string CalculateFileName()
        {
            string rule = Environment.GetEnvironmentVariable("VAULT_FILENAME_RULE");
            IAMImportHost host = mvarProvider[typeof(IAMImportHost).GUID] as IAMImportHost;
            if (string.IsNullOrEmpty(rule) || host == null || string.IsNullOrEmpty(host.File))
                return string.Empty;
            string name = host.File.Substring(host.File.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            return string.Format(rule, Path.GetFileNameWithoutExtension(name));
        }

        /// <summary>With no UI here the new object keeps the name given.</summary>
        public void RunNewWizard(string name)
        {
            mvarFSObject.DisplayName = name;
        }
    }

    /// <summary>
    /// Moves a document's content between its vault file and its copy in the local workspace
    /// (VAULT_WORKSPACE\vault\vault path), and locks it.
    /// </summary>
    public class BCDocumentUI : DisposableObject
    {
        private readonly BCDocument mvarDocument;

        public BCDocumentUI(BCDocument document)
        {
            mvarDocument = document;
        }

        public StorageOptionFlags Options { get; set; }

        /// <summary>Download: the workspace copy, fetched now; Online: the vault file itself.</summary>
        public string Location(CacheSyncKind kind)
        {
            if (kind == CacheSyncKind.Online)
                return mvarDocument.LocalPath;
            if (kind != CacheSyncKind.Download)
                throw new ArgumentException("A location is downloaded or online.", "kind");
            Sync(CacheSyncKind.Download);
            return mvarDocument.Document.WorkspacePath;
        }

        public void Sync(CacheSyncKind kind)
        {
            string workspacePath = mvarDocument.Document.WorkspacePath;
            if (kind == CacheSyncKind.Download)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(workspacePath));
                File.Copy(mvarDocument.LocalPath, workspacePath, true);
            }
            else if (kind == CacheSyncKind.Upload)
            {
                File.Copy(workspacePath, mvarDocument.LocalPath, true);
            }
        }

        public void SetLock(LockKind kind)
        {
            mvarDocument.Document.Locked = kind == LockKind.Exclusive;
        }

        public void LoadFromFile(string path)
        {
            File.Copy(path, mvarDocument.LocalPath, true);
        }
    }
}
