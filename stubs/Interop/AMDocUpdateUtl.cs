// Stand-in for the document-reference library (BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl):
// reading real CAD formats would outgrow all its callers, so this plain replacement reads and
// writes one plain text form of a document (see the README).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BlueCieloECM.InnoCielo.Interop.AMEdm;
using BlueCieloECM.InnoCielo.Meridian;
using BlueCieloECM.InnoCielo.Meridian.Client;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl
{
    /// <summary>
    /// Declares the result codes, error values and interfaces for opening a document and reading
    /// its references, with AMDocUpdateUtlClass as their one implementation.
    /// OpenDocumentAccessByPath opens the path through a TextDocumentAccess chosen by its extension
    /// and turns a failed open into a COMException carrying a DOCUPDT_ERRORVALUES code.
    /// UpdateReferences clears document.References and refills it, without duplicates, with the IDs
    /// of resolved targets (indexed 1 to Count) that a BCNameSpace lookup finds in the document's
    /// own vault. It then throws DOCUPDTERR_REFUPDATE_STOPPED_BY_USER listing every other reference
    /// path, one per line. ReadTitleBlockFields copies the opened document's title fields into
    /// document.Properties.
    /// </summary>
    public enum amdaResultCode
    {
        amdaOK = 0,
        amdaUnknownError,
        amdaNoAccess,
        amdaDocumentOpened,
        amdaDocumentVersionNotSupported,
        amdaDocumentNotFound,
        amdaAccessLibraryCreationFailed,
        amdaNoActiveAccess,
        amdaSaveFailed,
        amdaNotSupported,
        amdaNullAMNameSpace,
        amdaSharingViolation
    }

    public enum DOCUPDT_ERRORVALUES
    {
        DOCUPDTERR_ERROR_CREATING_ACCESS_OBJECT = unchecked((int)0x80042001),
        DOCUPDTERR_DOCUMENT_NOT_FOUND = unchecked((int)0x80042002),
        DOCUPDTERR_OPEN_DOC_FAILED = unchecked((int)0x80042003),
        DOCUPDTERR_FILE_IS_BEING_EDITED = unchecked((int)0x80042004),
        DOCUPDTERR_NO_OPEN_DOCUMENT = unchecked((int)0x80042005),
        DOCUPDTERR_UNABLE_TO_SAVE_FILE = unchecked((int)0x80042006),
        DOCUPDTERR_CLOSE_OBJECTS_ON_FILE = unchecked((int)0x80042007),
        DOCUPDTERR_OLD_VERSION = unchecked((int)0x80042008),
        DOCUPDTERR_REFUPDATE_STOPPED_BY_USER = unchecked((int)0x80042009)
    }

    public interface IAMLicensing
    {
    }

    public interface IAMDocCache
    {
    }

    public interface IAMReference
    {
        bool IsResolved { get; }
        string Path { get; set; }
    }

    public interface IAMReferences
    {
        int Count { get; }
        IAMReference this[int index] { get; }
    }

    public interface AMDocumentAccess
    {
        string Type { get; }
        string Extensions { get; }
        bool IsDirty { get; }
        IAMReferences References { get; }
        amdaResultCode Open(string path, bool readOnly);
        amdaResultCode Save();
        amdaResultCode Close();
    }

    public interface AMDocumentAccess3 : AMDocumentAccess
    {
        IAMLicensing AMLicensing { get; set; }
        IAMDocCache CacheManager { get; set; }
    }

    public interface AMDocumentUpdate
    {
        AMDocumentAccess OpenDocumentAccessByPath(string path, string searchPath, bool readOnly);
    }

    /// <summary>Answers IsValidDocAccess[path]: every extension has an access object.</summary>
    public class DocAccessValidity
    {
        public bool this[string path] { get { return true; } }
    }

    public interface AMDocumentUpdate6 : AMDocumentUpdate
    {
        DocAccessValidity IsValidDocAccess { get; }
        void UpdateReferences(AMDocument document, AMDocumentAccess access);
        void ReadTitleBlockFields(AMDocument document, AMDocumentAccess access, object reserved);
    }

    public interface AMDocUpdateUtl : AMDocumentUpdate6
    {
    }

    /// <summary>
    /// Opens documents through one TextDocumentAccess per extension, and looks up in the vault the
    /// documents that references point at.
    /// </summary>
    public class AMDocUpdateUtlClass : AMDocUpdateUtl, IAMDocCache
    {
        private DocAccessValidity mvarValidity = new DocAccessValidity();

        public DocAccessValidity IsValidDocAccess { get { return mvarValidity; } }

        public AMDocumentAccess OpenDocumentAccessByPath(string path, string searchPath, bool readOnly)
        {
            TextDocumentAccess access = new TextDocumentAccess(TextDocumentAccess.ExtensionOf(path), searchPath);
            switch (access.Open(path, readOnly))
            {
                case amdaResultCode.amdaOK:
                    return access;
                case amdaResultCode.amdaDocumentNotFound:
                    throw new COMException("Document not found: " + path, (int)DOCUPDT_ERRORVALUES.DOCUPDTERR_DOCUMENT_NOT_FOUND);
                case amdaResultCode.amdaDocumentVersionNotSupported:
                    throw new COMException("Saved by an older build: " + path, (int)DOCUPDT_ERRORVALUES.DOCUPDTERR_OLD_VERSION);
                default:
                    throw new COMException("Cannot open document: " + path, (int)DOCUPDT_ERRORVALUES.DOCUPDTERR_OPEN_DOC_FAILED);
            }
        }

        /// <summary>
        /// Records in document.References the IDs of the documents of its vault that the
        /// references point at. Every other reference gets one line in the message of the
        /// DOCUPDTERR_REFUPDATE_STOPPED_BY_USER error thrown at the end.
        /// </summary>
        public void UpdateReferences(AMDocument document, AMDocumentAccess access)
        {
            List<string> notInVault = new List<string>();
            IAMReferences references = access.References;
            document.References.Clear();
            for (int i = 1; i <= references.Count; i++)
            {
                IAMReference reference = references[i];
                string id = reference.IsResolved ? VaultDocumentID(reference.Path, document.VaultName) : null;
                if (id == null)
                    notInVault.Add(reference.Path);
                else if (!document.References.Contains(id))
                    document.References.Add(id);
            }
            if (notInVault.Count > 0)
                throw new COMException(string.Join(Environment.NewLine, notInVault), (int)DOCUPDT_ERRORVALUES.DOCUPDTERR_REFUPDATE_STOPPED_BY_USER);
        }

        public void ReadTitleBlockFields(AMDocument document, AMDocumentAccess access, object reserved)
        {
            foreach (KeyValuePair<string, string> field in TextDocumentAccess.OpenedAccess(access).TitleFields())
                document.Properties[field.Key] = field.Value;
        }

        /// <summary>The ID of the document of that vault at fullPath, or null.</summary>
        private static string VaultDocumentID(string fullPath, string vaultName)
        {
            BCRepository rep = null;
            BCDocument doc = null;
            using (BCNameSpace nameSpace = new BCNameSpace())
            {
                try
                {
                    doc = nameSpace.DocumentFromPath(fullPath, ref rep);
                    AMDocument target = doc == null ? null : Utils.QueryInterface<AMDocument>(doc.UnderlyingObject);
                    return target != null && target.VaultName == vaultName ? target.ID : null;
                }
                finally
                {
                    if (doc != null)
                        doc.Dispose();
                    if (rep != null)
                        rep.Dispose();
                }
            }
        }
    }
}
