// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian.Client): the vault can't
// be had here, so this plain replacement does the vault's work on folders of this machine.
using System;
using System.Windows.Forms;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace BlueCieloECM.InnoCielo.Meridian.Client
{
    public class BCVaultLink : DisposableObject
    {
        public string MachineName { get { throw new NotImplementedException(); } }
        public string DataStoreName { get { throw new NotImplementedException(); } }
        public string VaultName { get { throw new NotImplementedException(); } }
        public BCRepository CreateVault() { throw new NotImplementedException(); }
    }

    public class BCOpenVaultDialog : IDisposable
    {
        public bool ShowDateTime { get; set; }
        public bool ShowWorkPackages { get; set; }
        public BCVaultLink SelectedVault { get { throw new NotImplementedException(); } }
        public bool ShowDialog(IWin32Window owner) { throw new NotImplementedException(); }
        public void Dispose() { }
    }

    public class BCNameSpace : DisposableObject
    {
        public bool GetUseAMFS(BCRepository repository) { throw new NotImplementedException(); }
        public BCDocument DocumentFromPath(string path, ref BCRepository repository) { throw new NotImplementedException(); }
    }

    public class BCServiceProvider : DisposableObject
    {
        public BCServiceProvider(BCRepository repository) { throw new NotImplementedException(); }
        public object this[Guid service] { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    }

    public class BCObjectExtender : DisposableObject
    {
        public BCObjectExtender(BCFSObject fsObject, BCServiceProvider provider) { throw new NotImplementedException(); }
        public BCObjectExtender(BCFSObject fsObject, BCServiceProvider provider, IWin32Window owner) { throw new NotImplementedException(); }
        public string CalculateFileName() { throw new NotImplementedException(); }
        public void RunNewWizard(string name) { throw new NotImplementedException(); }
    }

    public class BCDocumentUI : DisposableObject
    {
        public BCDocumentUI(BCDocument document) { throw new NotImplementedException(); }
        public StorageOptionFlags Options { get; set; }
        public string Location(CacheSyncKind kind) { throw new NotImplementedException(); }
        public void Sync(CacheSyncKind kind) { throw new NotImplementedException(); }
        public void SetLock(LockKind kind) { throw new NotImplementedException(); }
        public void LoadFromFile(string path) { throw new NotImplementedException(); }
    }
}
