// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian.Server): the vault can't
// be had here, so this plain replacement does the vault's work on folders of this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BlueCieloECM.InnoCielo.Interop.AMEdm;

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
        internal BCServer(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }
    }

    public class BCWorkPackage : DisposableObject
    {
        internal BCWorkPackage(string name)
        {
            DisplayName = name;
            SetUnderlyingObject(new WorkIsolation(), typeof(IAMWorkIsolationMode2));
        }

        public string DisplayName { get; private set; }
    }

    /// <summary>
    /// One vault: a folder in VAULT_ROOT. It remembers the folders and documents made since the
    /// last Commit, which Rollback removes again.
    /// </summary>
    public class BCRepository : DisposableObject
    {
        private readonly List<string> mvarCreated = new List<string>();

        internal BCRepository(string vault)
        {
            if (string.IsNullOrEmpty(vault) || !Directory.Exists(VaultStore.VaultFolder(vault)))
                throw VaultStore.Error("The vault '" + vault + "' does not exist.");
            VaultName = vault;
            SetUnderlyingObject(new WorkIsolation(), typeof(IAMWorkIsolationMode2));
        }

        internal string VaultName { get; private set; }

        public string DisplayName { get { return VaultName; } }

        /// <summary>The vault's folder, or with fullPath false its name.</summary>
        public string Path(bool fullPath)
        {
            return fullPath ? VaultStore.VaultFolder(VaultName) : VaultName;
        }

        public BCServer AMServer { get { return new BCServer(System.Environment.MachineName); } }

        public BCWorkPackage CurrentWorkPackage
        {
            get
            {
                string name = System.Environment.GetEnvironmentVariable("VAULT_WORKPACKAGE");
                return string.IsNullOrEmpty(name) ? null : new BCWorkPackage(name);
            }
        }

        public BCFolder Root { get { return new BCFolder(this, "\\"); } }

        public BCEnvironment Environment { get { return new BCEnvironment(); } }

        /// <summary>A new empty document in the folder, with a name the vault makes up.</summary>
        public BCDocument ImportDocument(BCFolder folder, BCDocumentType docType, DocumentWorkflowFlags flags, object reserved)
        {
            if (folder == null || docType == null)
                throw new ArgumentNullException(folder == null ? "folder" : "docType");
            string name;
            int number = 1;
            while (VaultStore.FindChild(folder.LocalPath, name = "Document " + number) != null)
                number++;
            string vaultPath = VaultStore.ChildPath(folder.Path, name);
            File.WriteAllBytes(VaultStore.FilePath(VaultName, vaultPath), new byte[0]);
            Created(vaultPath);
            return new BCDocument(this, vaultPath);
        }

        public void Commit()
        {
            mvarCreated.Clear();
        }

        /// <summary>
        /// Rollback in this stub only removes the folders and documents made since the last Commit,
        /// including those renamed since then; renames, deletions, file types and releases done in
        /// that time stay, whereas a rollback of a vault transaction undoes all of the
        /// transaction's changes.
        /// </summary>
        public void Rollback()
        {
            for (int i = mvarCreated.Count - 1; i >= 0; i--)
            {
                string localPath = VaultStore.FilePath(VaultName, mvarCreated[i]);
                if (File.Exists(localPath))
                    File.Delete(localPath);
                else if (Directory.Exists(localPath))
                    Directory.Delete(localPath, true);
                VaultDocument.Removed(VaultName, mvarCreated[i]);
            }
            mvarCreated.Clear();
        }

        internal void Created(string vaultPath)
        {
            mvarCreated.Add(vaultPath);
        }

        internal void Moved(string oldPath, string newPath)
        {
            for (int i = 0; i < mvarCreated.Count; i++)
            {
                if (VaultStore.IsAtOrBelow(mvarCreated[i], oldPath))
                    mvarCreated[i] = newPath + mvarCreated[i].Substring(oldPath.Length);
            }
            VaultDocument.Moved(VaultName, oldPath, newPath);
        }
    }

    /// <summary>A folder or document; its ID is its vault path, such as \Projects\Sub\a.dwg.</summary>
    public class BCFSObject : DisposableObject
    {
        internal BCFSObject(BCRepository repository, string vaultPath)
        {
            Repository = repository;
            VaultPath = vaultPath;
        }

        internal BCRepository Repository { get; private set; }
        internal virtual string VaultPath { get; set; }
        internal string LocalPath { get { return VaultStore.FilePath(Repository.VaultName, VaultPath); } }

        public string ID { get { return VaultPath; } }
        public string Path { get { return VaultPath; } }

        /// <summary>Setting it renames the file or folder.</summary>
        public string DisplayName
        {
            get
            {
                return VaultPath == "\\" ? Repository.DisplayName : VaultStore.Name(VaultPath);
            }
            set
            {
                if (VaultPath == "\\" || string.IsNullOrEmpty(value) || value.IndexOfAny(new char[] { '\\', '/', '\0' }) >= 0)
                    throw VaultStore.Error("'" + value + "' is not a valid name.");
                if (value == DisplayName)
                    return;
                string oldLocal = LocalPath;
                string sibling = VaultStore.FindChild(System.IO.Path.GetDirectoryName(oldLocal), value);
                if (sibling != null && sibling != oldLocal)
                    throw VaultStore.Error("The name '" + value + "' is already in use.", VaultStore.NameInUse);
                string newPath = VaultStore.ChildPath(VaultStore.ParentPath(VaultPath), value);
                string newLocal = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(oldLocal), value);
                if (Directory.Exists(oldLocal))
                    Directory.Move(oldLocal, newLocal);
                else
                    File.Move(oldLocal, newLocal);
                string oldPath = VaultPath;
                Repository.Moved(oldPath, newPath);
                VaultPath = newPath;
            }
        }
    }

    public class BCFolder : BCFSObject
    {
        internal BCFolder(BCRepository repository, string vaultPath) : base(repository, vaultPath)
        {
        }

        /// <summary>A new folder in this one, with a name the vault makes up.</summary>
        public BCFolder NewFolder()
        {
            string name = "New Folder";
            for (int number = 2; VaultStore.FindChild(LocalPath, name) != null; number++)
                name = "New Folder (" + number + ")";
            string vaultPath = VaultStore.ChildPath(VaultPath, name);
            Directory.CreateDirectory(VaultStore.FilePath(Repository.VaultName, vaultPath));
            Repository.Created(vaultPath);
            return new BCFolder(Repository, vaultPath);
        }

        public BCFSObject FSObjectWithDisplayName(FSObjectKind kind, string name)
        {
            string child = VaultStore.FindChild(LocalPath, name);
            if (child == null)
                return null;
            string vaultPath = VaultStore.ChildPath(VaultPath, System.IO.Path.GetFileName(child));
            if (kind == FSObjectKind.Folder && Directory.Exists(child))
                return new BCFolder(Repository, vaultPath);
            if (kind == FSObjectKind.Document && File.Exists(child))
                return new BCDocument(Repository, vaultPath);
            return null;
        }

        public bool HasChildWithDisplayName(string name)
        {
            return VaultStore.FindChild(LocalPath, name) != null;
        }

        /// <summary>Deletes a child; a locked document can't be deleted.</summary>
        public void DeleteFSObjectWithID(string id)
        {
            string localPath = VaultStore.FilePath(Repository.VaultName, id);
            if (string.Compare(VaultStore.ParentPath(id), VaultPath, true) != 0 || !(File.Exists(localPath) || Directory.Exists(localPath)))
                throw VaultStore.Error("'" + id + "' is not in " + VaultPath + ".");
            if (File.Exists(localPath))
            {
                if (VaultDocument.Get(Repository.VaultName, id).Locked)
                    throw VaultStore.Error("'" + id + "' is locked.");
                File.Delete(localPath);
            }
            else
            {
                Directory.Delete(localPath, true);
            }
            VaultDocument.Removed(Repository.VaultName, id);
        }
    }

    public class BCVersionable
    {
        private readonly VaultDocument mvarDocument;

        internal BCVersionable(VaultDocument document)
        {
            mvarDocument = document;
        }

        /// <summary>Releases the document; a locked one can't be released.</summary>
        public void EndDraftVersion(EndDraftVersionFlags flags, string comment)
        {
            if (mvarDocument.Locked)
                throw VaultStore.Error("'" + mvarDocument.ID + "' is locked.");
            mvarDocument.Released = true;
        }
    }

    public class BCDocument : BCFSObject
    {
        internal BCDocument(BCRepository repository, string vaultPath) : base(repository, vaultPath)
        {
        }

        /// <summary>The document's state, kept for the vault file (see VaultDocument).</summary>
        internal VaultDocument Document { get; private set; }

        internal override string VaultPath
        {
            get
            {
                return Document.ID;
            }
            set
            {
                // A rename has already moved the document's state.
                if (Document == null)
                {
                    Document = VaultDocument.Get(Repository.VaultName, value);
                    SetUnderlyingObject(Document, typeof(AMDocument));
                }
            }
        }

        public bool CanDelete { get { return !Document.Locked; } }
        public BCFolder ParentFolder { get { return new BCFolder(Repository, VaultStore.ParentPath(VaultPath)); } }
        public string FileType { get { return Document.FileType; } set { Document.FileType = value; } }
        public BCVersionable Versionable { get { return new BCVersionable(Document); } }
    }

    public class BCDocumentType : DisposableObject
    {
        internal BCDocumentType(string name)
        {
            DisplayName = name;
        }

        public string DisplayName { get; private set; }
    }

    public class BCReadOnlyCollection<T>
    {
        private readonly List<string> mvarIDs;

        internal BCReadOnlyCollection(List<string> ids)
        {
            mvarIDs = ids;
        }

        public int Count { get { return mvarIDs.Count; } }
        public string GetRowAMID(int row) { return mvarIDs[row]; }
    }

    /// <summary>
    /// The vault's document types: one for each CAD kind the wizard imports, mapped from the
    /// extensions of its file filters; any other extension gets the default type.
    /// </summary>
    public class BCEnvironment : DisposableObject
    {
        private const string defaultType = "Document";

        /// <summary>
        /// Document types in this stub come from this fixed table, and GetDocumentType knows only
        /// these names and the default one, whereas a real vault takes its document types and their
        /// extension mappings from the vault's configuration.
        /// </summary>
        private static readonly string[][] mappedTypes =
        {
            new string[] { "AutoCAD Drawing", "dwg" },
            new string[] { "Inventor Document", "iam", "idw", "dwg", "ipn" },
            new string[] { "SolidWorks Document", "sldasm", "asm", "slddrw", "drw" },
            new string[] { "AutoCAD Sheet Set", "dst" },
            new string[] { "MicroStation Drawing", "dgn" },
            new string[] { "AutoCAD Electrical Project", "wdp" },
            new string[] { "AutoCAD Plant 3D Project", "xml" }
        };

        internal BCEnvironment()
        {
        }

        public BCReadOnlyCollection<BCDocumentType> GetMappedDocumentTypes(string extension)
        {
            string ext = extension.TrimStart('.');
            List<string> ids = mappedTypes.Where(type => type.Skip(1).Any(e => string.Compare(e, ext, true) == 0)).Select(type => type[0]).ToList();
            return new BCReadOnlyCollection<BCDocumentType>(ids);
        }

        public BCDocumentType GetDocumentType(string id)
        {
            if (id != defaultType && !mappedTypes.Any(type => type[0] == id))
                throw VaultStore.Error("There is no document type '" + id + "'.");
            return new BCDocumentType(id);
        }

        public BCDocumentType DefaultDocumentType { get { return new BCDocumentType(defaultType); } }
    }
}
