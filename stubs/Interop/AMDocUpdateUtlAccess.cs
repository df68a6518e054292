// Stand-in for the document-reference library's access objects (part of
// BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl): instead of reading CAD formats it reads and
// writes one plain text form of a document. A line "xref <path>" is a reference (absolute, or
// relative to the document's folder or to the folder of the search path given on opening), a line
// "title <field>=<value>" a title-block field, a first line "saved-by <build>" the build that saved
// it (none: the current build). Every other line is content and is kept as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl
{
    /// <summary>The access object for one extension; it holds one open document at a time.</summary>
    internal class TextDocumentAccess : AMDocumentAccess3
    {
        private const string XrefTag = "xref ";
        private const string TitleTag = "title ";
        private const string SavedByTag = "saved-by ";

        private string mvarExtension;
        private string mvarSearchPath;
        private string mvarPath;
        private bool mvarReadOnly;
        private List<string> mvarLines;

        public TextDocumentAccess(string extension, string searchPath)
        {
            mvarExtension = extension;
            mvarSearchPath = searchPath;
        }

        public string Type
        {
            get { return mvarExtension == "iam" ? "Inventor Assembly" : mvarExtension.ToUpperInvariant() + " Document"; }
        }

        public string Extensions { get { return mvarExtension; } }
        public bool IsDirty { get; private set; }
        public IAMLicensing AMLicensing { get; set; }
        public IAMDocCache CacheManager { get; set; }

        /// <summary>One reference per xref line, in the order of the lines.</summary>
        public IAMReferences References
        {
            get
            {
                List<IAMReference> items = new List<IAMReference>();
                for (int i = 0; i < OpenLines().Count; i++)
                {
                    if (TagValue(mvarLines[i], XrefTag) != null)
                        items.Add(new TextReference(this, i));
                }
                return new TextReferences(items);
            }
        }

        /// <summary>
        /// A file saved by an older build than the current one opens only read-only.
        /// </summary>
        public amdaResultCode Open(string path, bool readOnly)
        {
            if (ExtensionOf(path) != mvarExtension)
                return amdaResultCode.amdaNotSupported;
            string fullPath = FullPath(null, path);
            if (!File.Exists(fullPath))
                return amdaResultCode.amdaDocumentNotFound;
            List<string> lines;
            try
            {
                lines = new List<string>(File.ReadAllLines(fullPath));
            }
            catch (IOException)
            {
                return amdaResultCode.amdaNoAccess;
            }
            catch (UnauthorizedAccessException)
            {
                return amdaResultCode.amdaNoAccess;
            }
            int build;
            string savedBy = lines.Count > 0 ? TagValue(lines[0], SavedByTag) : null;
            if (!readOnly && int.TryParse(savedBy, out build) && build < global::Inventor.StandInBuild.BuildIdentifier)
                return amdaResultCode.amdaDocumentVersionNotSupported;

            mvarPath = fullPath;
            mvarReadOnly = readOnly;
            mvarLines = lines;
            IsDirty = false;
            return amdaResultCode.amdaOK;
        }

        public amdaResultCode Save()
        {
            if (mvarLines == null)
                return amdaResultCode.amdaNoActiveAccess;
            if (mvarReadOnly)
                return amdaResultCode.amdaSaveFailed;
            try
            {
                File.WriteAllLines(mvarPath, mvarLines);
            }
            catch (IOException)
            {
                return amdaResultCode.amdaSaveFailed;
            }
            catch (UnauthorizedAccessException)
            {
                return amdaResultCode.amdaSaveFailed;
            }
            IsDirty = false;
            return amdaResultCode.amdaOK;
        }

        /// <summary>Unsaved changes are dropped.</summary>
        public amdaResultCode Close()
        {
            if (mvarLines == null)
                return amdaResultCode.amdaNoActiveAccess;
            mvarLines = null;
            mvarPath = null;
            IsDirty = false;
            return amdaResultCode.amdaOK;
        }

        public IEnumerable<KeyValuePair<string, string>> TitleFields()
        {
            foreach (string line in OpenLines())
            {
                string field = TagValue(line, TitleTag);
                int pos = field == null ? -1 : field.IndexOf('=');
                if (pos > 0)
                    yield return new KeyValuePair<string, string>(field.Substring(0, pos).Trim(), field.Substring(pos + 1).Trim());
            }
        }

        /// <summary>The path as written on the xref line at lineIndex.</summary>
        public string WrittenPath(int lineIndex)
        {
            return TagValue(OpenLines()[lineIndex], XrefTag);
        }

        /// <summary>
        /// The full path of the reference's target: tried against the document's folder, then
        /// against the search path (its folder when it names a file). Null when it isn't found.
        /// </summary>
        public string ResolvedPath(int lineIndex)
        {
            string written = WrittenPath(lineIndex);
            List<string> folders = new List<string>();
            folders.Add(Path.GetDirectoryName(mvarPath));
            if (!string.IsNullOrEmpty(mvarSearchPath))
            {
                string searchPath = FullPath(null, mvarSearchPath);
                folders.Add(Directory.Exists(searchPath) ? searchPath : Path.GetDirectoryName(searchPath));
            }
            foreach (string folder in folders)
            {
                try
                {
                    string fullPath = FullPath(folder, written);
                    if (File.Exists(fullPath))
                        return fullPath;
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }
            }
            return null;
        }

        /// <summary>Writes the full path of newPath on the xref line at lineIndex.</summary>
        public void SetPath(int lineIndex, string newPath)
        {
            OpenLines()[lineIndex] = XrefTag + FullPath(Path.GetDirectoryName(mvarPath), newPath);
            IsDirty = true;
        }

        public static string ExtensionOf(string path)
        {
            return Path.GetExtension(Normalize(path)).TrimStart('.').ToLowerInvariant();
        }

        /// <summary>The access object of this stand-in, with a document open.</summary>
        public static TextDocumentAccess OpenedAccess(AMDocumentAccess access)
        {
            TextDocumentAccess textAccess = access as TextDocumentAccess;
            if (textAccess == null)
                throw new COMException("No document is open", (int)DOCUPDT_ERRORVALUES.DOCUPDTERR_NO_OPEN_DOCUMENT);
            textAccess.OpenLines();
            return textAccess;
        }

        private List<string> OpenLines()
        {
            if (mvarLines == null)
                throw new COMException("No document is open", (int)DOCUPDT_ERRORVALUES.DOCUPDTERR_NO_OPEN_DOCUMENT);
            return mvarLines;
        }

        /// <summary>The trimmed rest of a line that starts with tag, or null.</summary>
        private static string TagValue(string line, string tag)
        {
            if (!line.StartsWith(tag, StringComparison.Ordinal))
                return null;
            string value = line.Substring(tag.Length).Trim();
            return value.Length > 0 ? value : null;
        }

        /// <summary>Both separators are taken; a relative path is taken from folder.</summary>
        private static string FullPath(string folder, string path)
        {
            path = Normalize(path);
            return Path.GetFullPath(folder == null ? path : Path.Combine(folder, path));
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }

    internal class TextReferences : IAMReferences
    {
        private List<IAMReference> mvarItems;

        public TextReferences(List<IAMReference> items)
        {
            mvarItems = items;
        }

        public int Count { get { return mvarItems.Count; } }

        /// <summary>1-based.</summary>
        public IAMReference this[int index] { get { return mvarItems[index - 1]; } }
    }

    /// <summary>One xref line of the open document.</summary>
    internal class TextReference : IAMReference
    {
        private TextDocumentAccess mvarAccess;
        private int mvarLineIndex;

        public TextReference(TextDocumentAccess access, int lineIndex)
        {
            mvarAccess = access;
            mvarLineIndex = lineIndex;
        }

        public bool IsResolved { get { return mvarAccess.ResolvedPath(mvarLineIndex) != null; } }

        /// <summary>The full path when resolved, else the path as written.</summary>
        public string Path
        {
            get { return mvarAccess.ResolvedPath(mvarLineIndex) ?? mvarAccess.WrittenPath(mvarLineIndex); }
            set { mvarAccess.SetPath(mvarLineIndex, value); }
        }
    }
}
