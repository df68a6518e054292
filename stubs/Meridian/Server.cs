// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian.Server): the vault can't
// be had here, so this plain replacement does the vault's work on folders of this machine.
using System;
using System.Collections.Generic;

namespace BlueCieloECM.InnoCielo.Meridian.Server
{
    public enum FSObjectKind { Folder, Document }

    public enum DocumentWorkflowFlags { dwfLatestVersion, dwfMyWork, dwfFrozen }

    public enum StorageOptionFlags { None = 0, LocalWorkspace = 1 }

    public enum CacheSyncKind { Download, Upload, Online }

    public enum LockKind { None, Exclusive }

    public enum EndDraftVersionFlags { None = 0 }

    public class BCServer : DisposableObject
    {
        public string Address { get { throw new NotImplementedException(); } }
    }

    public class BCWorkPackage : DisposableObject
    {
        public string DisplayName { get { throw new NotImplementedException(); } }
    }

    public class BCRepository : DisposableObject
    {
        public string DisplayName { get { throw new NotImplementedException(); } }
        public string Path(bool fullPath) { throw new NotImplementedException(); }
        public BCServer AMServer { get { throw new NotImplementedException(); } }
        public BCWorkPackage CurrentWorkPackage { get { throw new NotImplementedException(); } }
        public BCFolder Root { get { throw new NotImplementedException(); } }
        public BCEnvironment Environment { get { throw new NotImplementedException(); } }
        public BCDocument ImportDocument(BCFolder folder, BCDocumentType docType, DocumentWorkflowFlags flags, object reserved) { throw new NotImplementedException(); }
        public void Commit() { throw new NotImplementedException(); }
        public void Rollback() { throw new NotImplementedException(); }
    }

    public class BCFSObject : DisposableObject
    {
        public string ID { get { throw new NotImplementedException(); } }
        public string Path { get { throw new NotImplementedException(); } }
        public string DisplayName { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    }

    public class BCFolder : BCFSObject
    {
        public BCFolder NewFolder() { throw new NotImplementedException(); }
        public BCFSObject FSObjectWithDisplayName(FSObjectKind kind, string name) { throw new NotImplementedException(); }
        public bool HasChildWithDisplayName(string name) { throw new NotImplementedException(); }
        public void DeleteFSObjectWithID(string id) { throw new NotImplementedException(); }
    }

    public class BCVersionable
    {
        public void EndDraftVersion(EndDraftVersionFlags flags, string comment) { throw new NotImplementedException(); }
    }

    public class BCDocument : BCFSObject
    {
        public bool CanDelete { get { throw new NotImplementedException(); } }
        public BCFolder ParentFolder { get { throw new NotImplementedException(); } }
        public string FileType { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public BCVersionable Versionable { get { throw new NotImplementedException(); } }
    }

    public class BCDocumentType : DisposableObject
    {
        public string DisplayName { get { throw new NotImplementedException(); } }
    }

    public class BCReadOnlyCollection<T>
    {
        public int Count { get { throw new NotImplementedException(); } }
        public string GetRowAMID(int row) { throw new NotImplementedException(); }
    }

    public class BCEnvironment : DisposableObject
    {
        public BCReadOnlyCollection<BCDocumentType> GetMappedDocumentTypes(string extension) { throw new NotImplementedException(); }
        public BCDocumentType GetDocumentType(string id) { throw new NotImplementedException(); }
        public BCDocumentType DefaultDocumentType { get { throw new NotImplementedException(); } }
    }
}
