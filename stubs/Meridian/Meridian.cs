// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian): the vault can't be had
// here, so this plain replacement does the vault's work on folders of this machine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BlueCieloECM.InnoCielo.Interop.AMEdm;

namespace BlueCieloECM.InnoCielo.Meridian
{
    public class DisposableObject : IDisposable
    {
        private object mvarUnderlyingObject;

        /// <summary>A transparent proxy whose ComInterceptor holds the vault's own object.</summary>
        public object UnderlyingObject { get { return mvarUnderlyingObject; } }

        protected void SetUnderlyingObject(object target, Type type)
        {
            mvarUnderlyingObject = new ComInterceptor(target, type).GetTransparentProxy();
        }

        public virtual void Dispose()
        {
        }
    }

    public class ComInterceptor : RealProxy
    {
        public ComInterceptor(object target, Type type) : base(type)
        {
            TargetObject = target;
        }

        public object TargetObject { get; private set; }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            try
            {
                object result = call.MethodBase.Invoke(TargetObject, call.Args);
                return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
        }
    }

    public static class Utils
    {
        public static T QueryInterface<T>(object comObject) where T : class
        {
            if (comObject != null && RemotingServices.IsTransparentProxy(comObject))
            {
                ComInterceptor interceptor = RemotingServices.GetRealProxy(comObject) as ComInterceptor;
                if (interceptor != null)
                    return interceptor.TargetObject as T;
            }
            return comObject as T;
        }
    }

