/*
 * Runs an assembly import behind a modal progress dialog. When the form loads it starts a
 * BackgroundWorker, and for each import document the worker runs four passes in a fixed order over
 * asmImporter.WorkFileList. GetAssemblyFiles grows the list from each file's resolved references
 * and, for Inventor, its related .idv and .idw files; CopyAndBuildFileList creates or reuses vault
 * documents and copies each source file into its vault location; UpdateAssembly points references
 * at the imported copies and saves them; SetDocToFinalState uploads, unlocks and optionally ends
 * draft versions. Each pass reads item fields set by the passes before it (Status, DestFileName,
 * FoundRefs, CacheLocked). In folder mode this repeats for each entry returned by
 * GetNextImportDoc; otherwise it runs once, and the worker's outcome becomes the DialogResult.
 */
using PrileTro.Helpers;
using BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl;
using BlueCieloECM.InnoCielo.Interop.AMEdm;
using BlueCieloECM.InnoCielo.Meridian;
using BlueCieloECM.InnoCielo.Meridian.Client;
using BlueCieloECM.InnoCielo.Meridian.Server;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;

namespace PrileTro
{
    /// <summary>
    /// Holds no file lists or repository handles of its own: these live on asmImporter, which the
    /// worker thread drives. The UI thread only starts the worker, applies ProgressInfo updates and
    /// requests cancellation.
    /// </summary>
    internal class ImportRunner : Form
    {
        /// <summary>
        /// Flushed with WriteLogEntries after each document, but only in folder mode.
        /// </summary>
        private LogList logList;
        /// <summary>
        /// Bound for the save-retry loop in UpdateAssembly; the comment there traces how many
        /// attempts it allows.
        /// </summary>
        private const int maxNumberOfSave = 5;
        /// <summary>
        /// Shared importer state: work list, vault repository (DocRep), document-update object and
        /// the import options every pass reads.
        /// </summary>
        private AssemblyImporter asmImporter;
        /// <summary>
        /// ORed into the window class style in CreateParams. In Win32 the class style bit 0x200 is
        /// CS_NOCLOSE, which disables the close box, so Abort is the only way to stop the run from
        /// the dialog.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        /// <summary>
        /// Disposed through a null-conditional call in Dispose, so it may stay null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// obere Zeile mit Statusmeldung
        /// </summary>
        private System.Windows.Forms.Label lblMessage;
        /// <summary>
        /// Shows the current phase action text sent in ProgressInfo.Action.
        /// </summary>
        private System.Windows.Forms.Label lblAction;
        /// <summary>
        /// Shows the file being worked on. Passes send either a full path or a bare file name,
        /// depending on the pass.
        /// </summary>
        private System.Windows.Forms.Label lblFilename;
        /// <summary>
        /// Per-document bar. Its Maximum is the work-list count for the current document, and its
        /// Value is the processed count reported by each pass.
        /// </summary>
        private System.Windows.Forms.ProgressBar pBarLocalProgress;
        /// <summary>
        /// Shown only in folder mode, together with pBarOverallProgress.
        /// </summary>
        private System.Windows.Forms.Label lblOverallProgress;
        /// <summary>
        /// Folder-mode bar. Its Maximum is the folder document count from BuildImportList, and its
        /// Value is the current import index after each document.
        /// </summary>
        private System.Windows.Forms.ProgressBar pBarOverallProgress;
        /// <summary>
        /// Disabled on load in single-document mode. Its click handler is the only caller of
        /// CancelAsync here, so an abort can only be requested in folder mode.
        /// </summary>
        private System.Windows.Forms.Button btnAbort;
        /// <summary>
        /// Static caption above the per-document bar.
        /// </summary>
        private System.Windows.Forms.Label lblCurProgress;
        /// <summary>
        /// Wired in InitializeComponent with progress reporting and cancellation enabled. DoWork
        /// runs the import, and its two other events run on the UI thread.
        /// </summary>
        private System.ComponentModel.BackgroundWorker myBackgroundWorker;

        /// <summary>
        /// The logger is stored before InitializeComponent and the importer after it. No import
        /// work starts until the Load event.
        /// </summary>
        public ImportRunner(LogList logger, AssemblyImporter asmImp)
        {
            logList = logger;
            InitializeComponent();
            asmImporter = asmImp;
        }

        /// <summary>
        /// Sets up the progress bars for the current mode, clears WasAborted and starts the worker.
        /// Everything after this runs asynchronously, and the form closes through the DialogResult
        /// set when the worker completes.
        /// </summary>
        private void ImportRunner_Load(object sender, EventArgs e)
        {
            this.Text = Resources.Resources.Wizard_Caption;
            // Folder mode shows the overall bar, starting at 0. Its Maximum is set later from the
            // worker, once the import list is built.
            if (asmImporter.IsFolderMode(false))
            {
                lblOverallProgress.Visible = true;
                pBarOverallProgress.Minimum = 0;
                pBarOverallProgress.Visible = true;
            }
            else
            {
                lblOverallProgress.Visible = false;
                pBarOverallProgress.Visible = false;
                btnAbort.Enabled = false;
            }
            // Cleared before every run, so a value left from an earlier run does not carry over.
            asmImporter.WasAborted = false;
            // DoWork runs on a thread-pool thread from here on, so it must not touch controls
            // directly. It uses Invoke or ReportProgress instead.
            myBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Drives the per-document loop. In folder mode it builds the import list, seeds
        /// WorkFileList with one root entry per document, and reports the overall index after each
        /// one. Exceptions thrown by the passes are not caught here; they end the worker and reach
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void myBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            bool hasNextDoc;

            if (asmImporter.IsFolderMode(false))
            {
                // Only the message label is updated here; the null fields leave the other controls
                // unchanged.
                worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress1_lblMessage, null, null, null, null));
                // The returned count becomes the overall bar's Maximum, so the index values
                // reported later stay within its range.
                int folderDocCnt = asmImporter.BuildImportList();
                // This runs on the worker thread, so the Maximum is set through Invoke on the UI
                // thread whenever the control requires it.
                if (pBarOverallProgress.InvokeRequired)
                    pBarOverallProgress.Invoke(new MethodInvoker(() => { pBarOverallProgress.Maximum = folderDocCnt; }));
                else
                    pBarOverallProgress.Maximum = folderDocCnt;

                string nextDoc = string.Empty;
                // Takes the first document. An empty folder list leaves hasNextDoc false, so the
                // while loop never runs and the worker ends normally with DialogResult.OK.
                hasNextDoc = asmImporter.GetNextImportDoc(ref nextDoc);
                if (hasNextDoc)
                {
                    // The work list is reset to a single root entry at Shared.startLevel with
                    // parent -1. GetAssemblyFiles then expands it from that root.
                    asmImporter.ClearFileList();
                    asmImporter.AddNewListEntry(Shared.CheckPath(nextDoc, false), Shared.startLevel, -1);
                }
                // The vault and its helper objects are created only when no repository is open
                // yet. InitAMObjects must follow CreateVault.
                if (asmImporter.DocRep == null)
                {
                    asmImporter.DocRep = asmImporter.VaultLink.CreateVault();
                    asmImporter.InitAMObjects();
                }
            }
            else
            {
                // In single-document mode the work list is used as it stands. hasNextDoc is
                // cleared at the end of the first pass, so the loop body runs exactly once.
                hasNextDoc = true;
            }

