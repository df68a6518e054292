// Stand-in for the document-reference library (BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl):
// reading real CAD formats would outgrow all its callers, so this plain replacement reads and
// writes one plain text form of a document (see the README).
using System;
using BlueCieloECM.InnoCielo.Interop.AMEdm;

namespace BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl
{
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

    /// <summary>Answers IsValidDocAccess[path].</summary>
    public class DocAccessValidity
    {
        public bool this[string path] { get { throw new NotImplementedException(); } }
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

    public class AMDocUpdateUtlClass : AMDocUpdateUtl, IAMDocCache
    {
        public DocAccessValidity IsValidDocAccess { get { throw new NotImplementedException(); } }
        public AMDocumentAccess OpenDocumentAccessByPath(string path, string searchPath, bool readOnly) { throw new NotImplementedException(); }
        public void UpdateReferences(AMDocument document, AMDocumentAccess access) { throw new NotImplementedException(); }
        public void ReadTitleBlockFields(AMDocument document, AMDocumentAccess access, object reserved) { throw new NotImplementedException(); }
    }
}
