// Stand-in for Autodesk Inventor (namespace Inventor): a CAD system that can't be had here. The
// application and the Apprentice server answer the importer's calls on documents in the plain
// text form of the document-reference stand-in. SoftwareVersion is the project's own
// (src/Inventor/SoftwareVersion.cs).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Inventor
{
    public enum ObjectTypeEnum
    {
        kSoftwareVersionObject = 50345728
    }

    public interface ApplicationAddIn
    {
        string ClassIdString { get; }
        bool Activated { get; }
        bool StartUpEnabled { get; }
        void Deactivate();
    }

    public interface ApplicationAddIns : IEnumerable
    {
        int Count { get; }
        ApplicationAddIn this[int index] { get; }
    }

    public interface _Document
    {
        bool Dirty { get; set; }
        SoftwareVersion SoftwareVersionSaved { get; }
        void Save();
        void Close(bool skipSave);
    }

    public interface Documents
    {
        _Document Open(string fullDocumentName, bool openVisible);
    }

    public interface Application
    {
        bool SilentOperation { get; set; }
        ApplicationAddIns ApplicationAddIns { get; }
        SoftwareVersion SoftwareVersion { get; }
        Documents Documents { get; }
        int MainFrameHWND { get; }
        object OpenDocument(string fullDocumentName);
        void Quit();
    }

    /// <summary>The build this stand-in reports; a document saved by a lower build is old.</summary>
    public static class StandInBuild
    {
        public const int Major = 24;
        public const int BuildIdentifier = 240;
    }
}