            while (hasNextDoc)
            {
                // Cancellation is checked only here, at the start of each document. An abort
                // therefore takes effect after the current document has finished all four passes.
                // Setting e.Cancel makes RunWorkerCompleted return DialogResult.Abort.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                // Checked on every pass of the loop and not only before it, so each document's
                // passes start with a repository object.
                if (asmImporter.DocRep == null)
                {
                    asmImporter.DocRep = asmImporter.VaultLink.CreateVault();
                    asmImporter.InitAMObjects();
                }

                worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress1_lblMessage, Resources.Resources.Progress1_actionProcessing, "", 0, null));
                // Must run first: it fills WorkFileList, sets FoundRefs, and adds the related
                // Inventor files that the later passes work on.
                GetAssemblyFiles(worker);
                worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress2_lblMessage, Resources.Resources.Progress1_actionProcessing, "", 0, null));

                // The count is taken after GetAssemblyFiles has expanded the list, so the local
                // bar's range covers every entry that the next passes report on.
                int workFileCnt = asmImporter.WorkFileList.Count;
                if (pBarLocalProgress.InvokeRequired)
                    pBarLocalProgress.Invoke(new MethodInvoker(() => { pBarLocalProgress.Maximum = workFileCnt; }));
                else
                    pBarLocalProgress.Maximum = workFileCnt;

                // False only when a destination folder could not be created and the run was told
                // to break. The worker then returns without setting e.Cancel, so the dialog result
                // is OK.
                if (!CopyAndBuildFileList(worker))
                    return;

                // Reads the active product name, then that product's OnImportAssmTimeout value. If
                // the first key is missing, importTimeout stays 0, and UpdateAssembly then adds no
                // delay.
                string activeProduct = string.Empty;
                int importTimeout = 0;
                if (Shared.RegGetString(Registry.LocalMachine, "SOFTWARE\\Cyco", "Active Product", ref activeProduct))
                    Shared.RegGetDWord(Registry.LocalMachine, "SOFTWARE\\Cyco\\" + activeProduct + "\\CurrentVersion\\InventorLink", "OnImportAssmTimeout", ref importTimeout);

                worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress3_lblMessage, Resources.Resources.Progress3_actionProcessing, "", 0, null));
                // The timeout is passed to Thread.Sleep, so the registry value is taken as
                // milliseconds.
                UpdateAssembly(importTimeout, worker);
                worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress3_lblMessage, Resources.Resources.Progress3_actionProcessing, "", 0, null));
                SetDocToFinalState(worker);

                // Folder mode flushes the log for this document and moves the overall bar to the
                // importer's current index.
                if (asmImporter.IsFolderMode(false))
                {
                    logList.WriteLogEntries();
                    int currentIndex = asmImporter.GetCurrentImpIndex();
                    worker.ReportProgress(0, new ProgressInfo(null, null, null, null, currentIndex));
                }

                // Fetches the next folder document and resets the work list to its single root
                // entry, the same way as before the loop. Single mode ends the loop here.
                if (asmImporter.IsFolderMode(false))
                {
                    string nextDoc = string.Empty;
                    hasNextDoc = asmImporter.GetNextImportDoc(ref nextDoc);
                    if (hasNextDoc)
                    {
                        asmImporter.ClearFileList();
                        asmImporter.AddNewListEntry(Shared.CheckPath(nextDoc, false), Shared.startLevel, -1);
                    }
                }
                else
                {
                    hasNextDoc = false;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. A UserState that is not a ProgressInfo is ignored.
        /// </summary>
        private void myBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressInfo progressInfo = e.UserState as ProgressInfo;
            if (progressInfo != null)
                SetProgressInfo(progressInfo);
        }

        /// <summary>
        /// Maps the worker outcome to the dialog result, which closes the modal form. Cancellation
        /// is checked before errors, so an aborted run returns Abort even if it also faulted. An
        /// exception such as AssemblyImportStopException gives No; a normal return gives OK,
        /// including the early return after a folder failure.
        /// </summary>
        private void myBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                DialogResult = DialogResult.Abort;
                return;
            }
            if (e.Error != null)
            {
                DialogResult = DialogResult.No;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Expands WorkFileList breadth-first. The while condition re-reads Count, so entries
        /// appended during the loop are processed too. Example: a root top.iam at index 0 and level
        /// L has two resolved references; they are appended at level L+1 with top.iam's Number as
        /// parent and are visited at indexes 1 and 2. One document-access object is reused across
        /// files while it can open them.
        /// </summary>
        private void GetAssemblyFiles(BackgroundWorker worker)
        {
            // The document-update object must support AMDocumentUpdate6. If it does not, a
            // not-supported message is shown and AssemblyImportStopException ends the worker with
            // DialogResult.No.
            asmImporter.CreateDocUpdate();
            AMDocumentUpdate6 docUpdate = asmImporter.DocUpdate as AMDocumentUpdate6;
            if (docUpdate == null)
            {
                bool migrationNeeded = false;
                Shared.DocAccessErrorMsg(amdaResultCode.amdaNotSupported, null, ref migrationNeeded);
                throw new AssemblyImportStopException(string.Empty);
            }

            // Licensing is attached once per access object. The flag is set again whenever a new
            // access object is opened below.
            bool setLicensing = true;
            // Starts at MinLevel. It is overwritten with item.Level + 1 for every non-null item
            // before any child entry is added.
            int childLevel = asmImporter.MinLevel;
            int index = 0;
            AMDocumentAccess docAccess = null;

            while (index < asmImporter.WorkFileList.Count)
            {
                bool process = false;
                string fileName = string.Empty;
                FileListItem item = asmImporter.WorkFileList[index];
                // Advanced before the item is processed, so every path through the body moves on
                // to the next entry.
                index++;

                // A null entry leaves process false, so no other step in the body acts on it.
                if (item != null)
                {
                    fileName = item.SourceFileName;
                    worker.ReportProgress(0, new ProgressInfo(null, null, fileName, null, null));
                    childLevel = item.Level + 1;
                    process = true;

                    // Reuses the open access object if it handles this file's kind; a failed
                    // reopen marks the item as an error. If the update object reports a different
                    // valid access for the file, the old one is released so a new one is opened
                    // below. Otherwise the file is skipped, and its status is left unchanged.
                    if (docAccess != null)
                    {
                        if (Shared.IsSameDocAccess(fileName, docAccess))
                        {
                            amdaResultCode openResult = docAccess.Open(fileName, true);
                            bool migrationNeeded = false;
                            if (!Shared.DocAccessErrorMsg(openResult, fileName, ref migrationNeeded))
                            {
                                item.Status = FileListItem.DocStatus.StatError;
                                item.MsgTxt = Shared.errorTxt;
                                process = false;
                            }
                        }
                        else if (docUpdate.IsValidDocAccess[fileName])
                        {
                            Shared.ReleaseComObject(docAccess, true);
                            docAccess = null;
                        }
                        else
                        {
                            process = false;
                        }
                    }

                    // Opens a new access read-only, using the assembly search path. If the error
                    // helper accepts the COMException, process stays true but docAccess stays
                    // null. Only the Inventor related-file step below then runs for the item.
                    if (process && docAccess == null)
                    {
                        try
                        {
                            docAccess = ((AMDocumentUpdate)asmImporter.DocUpdate).OpenDocumentAccessByPath(fileName, asmImporter.AsmSearchPath, true);
                            setLicensing = true;
                        }
                        catch (COMException ex)
                        {
                            bool migrationNeeded = false;
                            if (!Shared.DocUpdateErrorMsg(fileName, ex.ErrorCode, ex.Message, ref migrationNeeded))
                            {
                                item.Status = FileListItem.DocStatus.StatError;
                                item.MsgTxt = Shared.errorTxt;
                                if (docAccess != null)
                                {
                                    Shared.ReleaseComObject(docAccess, true);
                                    docAccess = null;
                                }
                                process = false;
                            }
                        }
                    }
                }

                if (process && docAccess != null)
                {
                    // Structured and OLE storage documents are not scanned for references. They
                    // are still closed below.
                    if (docAccess.Type != "Structured Storage" && docAccess.Type != "OLE Storage")
                    {
                        IAMReferences references = null;
                        // The licence manager is attached, and CacheManager is left null during
                        // discovery. UpdateAssembly instead attaches the update object as cache
                        // manager.
                        if (setLicensing)
                        {
                            AMDocumentAccess3 docAccess3 = docAccess as AMDocumentAccess3;
                            if (docAccess3 == null)
                                Shared.ShowUserMsgAndStop(Resources.Resources.License_CannotCheck);
                            docAccess3.AMLicensing = (IAMLicensing)asmImporter.LicMan;
                            docAccess3.CacheManager = null;
                            setLicensing = false;
                        }
                        try
                        {
                            references = docAccess.References;
                            if (references != null)
                            {
                                // The COM reference collection is 1-based, and its count is read
                                // once before the loop.
                                for (int count = references.Count, i = 1; i <= count; i++)
                                {
                                    // Counts every reference, resolved or not. UpdateAssembly uses
                                    // FoundRefs to skip items without references unless forced
                                    // migration is on.
                                    item.AddFoundRefs(1);
                                    if (references[i].IsResolved)
                                    {
                                        string refPath = references[i].Path;
                                        string importedPath = null;
                                        // Only resolved references that the importer has not
                                        // already imported become new entries. They get the child
                                        // level and this item's Number as parent.
                                        if (!asmImporter.GetAlreadyImported(refPath, ref importedPath))
                                            asmImporter.AddNewListEntry(refPath, childLevel, item.Number);
                                    }
                                    Shared.ReleaseComObject(references[i]);
                                }
                                Shared.ReleaseComObject(references);
                            }
                        }
                        catch (COMException ex)
                        {
                            // Any COMException while reading references is handed to
                            // ShowErrMsgAndStop.
                            Shared.ShowErrMsgAndStop(new NativeError(ex.ErrorCode, ex.Message));
                        }
                    }

                    // A failed close marks the item as an error, but its already-added children
                    // stay in the list.
                    amdaResultCode closeResult = docAccess.Close();
                    bool closeMigrationNeeded = false;
                    if (!Shared.DocAccessErrorMsg(closeResult, fileName, ref closeMigrationNeeded))
                    {
                        item.Status = FileListItem.DocStatus.StatError;
                        item.MsgTxt = Shared.errorTxt;
                    }
                }

                // Adds companion Inventor files found on disk next to the source file, matched by
                // the last three characters, case-insensitively. Example: C:\p\top.iam checks
                // C:\p\top.idv, added as a child at childLevel, and then C:\p\top.idw. The second
                // LastIndexOf strips the .idv just appended. A drawing is added one level above
                // the model, with no parent, and is registered as a parent of the model through
                // AddParent. A .ipt only gets the .idw check.
                if (process && asmImporter.AsmType == AssemblyTypes.Inventor)
                {
                    string relatedPath = fileName;
                    if (relatedPath.Substring(relatedPath.Length - 3).ToUpper() == "IAM")
                    {
                        int extPos = relatedPath.LastIndexOf(".");
                        if (extPos > 0)
                        {
                            relatedPath = relatedPath.Substring(0, extPos);
                            relatedPath += ".idv";
                            string importedPath = null;
                            if (File.Exists(relatedPath) && !asmImporter.GetAlreadyImported(relatedPath, ref importedPath))
                                asmImporter.AddNewListEntry(relatedPath, childLevel, item.Number);
                        }
                        extPos = relatedPath.LastIndexOf(".");
                        if (extPos > 0)
                        {
                            relatedPath = relatedPath.Substring(0, extPos);
                            relatedPath += ".idw";
                            string importedPath = null;
                            if (File.Exists(relatedPath) && !asmImporter.GetAlreadyImported(relatedPath, ref importedPath))
                            {
                                // Placing the drawing at item.Level - 1 means release mode in
                                // SetDocToFinalState, which walks from MaxLevel down, handles the
                                // drawing after the model it shows.
                                int parentIndex = asmImporter.AddNewListEntry(relatedPath, item.Level - 1, -1);
                                item.AddParent(parentIndex);
                            }
                        }
                    }
                    else if (relatedPath.Substring(relatedPath.Length - 3).ToUpper() == "IPT")
                    {
                        int extPos = relatedPath.LastIndexOf(".");
                        if (extPos > 0)
                        {
                            relatedPath = relatedPath.Substring(0, extPos);
                            relatedPath += ".idw";
                            string importedPath = null;
                            if (File.Exists(relatedPath) && !asmImporter.GetAlreadyImported(relatedPath, ref importedPath))
                            {
                                int parentIndex = asmImporter.AddNewListEntry(relatedPath, item.Level - 1, -1);
                                item.AddParent(parentIndex);
                            }
                        }
                    }
                }
            }

            // The update object is closed first, then the last access object still open is
            // released.
            asmImporter.CloseDocUpdate();
            if (docAccess != null)
                Shared.ReleaseComObject(docAccess, true);
        }

        /// <summary>
        /// Finds or creates the vault folder for a relative directory under rootFolder and caches
        /// each folder in Flist by its backslash-prefixed path. Example: destDir Proj\Sub\ becomes
        /// dirPath Proj\Sub. It is looked up as \Proj\Sub; on a miss, the segments Proj and Sub are
        /// walked as \Proj and then \Proj\Sub. It returns null if a folder is missing and
        /// fCanCreate is false, or if creation fails.
        /// </summary>
        public BCFolder OpenCreateDestFolder(BCFolder rootFolder, string destDir, string docName, List<FolderListItem> Flist, bool fCanCreate)
        {
            // An empty destDir means the file goes directly into the root folder.
            if (string.IsNullOrEmpty(destDir))
                return rootFolder;

            string dirPath = destDir;
            // One trailing backslash is removed, so the cache keys built below match the full-path
            // lookup.
            if (destDir.EndsWith("\\"))
                dirPath = destDir.Substring(0, destDir.Length - 1);

            // A whole-path cache hit returns at once, skipping the walk over segments.
            BCFolder parentFolder = Shared.GetFolderByPath(Flist, "\\" + dirPath);
            if (parentFolder != null)
                return parentFolder;

            string curPath = string.Empty;
            parentFolder = rootFolder;
            BCFolder folder = null;
            // sepPos is recalculated for every segment. This starting value only matters if the
            // loop body never runs.
            int sepPos = destDir.Length;
            int startPos = 0;
            string partName = string.Empty;

            while (!string.IsNullOrEmpty(dirPath.Substring(startPos)))
            {
                sepPos = dirPath.IndexOf("\\", startPos);
                // No further separator means this is the last segment, so it is taken to the end
                // of dirPath.
                if (sepPos <= 0)
                    partName = dirPath.Substring(startPos);
                else
                    partName = dirPath.Substring(startPos, sepPos - startPos);
                if (string.IsNullOrEmpty(partName))
                    break;

                curPath = curPath + "\\" + partName;
                // Each intermediate segment is checked against the cache too, so shared parent
                // folders are resolved in the vault only once.
                folder = Shared.GetFolderByPath(Flist, curPath);
                if (folder == null)
                {
                    try
                    {
                        // Looks for an existing child folder by display name. An exception is
                        // treated the same as not found.
                        folder = parentFolder.FSObjectWithDisplayName(FSObjectKind.Folder, partName) as BCFolder;
                    }
                    catch
                    {
                    }

                    if (folder == null)
                    {
                        try
                        {
                            // Without permission to create, a missing segment ends the walk with
                            // folder null, and null is returned.
                            if (!fCanCreate)
                                break;
                            // The new folder is created unnamed, and its name is set afterwards.
                            // New-object events are fired only when the importer is set to raise
                            // them.
                            folder = parentFolder.NewFolder();
                            if (asmImporter.RaiseNewObjectEvents)
                                Shared.FireFSObjectEvents(folder, asmImporter.SerProv, this);
                        }
                        catch (Exception ex)
                        {
                            // On a creation failure the user is told, the break flag is set and
                            // the repository is closed. Returning null makes CopyAndBuildFileList
                            // stop the whole run.
                            string message = string.Format(Resources.Resources.Shared_FolderError, curPath, ex.Message);
                            Shared.AskUser(docName, Shared.AskResInd.eCantCreateFolder, message);
                            Shared.m_fShouldBreak = true;
                            asmImporter.CloseRepository(true);
                            return null;
                        }

                        try
                        {
                            // If naming fails, the folder keeps the name the vault gave it and the
                            // user is shown both names. The folder is still cached and used under
                            // the requested path.
                            folder.DisplayName = partName;
                        }
                        catch
                        {
                            string message = string.Format(Resources.Resources.Shared_FolderError, partName);
                            message += "\n";
                            message += string.Format(Resources.Resources.Shared_FolderNew, folder.DisplayName);
                            Shared.AskUser(docName, Shared.AskResInd.eCantSetFolderName, message);
                        }
                    }

                    // Folders found in the vault are cached here as well as newly created ones.
                    if (Flist != null)
                    {
                        FolderListItem listItem = new FolderListItem();
                        listItem.SetFolder(folder, curPath);
                        Flist.Add(listItem);
                    }
                }

                // The last segment ends the walk. Otherwise the next search starts after the
                // separator, under the folder just resolved.
                if (sepPos <= 0)
                    break;
                startPos = sepPos + 1;
                parentFolder = folder;
            }
            return folder;
        }

        /// <summary>
        /// Gives each work-list item a vault document and a local file: it finds or creates the
        /// destination folder, handles documents that already exist, imports and names new
        /// documents, resolves the file location and copies the source there. On success the item
        /// gets DestFileName and StatOK; otherwise it gets StatError. Folder and document-type
        /// caches are disposed before every repository reopen and at the end. Returns false only
        /// when folder creation asked the run to break.
        /// </summary>
        private bool CopyAndBuildFileList(BackgroundWorker worker)
        {
            BCFolder rootFolder = asmImporter.DocRep.Root;
            // Reads the initial document state that ImportDocument uses below, and prepares the
            // metadata that CalcFileName's service call relies on.
            asmImporter.GetDocIniState();
            asmImporter.InitMetaData();
            // importedCnt counts imports since the last repository reopen; processedCnt drives the
            // local progress bar.
            int importedCnt = 0;
            int processedCnt = 0;
            // Caches of vault objects. They are cleared and disposed before every
            // ReOpenRepository, so no cached object outlives the repository session it was read
            // from.
            List<FolderListItem> folders = new List<FolderListItem>();
            List<TypeListItem> docTypes = new List<TypeListItem>();

            foreach (FileListItem item in asmImporter.WorkFileList)
            {
                string srcPath = item.SourceFileName;
                string fileName = Path.GetFileName(srcPath);
                worker.ReportProgress(0, new ProgressInfo(null, null, fileName, null, null));
                string destFile = string.Empty;
                string vaultPath = string.Empty;

                // A missing source gets a not-found message. vaultPath stays empty, so the item
                // ends as StatError further down.
                if (!File.Exists(srcPath))
                {
                    item.MsgTxt = Resources.Resources.LogMsg_NotFound;
                }
                else
                {
                    srcPath = Path.GetFullPath(srcPath);
                    // Builds the path relative to RootDir inside the vault. If it stays empty,
                    // nothing is imported for this item.
                    Shared.BuildDestPath(srcPath, asmImporter.RootDir, ref vaultPath);
                }

                if (!string.IsNullOrEmpty(vaultPath))
                {
                    // The directory part of the vault path is used. For example, "Proj\Sub\a.ipt"
                    // gives "Proj\Sub", and "a.ipt" gives "", the root folder.
                    int sepPos = vaultPath.LastIndexOf("\\") <= 0 ? 0 : vaultPath.LastIndexOf("\\");
                    string destDir = vaultPath.Substring(0, sepPos);
                    // Creation is allowed, so null here means a failure that OpenCreateDestFolder
                    // has already reported.
                    BCFolder destFolder = OpenCreateDestFolder(rootFolder, destDir, srcPath, folders, true);
                    if (destFolder != null)
                    {
                        bool keepExisting = false;
                        // The path is rebuilt from the folder the vault actually has, which may
                        // differ from the requested name; the root folder "\" gives "\a.dwg".
                        vaultPath = destFolder.Path.TrimEnd('\\') + "\\" + fileName;
                        item.PathInVault = vaultPath;
                        BCDocument doc = null;
                        // Checks for a same-named document in the destination folder before
                        // importing.
                        if (destFolder.HasChildWithDisplayName(fileName))
                            doc = destFolder.FSObjectWithDisplayName(FSObjectKind.Document, fileName) as BCDocument;

                        if (doc != null)
                        {
                            string warning = string.Empty;
                            // CanOverwrite decides from ExistingAction. In folder mode the
                            // existing document is overwritten in place by loading the source into
                            // it. In single mode it is deleted and imported again. A swallowed
                            // delete failure is detected by checking for the name again, and the
                            // document is then kept. Every kept document is still located and
                            // locked in the else-branch further down.
                            if (Shared.CanOverwrite(vaultPath, asmImporter.ExistingAction))
                            {
                                if (asmImporter.IsFolderMode(false))
                                {
                                    try
                                    {
                                        using (BCDocumentUI docUI = new BCDocumentUI(doc))
                                        {
                                            docUI.Options = StorageOptionFlags.LocalWorkspace;
                                            docUI.LoadFromFile(srcPath);
                                        }
                                        warning = Resources.Resources.LogMsg_Overwritten;
                                    }
                                    catch
                                    {
                                        warning = Resources.Resources.LogMsg_NotOverwritten;
                                    }
                                    keepExisting = true;
                                }
                                else if (doc.CanDelete)
                                {
                                    string docId = doc.ID;
                                    try
                                    {
                                        destFolder.DeleteFSObjectWithID(docId);
                                    }
                                    catch
                                    {
                                    }
                                    if (!destFolder.HasChildWithDisplayName(fileName))
                                    {
                                        doc = null;
                                        warning = Resources.Resources.LogMsg_Overwritten;
                                    }
                                    else
                                    {
                                        keepExisting = true;
                                        warning = Resources.Resources.LogMsg_NotOverwritten;
                                    }
                                }
                                else
                                {
                                    keepExisting = true;
                                    warning = Resources.Resources.LogMsg_NotOverwritten;
                                }
                            }
                            else
                            {
                                keepExisting = true;
                                warning = Resources.Resources.LogMsg_Skipped;
                            }
                            item.WarningTxt = warning;
                        }

                        // doc is null on this path: either no document existed or the old one was
                        // deleted. The source is therefore imported as a new document.
                        if (!keepExisting)
                        {
                            string fileExt = string.Empty;
                            bool isNewDoc = false;
                            if (doc == null)
                            {
                                // The extension is everything after the last dot, in lower case.
                                // Example: Bracket.Part.IPT gives ipt, and a name with no dot
                                // gives the whole name.
                                fileExt = fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower();
                                if (asmImporter.DocRep != null)
                                {
                                    // The type comes from the per-run cache or the environment
                                    // mapping. No type leaves doc null, and the item fails.
                                    BCDocumentType docType = GetBCDocumentType(asmImporter.DocRep, docTypes, fileExt);
                                    if (docType != null)
                                    {
                                        try
                                        {
                                            // A swallowed import exception leaves doc null, which
                                            // makes the else-branch below clear destFile.
                                            doc = asmImporter.DocRep.ImportDocument(destFolder, docType, asmImporter.DocInitState, null);
                                            isNewDoc = true;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        item.MsgTxt = Resources.Resources.LogMsg_DocType;
                                        destFile = string.Empty;
                                    }
                                }
                                else
                                {
                                    item.MsgTxt = Resources.Resources.LogMsg_UError;
                                }
                            }

                            if (doc != null)
                            {
                                // A name already set on the item, such as one preset by
                                // SetNewDestName for an .idv, takes precedence over calculating a
                                // new one.
                                string newName = item.NewName;
                                if (string.IsNullOrEmpty(newName))
                                {
                                    // When the naming service gives a different name, any matching
                                    // Inventor .idv entry is given a name derived from it too.
                                    if (CalcFileName(doc, fileName, srcPath, ref newName, fileExt))
                                        SetNewDestName(fileName, newName, fileExt);
                                    else
                                        newName = fileName;
                                }

                                bool renamed = false;
                                string renameError = string.Empty;
                                bool failed;
                                // Any COMException adds a renamed warning. For one specific error
                                // code, up to 100 names from CalcAutoFileName are tried, each
                                // derived from the previous candidate. Other exceptions, or
                                // running out of tries, leave renamed false and keep the last
                                // error text.
                                try
                                {
                                    Shared.SetDocumentName(doc, newName, fileName);
                                    renamed = true;
                                }
                                catch (COMException ex)
                                {
                                    item.AddWarningTxt(Resources.Resources.LogMsg_DocWasRenamed);
                                    if (ex.ErrorCode == -2147213281)
                                    {
                                        int tries = 0;
                                        do
                                        {
                                            newName = Shared.CalcAutoFileName(newName);
                                            try
                                            {
                                                Shared.SetDocumentName(doc, newName, fileName);
                                                renamed = true;
                                                break;
                                            }
                                            catch (Exception retryEx)
                                            {
                                                renameError = retryEx.Message;
                                                tries++;
                                            }
                                        } while (tries < 100);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    renameError = ex.Message;
                                }

                                failed = false;
                                // A document that could not be named is deleted again, ignoring
                                // delete errors, and the item fails with the rename error.
                                if (!renamed)
                                {
                                    try
                                    {
                                        doc.ParentFolder.DeleteFSObjectWithID(doc.ID);
                                    }
                                    catch
                                    {
                                    }
                                    item.MsgTxt = renameError;
                                    destFile = string.Empty;
                                    failed = true;
                                }

                                if (!failed)
                                    doc.FileType = Shared.GetDocTypeName(fileExt);

                                // If raising new-object events throws, a document created in this
                                // run is deleted, but a reused one is kept. Either way the item
                                // fails.
                                if (!failed && asmImporter.RaiseNewObjectEvents)
                                {
                                    try
                                    {
                                        Shared.FireFSObjectEvents(doc, asmImporter.SerProv, this);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (isNewDoc)
                                            doc.ParentFolder.DeleteFSObjectWithID(doc.ID);
                                        item.MsgTxt = ex.Message;
                                        destFile = string.Empty;
                                        failed = true;
                                    }
                                }

                                // Local-workspace mode downloads the document into the local cache
                                // and takes an exclusive lock, recording the lock in CacheLocked.
                                // AMFS mode asks for the online location and takes no lock.
                                if (!failed)
                                {
                                    using (BCDocumentUI docUI = new BCDocumentUI(doc))
                                    {
                                        CacheSyncKind syncKind;
                                        if (!asmImporter.UseAMFS)
                                        {
                                            docUI.Options = StorageOptionFlags.LocalWorkspace;
                                            syncKind = CacheSyncKind.Download;
                                        }
                                        else
                                        {
                                            docUI.Options = StorageOptionFlags.None;
                                            syncKind = CacheSyncKind.Online;
                                        }

                                        try
                                        {
                                            destFile = docUI.Location(syncKind);
                                        }
                                        catch (Exception ex)
                                        {
                                            item.MsgTxt = ex.Message;
                                            destFile = string.Empty;
                                        }

                                        if (!asmImporter.UseAMFS)
                                        {
                                            try
                                            {
                                                docUI.SetLock(LockKind.Exclusive);
                                                item.CacheLocked = true;
                                            }
                                            catch
                                            {
                                                item.CacheLocked = false;
                                            }
                                        }

                                        if (!string.IsNullOrEmpty(destFile))
                                        {
                                            try
                                            {
                                                // In AMFS mode every object read from the repository
                                                // is released and the repository reopened before the
                                                // file is written. rootFolder is refreshed, so later
                                                // folders are resolved in the new session.
                                                if (asmImporter.UseAMFS)
                                                {
                                                    doc.Dispose();
                                                    doc = null;
                                                    foreach (TypeListItem typeItem in docTypes)
                                                        typeItem.Dispose();
                                                    docTypes.Clear();
                                                    foreach (FolderListItem folderItem in folders)
                                                        folderItem.Dispose();
                                                    folders.Clear();
                                                    asmImporter.ReOpenRepository();
                                                    rootFolder = asmImporter.DocRep.Root;
                                                }

                                                // Overwrites the destination, then sets its
                                                // attributes to Normal. In local mode the copy is
                                                // then uploaded. A missing destination file or any
                                                // exception counts as a failed copy.
                                                File.Copy(srcPath, destFile, true);
                                                FileInfo destInfo = new FileInfo(destFile);
                                                if (destInfo.Exists)
                                                {
                                                    destInfo.Attributes = FileAttributes.Normal;
                                                    if (!asmImporter.UseAMFS)
                                                        docUI.Sync(CacheSyncKind.Upload);
                                                }
                                                else
                                                {
                                                    item.MsgTxt = Resources.Resources.LogMsg_CopyFailed;
                                                    destFile = string.Empty;
                                                }
                                            }
                                            catch
                                            {
                                                item.MsgTxt = Resources.Resources.LogMsg_CopyFailed;
                                                destFile = string.Empty;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                destFile = string.Empty;
                            }
                        }
                        else
                        {
                            // A kept document is not copied over, but it still gets its location
                            // and lock. The item can therefore end as StatOK and take part in the
                            // later passes.
                            using (BCDocumentUI docUI = new BCDocumentUI(doc))
                            {
                                CacheSyncKind syncKind;
                                if (!asmImporter.UseAMFS)
                                {
                                    docUI.Options = StorageOptionFlags.LocalWorkspace;
                                    syncKind = CacheSyncKind.Download;
                                }
                                else
                                {
                                    docUI.Options = StorageOptionFlags.None;
                                    syncKind = CacheSyncKind.Online;
                                }

                                try
                                {
                                    destFile = docUI.Location(syncKind);
                                }
                                catch (Exception ex)
                                {
                                    item.MsgTxt = ex.Message;
                                    destFile = string.Empty;
                                }

                                if (!asmImporter.UseAMFS)
                                {
                                    try
                                    {
                                        docUI.SetLock(LockKind.Exclusive);
                                        item.CacheLocked = true;
                                    }
                                    catch
                                    {
                                        item.CacheLocked = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // OpenCreateDestFolder returned null. If it also set the break flag, this
                        // returns false at once and DoWork ends.
                        item.MsgTxt = Resources.Resources.LogMsg_DestFolder;
                        item.Status = FileListItem.DocStatus.StatError;
                        destFile = string.Empty;
                        if (Shared.m_fShouldBreak)
                            return false;
                    }
                }
                else
                {
                    destFile = string.Empty;
                }

                // Single mode always marks a located item StatOK. Folder mode does so for NotSet,
                // and for any other non-OK status it first keeps the old message as a warning.
                if (!string.IsNullOrEmpty(destFile))
                {
                    item.DestFileName = destFile;
                    if (!asmImporter.IsFolderMode(false))
                    {
                        item.Status = FileListItem.DocStatus.StatOK;
                    }
                    else if (item.Status == FileListItem.DocStatus.NotSet)
                    {
                        item.Status = FileListItem.DocStatus.StatOK;
                    }
                    else if (item.Status != FileListItem.DocStatus.StatOK)
                    {
                        item.AddWarningTxt(item.MsgTxt);
                        item.Status = FileListItem.DocStatus.StatOK;
                    }

                    importedCnt++;
                    // Outside AMFS mode the repository is reopened after every
                    // Shared.docsInTransaction imports. AMFS mode already reopens it once per
                    // copied file above.
                    if (!asmImporter.UseAMFS && importedCnt >= Shared.docsInTransaction)
                    {
                        foreach (TypeListItem typeItem in docTypes)
                            typeItem.Dispose();
                        docTypes.Clear();
                        foreach (FolderListItem folderItem in folders)
                            folderItem.Dispose();
                        folders.Clear();
                        asmImporter.ReOpenRepository();
                        rootFolder = asmImporter.DocRep.Root;
                        importedCnt = 0;
                    }

                    // Records the source-to-destination pair, so later folder documents that
                    // reference this file find it through GetAlreadyImported and do not import it
                    // again.
                    if (asmImporter.IsFolderMode(false))
                        asmImporter.SetAlreadyImported(srcPath, item.DestFileName);
                }
                else
                {
                    // Without a destination file the item fails, and UpdateAssembly and
                    // SetDocToFinalState skip it.
                    item.Status = FileListItem.DocStatus.StatError;
                }

                processedCnt++;
                worker.ReportProgress(0, new ProgressInfo(null, null, null, processedCnt, null));
            }

            // Final cleanup. The caches and root folder are released, metadata is cleared, and the
            // repository is reopened for UpdateAssembly.
            foreach (TypeListItem typeItem in docTypes)
                typeItem.Dispose();
            docTypes.Clear();
            foreach (FolderListItem folderItem in folders)
                folderItem.Dispose();
            folders.Clear();
            if (rootFolder != null)
                rootFolder.Dispose();
            asmImporter.ClearMetaData();
            asmImporter.ReOpenRepository();
            return true;
        }

        /// <summary>
        /// Finds the vault document type for a file extension, caching results by type display
        /// name. The first row of the environment's mapped types wins; otherwise the default type
        /// is used. Example: if ipt and iam map to the same type, one cache entry holds both
        /// extensions, and later lookups for either hit the cache.
        /// </summary>
        private BCDocumentType GetBCDocumentType(BCRepository dcRep, List<TypeListItem> docTypes, string fileExt)
        {
            TypeListItem knownType = docTypes.Find(listItem => listItem.IsExtPresent(fileExt));
            if (knownType != null)
                return knownType.DocType;

            BCDocumentType docType = null;
            using (BCEnvironment environment = dcRep.Environment)
            {
                // An empty extension skips the mapping lookup and falls through to the default
                // type.
                if (!string.IsNullOrEmpty(fileExt))
                {
                    BCReadOnlyCollection<BCDocumentType> mappedTypes = environment.GetMappedDocumentTypes(fileExt);
                    if (mappedTypes != null && mappedTypes.Count > 0)
                    {
                        string typeId = mappedTypes.GetRowAMID(0);
                        docType = environment.GetDocumentType(typeId);
                    }
                }
                if (docType == null)
                    docType = environment.DefaultDocumentType;

                if (docType != null)
                {
                    string dispName = docType.DisplayName;
                    bool addNew = true;
                    // Different extensions that resolve to the same display name share one cache
                    // entry, gaining the new extension instead of adding a duplicate.
                    TypeListItem sameType = docTypes.Find(listItem => string.Compare(listItem.DocTypeName, dispName) == 0);
                    if (sameType != null)
                    {
                        sameType.AddExt(fileExt);
                        addNew = false;
                    }
                    if (addNew)
                    {
                        TypeListItem newItem = new TypeListItem();
                        newItem.SetDocType(docType, fileExt);
                        docTypes.Add(newItem);
                    }
                }
            }
            return docType;
        }

        /// <summary>
        /// Asks the naming service for a file name and returns true only when it differs from
        /// orgName. It is skipped for original-name mode, SolidWorks assemblies, or when the
        /// service is unavailable. Example: a calculated P-1001 with extension ipt gives
        /// P-1001.ipt. Any exception returns false, so the caller keeps the original name.
        /// </summary>
        private bool CalcFileName(BCDocument newDoc, string orgName, string filePath, ref string resName, string fileExt)
        {
            bool result = false;
            if (newDoc == null || asmImporter.UseOrgFileName || asmImporter.AsmType == AssemblyTypes.SolidWorks || !asmImporter.CanUseService)
                return result;

            try
            {
                // The document's display name and the host's file path are set before
                // CalculateFileName, so the service sees this file. Metadata is cleared again
                // right after the calculation.
                newDoc.DisplayName = orgName;
                asmImporter.ImpHost.File = filePath;
                using (BCObjectExtender extender = new BCObjectExtender(newDoc, asmImporter.SerProv))
                {
                    string calcName = extender.CalculateFileName();
                    asmImporter.ClearMetaData();
                    if (!string.IsNullOrEmpty(calcName))
                    {
                        // The service may return a name without an extension; the source extension
                        // is appended in that case.
                        if (calcName.IndexOf(".") < 0)
                            calcName = calcName + "." + fileExt;
                        if (calcName != orgName)
                        {
                            resName = calcName;
                            result = true;
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Only for Inventor assemblies when not in original-name mode. It finds the first
        /// work-list entry whose file name is the .iam's base name plus .idv, compared
        /// case-insensitively, and presets its NewName from the assembly's new name. This only
        /// affects entries CopyAndBuildFileList has not reached yet.
        /// </summary>
        private void SetNewDestName(string oldName, string newName, string fileExt)
        {
            if (asmImporter.UseOrgFileName || asmImporter.AsmType != AssemblyTypes.Inventor)
                return;

            if (string.Compare(fileExt, "iam", true) == 0)
            {
                string viewName = Path.GetFileNameWithoutExtension(oldName) + ".idv";
                viewName = viewName.ToLower();
                foreach (FileListItem item in asmImporter.WorkFileList)
                {
                    string srcPath = item.SourceFileName;
                    int namePos = srcPath.LastIndexOf("\\");
                    if (namePos >= 0)
                        namePos++;
                    else
                        namePos = 0;
                    if (string.Compare(srcPath.Substring(namePos).ToLower(), viewName, true) == 0)
                    {
                        item.NewName = newName + ".idv";
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns either the full path or just its file-name part. An empty file name, as for a
        /// path ending in a backslash, falls back to the full path.
        /// </summary>
        private string GetDocName(string docPath, bool nameOnly)
        {
            string docName = docPath;
            if (nameOnly)
            {
                string fileName = Path.GetFileName(docPath);
                if (!string.IsNullOrEmpty(fileName))
                    docName = fileName;
            }
            return docName;
        }

        /// <summary>
        /// Returns the destination of the first StatOK child of parent whose source matches
        /// docPath, case-insensitively. The match is on the full path, or on the file name when
        /// nameOnly is set. Returns an empty string when nothing matches.
        /// </summary>
        private string FindNewPath(string docPath, int parent, bool nameOnly)
        {
            string newPath = string.Empty;
            string docName = GetDocName(docPath, nameOnly);
            foreach (FileListItem item in asmImporter.WorkFileList)
            {
                if (item.Status == FileListItem.DocStatus.StatOK && item.IsChildOf(parent))
                {
                    string itemName = GetDocName(item.SourceFileName, nameOnly);
                    if (string.Compare(docName, itemName, true) == 0)
                    {
                        newPath = item.DestFileName;
                        break;
                    }
                }
            }
            return newPath;
        }

        /// <summary>
        /// Decides where a reference now points. A rooted path that already equals a child's
        /// destination returns false, since it needs no change. Otherwise it tries, in order: the
        /// full source path among the children, the importer's already-imported record, the path
        /// resolved against rootPath, and finally the file name alone. Found means a non-empty
        /// result that differs from the resolved full path; fullPath is empty unless the third
        /// lookup ran.
        /// </summary>
        private bool GetWhereImported(string rootPath, string orgPath, int parent, ref string impPath)
        {
            bool found = false;
            impPath = string.Empty;

            if (Path.IsPathRooted(orgPath))
            {
                foreach (FileListItem item in asmImporter.WorkFileList)
                {
                    if (item.Status == FileListItem.DocStatus.StatOK && item.IsChildOf(parent) && string.Compare(orgPath, item.DestFileName, true) == 0)
                        return found;
                }
                impPath = FindNewPath(orgPath, parent, false);
            }

            if (string.IsNullOrEmpty(impPath))
                asmImporter.GetAlreadyImported(orgPath, ref impPath);

            string fullPath = string.Empty;
            if (string.IsNullOrEmpty(impPath))
            {
                fullPath = Shared.MakeFullPath(rootPath, orgPath);
                impPath = FindNewPath(fullPath, parent, false);
                if (string.IsNullOrEmpty(impPath))
                    impPath = FindNewPath(orgPath, parent, true);
            }

            if (!string.IsNullOrEmpty(impPath) && string.Compare(impPath, fullPath, true) != 0)
                found = true;
            return found;
        }

        /// <summary>
        /// Rewrites each reference of the open document to the imported location found by
        /// GetWhereImported, then releases the COM objects. Returns true once a non-null reference
        /// collection was obtained; a null access object or missing collection gives false.
        /// </summary>
        private bool RedirectReferences(AMDocumentAccess docAccess, string rootOrgPath, int parent)
        {
            bool result = false;
            if (docAccess == null)
                return result;

            try
            {
                IAMReferences references = docAccess.References;
                if (references != null)
                {
                    result = true;
                    for (int count = references.Count, i = 1; i <= count; i++)
                    {
                        if (references[i] != null)
                        {
                            string newPath = string.Empty;
                            if (GetWhereImported(rootOrgPath, references[i].Path, parent, ref newPath))
                                references[i].Path = newPath;
                            Shared.ReleaseComObject(references[i]);
                        }
                    }
                    Shared.ReleaseComObject(references);
                }
            }
            catch (COMException ex)
            {
                Shared.ShowErrMsgAndStop(new NativeError(ex.ErrorCode, ex.Message));
            }
            return result;
        }

        /// <summary>
        /// Opens each imported file for writing, points its references at the imported copies, lets
        /// the update object update references and optionally title-block fields, then saves and
        /// closes. It reuses one access object across files in the same way as GetAssemblyFiles,
        /// and can run an Inventor migration and retry when opening needs it.
        /// </summary>
        private void UpdateAssembly(int invAsmDelay, BackgroundWorker worker)
        {
            int processedCnt = 0;
            asmImporter.CreateDocUpdate();
            AMDocumentAccess docAccess = null;
            AMDocumentUpdate6 docUpdate = asmImporter.DocUpdate as AMDocumentUpdate6;
            if (docUpdate == null)
            {
                bool migrationNeeded = false;
                Shared.DocAccessErrorMsg(amdaResultCode.amdaNotSupported, null, ref migrationNeeded);
                throw new AssemblyImportStopException(string.Empty);
            }

            foreach (FileListItem item in asmImporter.WorkFileList)
            {
                // Only StatOK items are considered. Unless migration is both allowed and forced,
                // items with no references found are skipped as well.
                bool process = item.Status == FileListItem.DocStatus.StatOK;
                if (process)
                {
                    if (!asmImporter.InventorMigrateAllow || !asmImporter.InventorMigrateForce)
                        process = item.FoundRefs > 0;
                }

                if (process)
                {
                    string destFile = item.DestFileName;
                    if (!string.IsNullOrEmpty(destFile))
                    {
                        bool ok = true;
                        worker.ReportProgress(0, new ProgressInfo(null, null, destFile, null, null));
                        BCDocument doc = null;
                        // Items whose vault document cannot be obtained are skipped without
                        // changing their status.
                        if (asmImporter.GetBCDocument(true, item, ref doc))
                        {
                            // Stays false in this method, so access objects open writable and the
                            // save step below runs whenever the document is dirty.
                            bool readOnly = false;
                            if (docAccess != null)
                            {
                                if (Shared.IsSameDocAccess(destFile, docAccess))
                                {
                                    amdaResultCode openResult = docAccess.Open(destFile, false);
                                    bool migrationNeeded = false;
                                    bool opened = Shared.DocAccessErrorMsg(openResult, destFile, ref migrationNeeded);
                                    // If opening needs a migration that is allowed for an Inventor
                                    // file, the file is migrated and reopened. The outcome is
                                    // added to the item as a warning either way.
                                    if (!opened && migrationNeeded && asmImporter.InventorMigrateAllow && asmImporter.IsInventorDoc(destFile))
                                    {
                                        worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress3_actionMigrating, null, null, null, null));
                                        if (asmImporter.InventorMigrate(destFile))
                                        {
                                            item.AddWarningTxt(Resources.Resources.Progress3_InvMigrationSucceeded);
                                            opened = Shared.DocAccessErrorMsg(docAccess.Open(destFile, false), destFile, ref migrationNeeded);
                                        }
                                        else
                                        {
                                            item.AddWarningTxt(Resources.Resources.Progress3_InvMigrationFailed);
                                        }
                                    }
                                    if (!opened)
                                    {
                                        item.Status = FileListItem.DocStatus.StatError;
                                        item.MsgTxt = Shared.errorTxt;
                                        ok = false;
                                    }
                                }
                                else if (docUpdate.IsValidDocAccess[destFile])
                                {
                                    Shared.ReleaseComObject(docAccess, true);
                                    docAccess = null;
                                }
                                else
                                {
                                    ok = false;
                                }
                            }

                            // Opens a new writable access. A migration-related failure gets one
                            // migration and one more open. On a successful retry the error helper
                            // is called with code 0 and an empty message to decide whether the
                            // file counts as opened.
                            if (ok && docAccess == null)
                            {
                                try
                                {
                                    docAccess = ((AMDocumentUpdate)asmImporter.DocUpdate).OpenDocumentAccessByPath(destFile, asmImporter.AsmSearchPath, readOnly);
                                }
                                catch (COMException ex)
                                {
                                    bool migrationNeeded = false;
                                    bool opened = Shared.DocUpdateErrorMsg(destFile, ex.ErrorCode, ex.Message, ref migrationNeeded);
                                    if (!opened && migrationNeeded && asmImporter.InventorMigrateAllow && asmImporter.IsInventorDoc(destFile))
                                    {
                                        worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress3_actionMigrating, null, null, null, null));
                                        if (asmImporter.InventorMigrate(destFile))
                                        {
                                            item.AddWarningTxt(Resources.Resources.Progress3_InvMigrationSucceeded);
                                            int errorCode = 0;
                                            string errorMsg = string.Empty;
                                            try
                                            {
                                                docAccess = ((AMDocumentUpdate)asmImporter.DocUpdate).OpenDocumentAccessByPath(destFile, asmImporter.AsmSearchPath, readOnly);
                                            }
                                            catch (COMException retryEx)
                                            {
                                                errorCode = retryEx.ErrorCode;
                                                errorMsg = retryEx.Message;
                                            }
                                            finally
                                            {
                                                opened = Shared.DocUpdateErrorMsg(destFile, errorCode, errorMsg, ref migrationNeeded);
                                            }
                                        }
                                        else
                                        {
                                            item.AddWarningTxt(Resources.Resources.Progress3_InvMigrationFailed);
                                        }
                                        worker.ReportProgress(0, new ProgressInfo(Resources.Resources.Progress3_lblMessage, null, null, null, null));
                                    }
                                    if (!opened)
                                    {
                                        item.Status = FileListItem.DocStatus.StatError;
                                        item.MsgTxt = Shared.errorTxt;
                                        if (docAccess != null)
                                        {
                                            Shared.ReleaseComObject(docAccess, true);
                                            docAccess = null;
                                        }
                                        ok = false;
                                    }
                                }
                            }

                            if (ok && docAccess != null)
                            {
                                // Unlike GetAssemblyFiles, the update object is attached as cache
                                // manager here, and both settings are applied to every file. The
                                // result of RedirectReferences decides whether the update steps
                                // run.
                                AMDocumentAccess3 docAccess3 = docAccess as AMDocumentAccess3;
                                if (docAccess3 == null)
                                    Shared.ShowUserMsgAndStop(Resources.Resources.License_CannotCheck);
                                docAccess3.AMLicensing = (IAMLicensing)asmImporter.LicMan;
                                docAccess3.CacheManager = (IAMDocCache)docUpdate;
                                ok = RedirectReferences(docAccess3, item.SourceFileName, item.Number);

                                if (ok)
                                {
                                    // The configured pause is applied only to Inventor assemblies
                                    // in AMFS mode, and only when the registry timeout is
                                    // non-zero.
                                    if (invAsmDelay != 0 && asmImporter.UseAMFS && docAccess3.Type == "Inventor Assembly")
                                        Thread.Sleep(invAsmDelay);

                                    AMDocument amDocument = null;
                                    // Reaches the COM document behind the vault document's
                                    // remoting proxy. amDocument stays null if the interceptor has
                                    // no AMDocument target.
                                    ComInterceptor interceptor = (ComInterceptor)RemotingServices.GetRealProxy(doc.UnderlyingObject);
                                    if (interceptor != null)
                                        amDocument = interceptor.TargetObject as AMDocument;

                                    try
                                    {
                                        // A rejected update marks the item as an error and
                                        // attaches the collected error messages. It then appends
                                        // the paths of references still unresolved after the
                                        // redirect.
                                        docUpdate.UpdateReferences(amDocument, docAccess);
                                    }
                                    catch (COMException ex)
                                    {
                                        bool migrationNeeded = false;
                                        if (!Shared.DocUpdateErrorMsg(destFile, ex.ErrorCode, ex.Message, ref migrationNeeded))
                                        {
                                            item.Status = FileListItem.DocStatus.StatError;
                                            item.MsgTxt = Shared.errorTxt;
                                            item.ExtMsgList = Shared.errorCollection;
                                            Shared.errorCollection.Clear();
                                            List<string> unresolved = new List<string>();
                                            try
                                            {
                                                IAMReferences references = docAccess.References;
                                                if (references != null)
                                                {
                                                    for (int count = references.Count, i = 1; i <= count; i++)
                                                    {
                                                        if (references[i] != null)
                                                        {
                                                            if (!references[i].IsResolved)
                                                                unresolved.Add(references[i].Path);
                                                            Shared.ReleaseComObject(references[i]);
                                                        }
                                                    }
                                                    Shared.ReleaseComObject(references);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            item.ExtMsgList.AddRange(unresolved);
                                        }
                                    }

                                    // Title-block fields are read only when the option is set.
                                    // Their errors are handled the same way as a failed reference
                                    // update.
                                    if (asmImporter.ImportTitleBlocks)
                                    {
                                        try
                                        {
                                            docUpdate.ReadTitleBlockFields(amDocument, docAccess, Type.Missing);
                                        }
                                        catch (COMException ex)
                                        {
                                            bool migrationNeeded = false;
                                            if (!Shared.DocUpdateErrorMsg(destFile, ex.ErrorCode, ex.Message, ref migrationNeeded))
                                            {
                                                item.Status = FileListItem.DocStatus.StatError;
                                                item.MsgTxt = Shared.errorTxt;
                                                item.ExtMsgList = Shared.errorCollection;
                                                Shared.errorCollection.Clear();
                                            }
                                        }
                                    }
                                }

                                // The vault document is released and the repository reopened
                                // before the file is saved and closed.
                                doc.Dispose();
                                asmImporter.ReOpenRepository();

                                if (docAccess.IsDirty && !readOnly)
                                {
                                    int saveTries = 0;
                                    amdaResultCode saveResult;
                                    while (true)
                                    {
                                        saveResult = docAccess.Save();
                                        // Saves are retried only in AMFS mode, and only while the
                                        // result is an unknown error or a sharing violation, with
                                        // a one-second pause between tries. Because the loop stops
                                        // on saveTries > maxNumberOfSave (5), a file gets at most
                                        // seven save attempts and about six seconds of waiting. Any
                                        // other result, or local-workspace mode, ends the loop after
                                        // the first save.
                                        if (!asmImporter.UseAMFS || saveTries > maxNumberOfSave || saveResult != amdaResultCode.amdaUnknownError && saveResult != amdaResultCode.amdaSharingViolation)
                                            break;
                                        Thread.Sleep(1000);
                                        saveTries++;
                                    }
                                    bool saveMigrationNeeded = false;
                                    if (!Shared.DocAccessErrorMsg(saveResult, destFile, ref saveMigrationNeeded))
                                    {
                                        item.Status = FileListItem.DocStatus.StatError;
                                        item.MsgTxt = Shared.errorTxt;
                                    }
                                }

                                // A close failure is reported through the helper but does not
                                // change the item's status.
                                amdaResultCode closeResult = docAccess.Close();
                                bool closeMigrationNeeded = false;
                                Shared.DocAccessErrorMsg(closeResult, destFile, ref closeMigrationNeeded);
                            }
                            else
                            {
                                // Without a usable access object, the vault document is still
                                // released.
                                doc.Dispose();
                            }
                        }
                    }
                }

                processedCnt++;
                worker.ReportProgress(0, new ProgressInfo(null, null, null, processedCnt, null));
            }

            // The last access object is released once after the loop, then the update object is
            // closed and the repository reopened for the final pass.
            if (docAccess != null)
            {
                Shared.ReleaseComObject(docAccess, true);
                docAccess = null;
            }
            asmImporter.CloseDocUpdate();
            asmImporter.ReOpenRepository();
        }

        /// <summary>
        /// Runs only in release mode or in local-workspace mode. Release mode walks the levels from
        /// MaxLevel down to MinLevel and enumerates the items at each level, so referenced files,
        /// which sit one level deeper than their parents, end their draft versions before the
        /// documents that use them. Example: for levels 0 to 2 it handles level 2, then 1, then 0.
        /// Otherwise every item is visited once, from last to first.
        /// </summary>
        private void SetDocToFinalState(BackgroundWorker worker)
        {
            if (asmImporter.OnImportDoc == ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE || !asmImporter.UseAMFS)
            {
                string versionComment = Resources.Resources.Progress3_CreatedBy;
                int startIndex, endIndex;
                int sinceReopenCnt = 0;
                int processedCnt = 0;

                if (asmImporter.OnImportDoc == ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE)
                {
                    startIndex = asmImporter.MaxLevel;
                    endIndex = asmImporter.MinLevel;
                }
                else
                {
                    startIndex = asmImporter.WorkFileList.Count - 1;
                    endIndex = 0;
                }

                for (int index = startIndex; index >= endIndex; index--)
                {
                    if (asmImporter.OnImportDoc == ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE)
                        asmImporter.ResetLevelEnum(index);

                    // In release mode this loop runs until NextEntryByLevel returns null for the
                    // level. In the other mode it runs once per index.
                    do
                    {
                        FileListItem item;
                        if (asmImporter.OnImportDoc == ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE)
                            item = asmImporter.NextEntryByLevel;
                        else
                            item = asmImporter.WorkFileList[index];
                        if (item == null)
                            break;

                        string fileName = Path.GetFileName(item.DestFileName);
                        worker.ReportProgress(0, new ProgressInfo(null, null, fileName, null, null));

                        if (item.Status == FileListItem.DocStatus.StatOK)
                        {
                            BCDocument doc = null;
                            if (asmImporter.GetBCDocument(false, item, ref doc))
                            {
                                using (doc)
                                {
                                    // Local-workspace mode uploads the final file and releases the
                                    // lock taken by CopyAndBuildFileList. Errors are ignored, so
                                    // CacheLocked stays true if unlocking fails.
                                    if (!asmImporter.UseAMFS)
                                    {
                                        using (BCDocumentUI docUI = new BCDocumentUI(doc))
                                        {
                                            try
                                            {
                                                docUI.Options = StorageOptionFlags.LocalWorkspace;
                                                docUI.Sync(CacheSyncKind.Upload);
                                            }
                                            catch
                                            {
                                            }
                                            if (item.CacheLocked)
                                            {
                                                try
                                                {
                                                    docUI.SetLock(LockKind.None);
                                                    item.CacheLocked = false;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    // Ends the draft version with the created-by comment. A
                                    // failure is ignored, and the document stays in draft.
                                    if (asmImporter.OnImportDoc == ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE)
                                    {
                                        try
                                        {
                                            doc.Versionable.EndDraftVersion(EndDraftVersionFlags.None, versionComment);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }

                                // The repository is reopened after every Shared.docsInTransaction
                                // successfully handled items.
                                sinceReopenCnt++;
                                if (sinceReopenCnt >= Shared.docsInTransaction)
                                {
                                    asmImporter.ReOpenRepository();
                                    sinceReopenCnt = 0;
                                }
                            }
                        }
                        else if (item.CacheLocked)
                        {
                            BCDocument doc = null;
                            if (asmImporter.GetBCDocument(false, item, ref doc))
                            {
                                using (doc)
                                using (BCDocumentUI docUI = new BCDocumentUI(doc))
                                {
                                    if (!asmImporter.UseAMFS)
                                        docUI.Options = StorageOptionFlags.LocalWorkspace;
                                    else
                                        docUI.Options = StorageOptionFlags.None;
                                    try
                                    {
                                        docUI.SetLock(LockKind.None);
                                        item.CacheLocked = false;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        processedCnt++;
                        worker.ReportProgress(0, new ProgressInfo(null, null, null, processedCnt, null));
                    } while (asmImporter.OnImportDoc == ON_IMPORT_DOCUMENT.AS_IMPORTDOC_RELEASE);
                }
                // Runs after all levels or indexes have been handled. It is not reached in AMFS
                // mode without release.
                asmImporter.CloseRepository(false);
            }
        }

        /// <summary>
        /// The button is disabled on the first click. DoWork sees the request only at its next
        /// document boundary.
        /// </summary>
        private void btnAbort_Click(object sender, EventArgs e)
        {
            btnAbort.Enabled = false;
            myBackgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Null fields leave their controls unchanged, so one ProgressInfo can update a single
        /// control. Example: (null, null, null, 3, null) only moves the local bar to 3. The values
        /// must lie within each bar's range, which is why Maximum is set before a pass starts
        /// counting.
        /// </summary>
        private void SetProgressInfo(ProgressInfo progressInfo)
        {
            if (progressInfo.Message != null)
                lblMessage.Text = progressInfo.Message;
            if (progressInfo.Action != null)
                lblAction.Text = progressInfo.Action;
            if (progressInfo.FileName != null)
                lblFilename.Text = progressInfo.FileName;
            if (progressInfo.LocalProgress.HasValue)
                pBarLocalProgress.Value = progressInfo.LocalProgress.Value;
            if (progressInfo.OverProgress.HasValue)
                pBarOverallProgress.Value = progressInfo.OverProgress.Value;
        }

        /// <summary>
        /// Adds CP_NOCLOSE_BUTTON to the class style, so the dialog cannot be closed from its title
        /// bar while the import runs.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ClassStyle = createParams.ClassStyle | CP_NOCLOSE_BUTTON;
                return createParams;
            }
        }

        /// <summary>
        /// Releases the resources used by the Form.
        /// </summary>
        /// <param name="disposing">True, if resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            // The form's own components are released only on an explicit dispose, before the base
            // form is disposed.
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Initializes the components of this Form Window.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblAction = new System.Windows.Forms.Label();
            this.lblFilename = new System.Windows.Forms.Label();
            this.pBarLocalProgress = new System.Windows.Forms.ProgressBar();
            this.lblOverallProgress = new System.Windows.Forms.Label();
            this.pBarOverallProgress = new System.Windows.Forms.ProgressBar();
            this.btnAbort = new System.Windows.Forms.Button();
            this.lblCurProgress = new System.Windows.Forms.Label();
            this.myBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(369, 35);
            this.lblMessage.TabIndex = 0;
            // 
            // lblAction
            // 
            this.lblAction.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.lblAction.Location = new System.Drawing.Point(12, 44);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(369, 29);
            this.lblAction.TabIndex = 1;
            // 
            // lblFilename
            // 
            this.lblFilename.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.lblFilename.Location = new System.Drawing.Point(12, 73);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(369, 65);
            this.lblFilename.TabIndex = 2;
            // 
            // pBarLocalProgress
            // 
            this.pBarLocalProgress.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.pBarLocalProgress.Location = new System.Drawing.Point(12, 160);
            this.pBarLocalProgress.Name = "pBarLocalProgress";
            this.pBarLocalProgress.Size = new System.Drawing.Size(369, 17);
            this.pBarLocalProgress.TabIndex = 3;
            // 
            // lblOverallProgress
            // 
            this.lblOverallProgress.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.lblOverallProgress.Location = new System.Drawing.Point(12, 192);
            this.lblOverallProgress.Name = "lblOverallProgress";
            this.lblOverallProgress.Size = new System.Drawing.Size(369, 13);
            this.lblOverallProgress.TabIndex = 4;
            this.lblOverallProgress.Text = "Overall progress:";
            // 
            // pBarOverallProgress
            // 
            this.pBarOverallProgress.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.pBarOverallProgress.Location = new System.Drawing.Point(12, 208);
            this.pBarOverallProgress.Name = "pBarOverallProgress";
            this.pBarOverallProgress.Size = new System.Drawing.Size(369, 17);
            this.pBarOverallProgress.TabIndex = 5;
            // 
            // btnAbort
            // 
            this.btnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnAbort.Location = new System.Drawing.Point(306, 250);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(75, 23);
            this.btnAbort.TabIndex = 6;
            this.btnAbort.Text = "Abort";
            this.btnAbort.UseVisualStyleBackColor = true;
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // lblCurProgress
            // 
            this.lblCurProgress.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.lblCurProgress.Location = new System.Drawing.Point(12, 144);
            this.lblCurProgress.Name = "lblCurProgress";
            this.lblCurProgress.Size = new System.Drawing.Size(369, 13);
            this.lblCurProgress.TabIndex = 7;
            this.lblCurProgress.Text = "Current progress:";
            // 
            // myBackgroundWorker
            // 
            this.myBackgroundWorker.WorkerReportsProgress = true;
            this.myBackgroundWorker.WorkerSupportsCancellation = true;
            this.myBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.myBackgroundWorker_DoWork);
            this.myBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.myBackgroundWorker_ProgressChanged);
            this.myBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.myBackgroundWorker_RunWorkerCompleted);
            // 
            // ImportRunner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 285);
            this.Controls.Add(this.lblCurProgress);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.pBarOverallProgress);
            this.Controls.Add(this.lblOverallProgress);
            this.Controls.Add(this.pBarLocalProgress);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ImportRunner";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "ImportRunner";
            this.Load += new System.EventHandler(this.ImportRunner_Load);
            ResumeLayout(false);
        }

        #endregion
    }
}