    public class Win32NativeMethods
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// There is no Windows shell here, so every type is one the shell has no name for: the
        /// type name is empty, as the shell leaves it for an unregistered extension.
        /// </summary>
        public static IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags)
        {
            psfi.szDisplayName = pszPath;
            psfi.szTypeName = string.Empty;
            psfi.dwAttributes = dwFileAttributes;
            return new IntPtr(1);
        }
    }

    /// <summary>
    /// Where the vaults live: one folder per vault in VAULT_ROOT, the local workspace in
    /// VAULT_WORKSPACE. The settings are read at each use.
    /// </summary>
    internal static class VaultStore
    {
        /// <summary>The error code of a rename to a name that is in use.</summary>
        public const int NameInUse = -2147213281;

        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("VAULT_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "vaults");
                root = FullPath(root);
                Directory.CreateDirectory(root);
                return root;
            }
        }

        public static string Workspace
        {
            get
            {
                string workspace = Environment.GetEnvironmentVariable("VAULT_WORKSPACE");
                if (string.IsNullOrEmpty(workspace))
                    return Root + ".workspace";
                return FullPath(workspace);
            }
        }

        /// <summary>A full local path; backslashes count as separators.</summary>
        public static string FullPath(string path)
        {
            return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar)).TrimEnd(Path.DirectorySeparatorChar);
        }

        public static string VaultFolder(string vault)
        {
            return Path.Combine(Root, vault);
        }

        /// <summary>The vault file or folder of a vault path such as \Projects\Sub\a.dwg.</summary>
        public static string FilePath(string vault, string vaultPath)
        {
            return Combine(VaultFolder(vault), vaultPath);
        }

        public static string WorkspacePath(string vault, string vaultPath)
        {
            return Combine(Path.Combine(Workspace, vault), vaultPath);
        }

        private static string Combine(string folder, string vaultPath)
        {
            foreach (string part in vaultPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                folder = Path.Combine(folder, part);
            return folder;
        }

        /// <summary>The child of a local folder with the name, compared case-insensitively, or null.</summary>
        public static string FindChild(string folder, string name)
        {
            if (!Directory.Exists(folder))
                return null;
            return Directory.EnumerateFileSystemEntries(folder).FirstOrDefault(entry => string.Compare(Path.GetFileName(entry), name, true) == 0);
        }

        /// <summary>
        /// Splits a local path (a vault file or its workspace copy) into its vault and the vault
        /// path of the entry that exists there, names matched case-insensitively. False when the
        /// path is in no vault or names nothing that exists.
        /// </summary>
        public static bool ParseLocalPath(string localPath, ref string vault, ref string vaultPath)
        {
            string full = FullPath(localPath);
            foreach (string baseFolder in new string[] { Workspace, Root })
            {
                string prefix = baseFolder + Path.DirectorySeparatorChar;
                if (!full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                string[] parts = full.Substring(prefix.Length).Split(Path.DirectorySeparatorChar);
                string current = FindChild(Root, parts[0]);
                if (current == null || !Directory.Exists(current))
                    return false;
                vault = Path.GetFileName(current);
                vaultPath = string.Empty;
                for (int i = 1; i < parts.Length; i++)
                {
                    current = FindChild(current, parts[i]);
                    if (current == null)
                        return false;
                    vaultPath += "\\" + Path.GetFileName(current);
                }
                return true;
            }
            return false;
        }

        public static string ParentPath(string vaultPath)
        {
            int sepPos = vaultPath.LastIndexOf('\\');
            return sepPos <= 0 ? "\\" : vaultPath.Substring(0, sepPos);
        }

        public static string ChildPath(string folderPath, string name)
        {
            return folderPath.TrimEnd('\\') + "\\" + name;
        }

        public static string Name(string vaultPath)
        {
            return vaultPath.Substring(vaultPath.LastIndexOf('\\') + 1);
        }

        /// <summary>True for the path itself or a path below it.</summary>
        public static bool IsAtOrBelow(string vaultPath, string folderPath)
        {
            return string.Compare(vaultPath, folderPath, true) == 0 || vaultPath.StartsWith(folderPath.TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase);
        }

        public static COMException Error(string message, int errorCode = unchecked((int)0x80004005))
        {
            return new COMException(message, errorCode);
        }
    }

    /// <summary>
    /// The vault's own object for one document. One per vault document, kept for the life of the
    /// process, so the state set on it (lock, release, references, properties) is found again.
    /// The vault keeps that state in its state file, &lt;vault folder&gt;.documents: read when the
    /// vault's documents are first asked for, written at each change. One block per document: its
    /// vault path, then the lines locked, released, type &lt;name&gt;, ref &lt;vault path&gt; and
    /// prop &lt;field&gt;=&lt;value&gt;, then a blank line.
    /// </summary>
    internal class VaultDocument : AMDocument
    {
        private static readonly List<VaultDocument> documents = new List<VaultDocument>();
        private static readonly HashSet<string> loadedVaults = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static bool loading;
        private readonly string mvarVaultFolder;
        private bool mvarLocked;
        private bool mvarReleased;
        private string mvarFileType = string.Empty;

        private VaultDocument(string vaultFolder, string vaultPath)
        {
            mvarVaultFolder = vaultFolder;
            ID = vaultPath;
            ObservableCollection<string> references = new ObservableCollection<string>();
            references.CollectionChanged += (sender, e) => Save(mvarVaultFolder);
            References = references;
            Properties = new PropertyTable(this);
        }

        public string ID { get; private set; }
        public string VaultName { get { return Path.GetFileName(mvarVaultFolder); } }
        public IList<string> References { get; private set; }
        public IDictionary<string, string> Properties { get; private set; }
        public bool Locked { get { return mvarLocked; } set { mvarLocked = value; Save(mvarVaultFolder); } }
        public bool Released { get { return mvarReleased; } set { mvarReleased = value; Save(mvarVaultFolder); } }
        public string FileType { get { return mvarFileType; } set { mvarFileType = value; Save(mvarVaultFolder); } }

        public string WorkspacePath { get { return VaultStore.WorkspacePath(VaultName, ID); } }

        public static VaultDocument Get(string vault, string vaultPath)
        {
            string vaultFolder = Load(vault);
            VaultDocument document = documents.Find(doc => doc.IsAtOrBelow(vaultFolder, vaultPath) && doc.ID.Length == vaultPath.Length);
            if (document == null)
            {
                document = new VaultDocument(vaultFolder, vaultPath);
                documents.Add(document);
            }
            return document;
        }

        /// <summary>Follows a rename of the document or of a folder above it.</summary>
        public static void Moved(string vault, string oldPath, string newPath)
        {
            string vaultFolder = Load(vault);
            foreach (VaultDocument doc in documents.Where(doc => doc.IsAtOrBelow(vaultFolder, oldPath)))
                doc.ID = newPath + doc.ID.Substring(oldPath.Length);
            Save(vaultFolder);
        }

        public static void Removed(string vault, string vaultPath)
        {
            string vaultFolder = Load(vault);
            documents.RemoveAll(doc => doc.IsAtOrBelow(vaultFolder, vaultPath));
            Save(vaultFolder);
        }

        private bool IsAtOrBelow(string vaultFolder, string vaultPath)
        {
            return string.Compare(mvarVaultFolder, vaultFolder, true) == 0 && VaultStore.IsAtOrBelow(ID, vaultPath);
        }

        private static string StateFile(string vaultFolder)
        {
            return vaultFolder + ".documents";
        }

        /// <summary>The vault's folder; the first time, the vault's documents are read from its state file.</summary>
        private static string Load(string vault)
        {
            string vaultFolder = VaultStore.VaultFolder(vault);
            if (!loadedVaults.Add(vaultFolder) || !File.Exists(StateFile(vaultFolder)))
                return vaultFolder;
            loading = true;
            try
            {
                VaultDocument document = null;
                foreach (string line in File.ReadAllLines(StateFile(vaultFolder)))
                {
                    int eq = line.IndexOf('=');
                    if (line.StartsWith("\\"))
                        documents.Add(document = new VaultDocument(vaultFolder, line));
                    else if (document == null)
                        continue;
                    else if (line == "locked")
                        document.Locked = true;
                    else if (line == "released")
                        document.Released = true;
                    else if (line.StartsWith("type "))
                        document.FileType = line.Substring(5);
                    else if (line.StartsWith("ref "))
                        document.References.Add(line.Substring(4));
                    else if (line.StartsWith("prop ") && eq > 5)
                        document.Properties[line.Substring(5, eq - 5)] = line.Substring(eq + 1);
                }
            }
            finally
            {
                loading = false;
            }
            return vaultFolder;
        }

        private static void Save(string vaultFolder)
        {
            if (loading)
                return;
            List<string> lines = new List<string>();
            foreach (VaultDocument doc in documents.Where(doc => doc.IsAtOrBelow(vaultFolder, "\\")))
            {
                lines.Add(doc.ID);
                if (doc.Locked)
                    lines.Add("locked");
                if (doc.Released)
                    lines.Add("released");
                if (!string.IsNullOrEmpty(doc.FileType))
                    lines.Add("type " + doc.FileType);
                lines.AddRange(doc.References.Select(id => "ref " + id));
                lines.AddRange(doc.Properties.Select(prop => "prop " + prop.Key + "=" + prop.Value));
                lines.Add(string.Empty);
            }
            File.WriteAllLines(StateFile(vaultFolder), lines);
        }

        /// <summary>The document's properties; one set through AMDocument is written to the state file.</summary>
        private class PropertyTable : Dictionary<string, string>, IDictionary<string, string>
        {
            private readonly VaultDocument mvarOwner;

            public PropertyTable(VaultDocument owner)
            {
                mvarOwner = owner;
            }

            string IDictionary<string, string>.this[string key]
            {
                get { return this[key]; }
                set { this[key] = value; Save(mvarOwner.mvarVaultFolder); }
            }
        }
    }

    /// <summary>What the vault does with an imported document: VAULT_ON_IMPORT.</summary>
    internal class WorkIsolation : IAMWorkIsolationMode2
    {
        public ON_IMPORT_DOCUMENT OnImportDocument
        {
            get
            {
                switch ((Environment.GetEnvironmentVariable("VAULT_ON_IMPORT") ?? string.Empty).ToLowerInvariant())
                {
                    case "archive":
                        return ON_IMPORT_DOCUMENT.amedmArchive;
                    case "work":
                        return ON_IMPORT_DOCUMENT.amedmWork;
                    case "release":
                        return ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE;
                    default:
                        return ON_IMPORT_DOCUMENT.amedmNon;
                }
            }
        }
    }
}
