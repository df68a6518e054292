// Stand-in for Autodesk Inventor (namespace Inventor): a CAD system that can't be had here. The
// application and the Apprentice server answer the importer's calls on documents in the plain
// text form of the document-reference stand-in. SoftwareVersion is the project's own
// (src/Inventor/SoftwareVersion.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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

    /// <summary>
    /// The build this stand-in reports; a document saved by a lower build is old. Builds are
    /// numbered Major * 10 + n.
    /// </summary>
    public static class StandInBuild
    {
        public const int Major = 24;
        public const int BuildIdentifier = 240;
    }

    [ComVisible(true)]
    public class InventorVersion : SoftwareVersion
    {
        private readonly int mvarMajor;
        private readonly int mvarBuild;

        public InventorVersion(int major, int buildIdentifier)
        {
            mvarMajor = major;
            mvarBuild = buildIdentifier;
        }

        public ObjectTypeEnum Type
        {
            get { return ObjectTypeEnum.kSoftwareVersionObject; }
        }

        public int Major
        {
            get { return mvarMajor; }
        }

        public int BuildIdentifier
        {
            get { return mvarBuild; }
        }
    }

    [ComVisible(true)]
    public class InventorAddIn : ApplicationAddIn
    {
        private readonly string mvarClassId;
        private bool mvarActivated = true;

        public InventorAddIn(string classId)
        {
            mvarClassId = classId;
        }

        public string ClassIdString
        {
            get { return mvarClassId; }
        }

        public bool Activated
        {
            get { return mvarActivated; }
        }

        /// <summary>Every add-in here is loaded at start-up, so it reports Activated at once.</summary>
        public bool StartUpEnabled
        {
            get { return true; }
        }

        public void Deactivate()
        {
            mvarActivated = false;
        }
    }

    [ComVisible(true)]
    public class InventorAddIns : ApplicationAddIns
    {
        private readonly InventorAddIn[] mvarAddIns;

        public InventorAddIns(params InventorAddIn[] addIns)
        {
            mvarAddIns = addIns;
        }

        public int Count
        {
            get { return mvarAddIns.Length; }
        }

        /// <summary>1-based, as COM collections are.</summary>
        public ApplicationAddIn this[int index]
        {
            get { return mvarAddIns[index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return mvarAddIns.GetEnumerator();
        }
    }

    /// <summary>
    /// A document in the text form: a first line "saved-by &lt;build&gt;" names the build that
    /// saved it (none: the current build); every other line is kept as it is.
    /// </summary>
    [ComVisible(true)]
    public class InventorDocument : _Document
    {
        private const string SavedByPrefix = "saved-by ";
        private readonly string mvarPath;
        private readonly List<string> mvarLines;
        private int mvarSavedBy = StandInBuild.BuildIdentifier;

        public InventorDocument(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Document not found.", path);
            }
            mvarPath = path;
            mvarLines = new List<string>(File.ReadAllLines(path));
            if (mvarLines.Count > 0 && mvarLines[0].StartsWith(SavedByPrefix, StringComparison.Ordinal))
            {
                mvarSavedBy = int.Parse(mvarLines[0].Substring(SavedByPrefix.Length).Trim(), CultureInfo.InvariantCulture);
                mvarLines.RemoveAt(0);
            }
        }

        public bool Dirty { get; set; }

        public SoftwareVersion SoftwareVersionSaved
        {
            get { return new InventorVersion(mvarSavedBy / 10, mvarSavedBy); }
        }

        public void Save()
        {
            List<string> lines = new List<string>(mvarLines);
            lines.Insert(0, SavedByPrefix + StandInBuild.BuildIdentifier.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(mvarPath, lines.ToArray());
            mvarSavedBy = StandInBuild.BuildIdentifier;
            Dirty = false;
        }

        public void Close(bool skipSave)
        {
            if (!skipSave && Dirty)
            {
                Save();
            }
        }
    }

    [ComVisible(true)]
    public class InventorDocuments : Documents
    {
        private readonly InventorApplication mvarApp;

        public InventorDocuments(InventorApplication app)
        {
            mvarApp = app;
        }

        public _Document Open(string fullDocumentName, bool openVisible)
        {
            mvarApp.CheckRunning();
            // The openVisible argument is ignored in this stub, whereas Inventor opens the
            // document without showing a window when it is false.
            return new InventorDocument(fullDocumentName);
        }
    }

    /// <summary>The Inventor application; after Quit every call throws.</summary>
    [ComVisible(true)]
    [ProgId("Inventor.Application")]
    public class InventorApplication : Application
    {
        private const int RPC_E_DISCONNECTED = unchecked((int)0x80010108);
        /// <summary>
        /// A fixed pair of add-ins in this stub, whereas Inventor lists the add-ins installed on
        /// the machine.
        /// </summary>
        private readonly InventorAddIns mvarAddIns = new InventorAddIns(
            new InventorAddIn("{3B0A6C52-8D1E-4F7A-9C64-2E5D7B19A0F3}"),
            new InventorAddIn("{17987817-FB41-443C-B591-5F2560785798}"));
        private readonly InventorDocuments mvarDocuments;
        private bool mvarSilent;
        private bool mvarQuit;

        public InventorApplication()
        {
            mvarDocuments = new InventorDocuments(this);
        }

        internal void CheckRunning()
        {
            if (mvarQuit)
            {
                throw new COMException("The application has quit.", RPC_E_DISCONNECTED);
            }
        }

        public bool SilentOperation
        {
            get
            {
                CheckRunning();
                return mvarSilent;
            }
            set
            {
                CheckRunning();
                mvarSilent = value;
            }
        }

        public ApplicationAddIns ApplicationAddIns
        {
            get
            {
                CheckRunning();
                return mvarAddIns;
            }
        }

        public SoftwareVersion SoftwareVersion
        {
            get
            {
                CheckRunning();
                // A fixed version in this stub, whereas Inventor reports the version of the
                // program that is running.
                return new InventorVersion(StandInBuild.Major, StandInBuild.BuildIdentifier);
            }
        }

        public Documents Documents
        {
            get
            {
                CheckRunning();
                return mvarDocuments;
            }
        }

        /// <summary>0: the stand-in has no main window.</summary>
        public int MainFrameHWND
        {
            get
            {
                CheckRunning();
                // Inventor gives the window handle of its main frame here, not zero.
                return 0;
            }
        }

        public object OpenDocument(string fullDocumentName)
        {
            return mvarDocuments.Open(fullDocumentName, true);
        }

        public void Quit()
        {
            CheckRunning();
            mvarQuit = true;
        }
    }

    /// <summary>The Apprentice server: the importer only checks that it can be created.</summary>
    [ComVisible(true)]
    [ProgId("Inventor.ApprenticeServer")]
    public class ApprenticeServer
    {
    }
}
