/*
 * Drives an import of files into a document vault. It holds the repository, namespace, license and
 * metadata service objects, builds a work list of source files with dependency levels, and tracks
 * which sources have already been imported. In folder mode, BuildImportList fills ImportList from
 * a directory tree and GetNextImportDoc hands out the paths one by one, skipping those recorded
 * through SetAlreadyImported. Otherwise WorkFileList is filled through AddNewListEntry and walked
 * one level at a time with ResetLevelEnum and NextEntryByLevel. Inventor is started on demand to
 * migrate documents and shut down again, while CheckInventor creates an apprentice server
 * separately; CloseGlobData, also run by Dispose, releases everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using bc_e = BlueCieloECM;
using bci = BlueCieloECM.InnoCielo.Interop;

using PrileTro;

namespace PrileTro
{
    /// <summary>
    /// Owns the vault client objects it holds: the setters for VaultLink, DocRep and NameSpace
    /// dispose the previous value, so assigning one of them hands ownership over to this class.
    /// </summary>
    internal class AssemblyImporter : IDisposable
    {
        /// <summary>
        /// MaxLevel and MinLevel hold the highest and lowest level passed to AddNewListEntry. They
        /// start at the sentinels 0 and 32767 so the first entry sets both; for example, a single
        /// entry at level 2 leaves MinLevel = MaxLevel = 2.
        /// </summary>
        public int MaxLevel = 0;
        public int MinLevel = 32767;
        public ExistingDocAction ExistingAction;
        /// <summary>
        /// Cursor for NextEntryByLevel. A CurPos of -1 means ResetLevelEnum has not been called
        /// since construction or InitLists, and the property then returns null.
        /// </summary>
        int CurPos = -1;
        int CurLevel = -1;
        private bc_e.InnoCielo.Meridian.Client.BCVaultLink mvarVaultLink;
        private bci.AMLink.AMLinkWorkSpace mvarLinkWorkSpace;
        private bc_e.InnoCielo.Meridian.Server.BCRepository mvarDocRep;
        private bc_e.InnoCielo.Meridian.Client.BCNameSpace mvarNameSpace;
        private bool mvarVaultSelected = false;
        private string mvarAsmFilter;
        private AssemblyTypes mvarAsmType;
        private bool useOrgFileName = true;

        public string VaultName { get; set; }
        public string RootDir { get; set; }
        public bool UseAMFS { get; set; }
        public List<FileListItem> WorkFileList { get; set; }
        /// <summary>
        /// Set by GetDocIniState from the work-isolation setting of the current work package or
        /// repository.
        /// </summary>
        public bc_e.InnoCielo.Meridian.Server.DocumentWorkflowFlags DocInitState { get; set; }
        public bci.AMEdm.ON_IMPORT_DOCUMENT OnImportDoc { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string LogFileName { get; set; }

        public bool UseOrgFileName
        {
            get { return useOrgFileName; }
            set { useOrgFileName = value; }
        }
        /// <summary>
        /// Set by the first InitMetaData call and not cleared anywhere in this class, so the
        /// metadata services are built at most once per instance.
        /// </summary>
        private bool ServiceCreated { get; set; }
        /// <summary>
        /// Becomes true only when InitMetaData completes every step, and goes back to false in
        /// DestroyMetaData.
        /// </summary>
        public bool CanUseService { get; set; } = false;
        public bc_e.InnoCielo.Meridian.Client.BCObjectExtender ObjExt { get; set; }
        public bc_e.InnoCielo.Meridian.Client.BCServiceProvider SerProv { get; set; }
        public bc_e.InnoCielo.Meridian.Scripting.BCSMetadata MetaDataSer { get; set; }
        bci.AMEdmUI.IAMClientApp ClientApp { get; set; }
        public ImportHost ImpHost { get; set; }
        public LicenseMan LicMan { get; set; }
        public bci.AMDocUpdateUtl.AMDocUpdateUtl DocUpdate { get; set; }

        public string StartFolder{ get; set; }
        /// <summary>
        /// A non-null ImportList is what marks folder mode; IsFolderMode and SetFolderMode both
        /// rely on it.
        /// </summary>
        List<string> ImportList { get; set; }
        /// <summary>
        /// Maps lowercased full source paths to the path each was imported as. SetAlreadyImported
        /// creates it lazily and InitLists drops it.
        /// </summary>
        Dictionary<string, string> DoneList { get; set; }
        /// <summary>
        /// Index of the next ImportList entry that GetNextImportDoc will examine, which is also the
        /// count of entries already handed out or skipped.
        /// </summary>
        int CurImpDocNumber { get; set; }
        public bool RaiseNewObjectEvents { get; set; }
        public bool ImportTitleBlocks { get; set; }
        /// <summary>
        /// Caches a successful CheckInventor result, so later calls without fCreateAppr do not try
        /// to create the apprentice server again.
        /// </summary>
        bool InvChecked { get; set; }
        /// <summary>
        /// Late-bound apprentice server created from its ProgID in CheckInventor and released by
        /// CloseApprentice.
        /// </summary>
        public object ApprSrv { get; set; }
        /// <summary>
        /// Running Inventor application created by StartInventor; TerminateInventor quits it and
        /// sets this back to null.
        /// </summary>
        Inventor.Application m_objInventor
        {
            get; set;
        }

        public bool InventorMigrateAllow { get; set; }
        public bool InventorMigrateForce { get; set; }
        public bool WasAborted { get; set; }
        public bc_e.InnoCielo.Meridian.Client.BCVaultLink VaultLink {
            get
            {
                return mvarVaultLink;
            }

            // Disposes the previous link before storing the new one. VaultSelected follows from
            // the new link, so a link with an empty DataStoreName leaves the importer unselected.
            set
            {
                if (mvarVaultLink != null)
                {
                    mvarVaultLink.Dispose();
                    mvarVaultLink = null;
                }
                mvarVaultLink = value;
                mvarVaultSelected = !String.IsNullOrEmpty(mvarVaultLink.DataStoreName);
            }
        }
        public bci.AMLink.AMLinkWorkSpace LinkWorkSpace
        {
            get
            {
                // Created lazily on first access. CloseRepository and ReOpenRepository release it,
                // so the next read builds and initialises a fresh workspace.
                if (mvarLinkWorkSpace == null)
                {
                    mvarLinkWorkSpace = new bci.AMLink.AMLinkWorkSpaceClass();
                    // When the IAMLinkWorkSpace13 interface is available, the workspace is
                    // initialised in vaulted access mode; otherwise the plain Initialise is used.
                    bci.AMLink.IAMLinkWorkSpace13 ws13 = mvarLinkWorkSpace as bci.AMLink.IAMLinkWorkSpace13;
                    if (ws13 != null)
                    {
                        ws13.InitialiseEx(bci.AMLink.amlinkAccessMode.amlkVaulted);
                    }
                    else
                    {
                        mvarLinkWorkSpace.Initialise();
                    }
                }
                return mvarLinkWorkSpace;
            }
        }
        public bc_e.InnoCielo.Meridian.Server.BCRepository DocRep
        {
            get
            {
                return mvarDocRep;
            }

            set
            {
                // Assigning a repository disposes the one held before, including when null is
                // assigned. A replaced repository must therefore not be used afterwards.
                if (mvarDocRep != null)
                {
                    mvarDocRep.Dispose();
                    mvarDocRep = null;
                }
                mvarDocRep = value;
            }
        }
        public bc_e.InnoCielo.Meridian.Client.BCNameSpace NameSpace
        {
            get
            {
                return mvarNameSpace; 
            }

            set
            {
                // As with DocRep, the previous namespace is disposed on assignment. GetBCDocument
                // clears mvarNameSpace directly whenever it wants to keep the current one alive.
                if (mvarNameSpace != null)
                {
                    mvarNameSpace.Dispose();
                    mvarNameSpace = null;
                }
                mvarNameSpace = value;
            }
        }
        public bool VaultSelected
        {
            get
            {
                return mvarVaultSelected;
            }
        }
        public string AsmSearchPath { get; set; }
        public string AsmFilter
        {
            get
            {
                return mvarAsmFilter;
            }
        }
        public AssemblyTypes AsmType
        {
            get { return mvarAsmType; }
            // The value is also mirrored into Helpers.Shared.asmType. Each listed type sets a
            // file-dialog filter in the Windows Forms format of "description|pattern" pairs and
            // clears AsmSearchPath; a value not listed keeps the previous filter and search path.
            set
            {
                mvarAsmType = value;
                Helpers.Shared.asmType = value;
                switch (mvarAsmType)
                {
                    case AssemblyTypes.None:
                        mvarAsmFilter = string.Empty;
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.AutoCAD:
                        mvarAsmFilter = "AutoCAD Drawing Files (*.dwg)|*.dwg";
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.Inventor:
                        // Three pairs: assemblies, drawings with two extensions, and
                        // presentations.
                        mvarAsmFilter = "Inventor Assembly Files (*.iam)|*.iam|Inventor Drawing Files (*.idw;*.dwg)|*.idw;*.dwg|" +
                   "Inventor Presentation Files (.ipn)|*.ipn";
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.SolidWorks:
                        mvarAsmFilter = "SolidWorks Assembly Files (*.sldasm;*.asm)|*.sldasm;*.asm|" +
                    "SolidWorks Drawing Files (.slddrw;*.drw)|*.slddrw;*.drw";
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.SheetSet:
                        mvarAsmFilter = "AutoCAD SheetSet (*.dst)|*.dst";
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.Microstation:
                        mvarAsmFilter = "Microstation Assembly Files (*.dgn)|*.dgn";
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.AutoCADEl:
                        mvarAsmFilter = "AutoCAD Electrical Projects (*.wdp)|*.wdp";
                        AsmSearchPath = string.Empty;
                        break;
                    case AssemblyTypes.AutoCADPnID:
                        mvarAsmFilter = "AutoCAD Plant 3D Projects (*.xml)|*.xml";
                        AsmSearchPath = string.Empty;
                        break;
                }

            }
        }

        /// <summary>
        /// Folder mode means ImportList exists. With fStarted set, at least one entry must also
        /// have been taken by GetNextImportDoc, so right after InitLists IsFolderMode(true) is
        /// false while IsFolderMode() is true.
        /// </summary>
        public bool IsFolderMode(bool fStarted=false)
        {
            bool fret = false;
            if (ImportList != null)
            {
                if (!fStarted)
                {
                    fret = true;
                }
                else
                {
                    if (CurImpDocNumber > 0)
                    {
                        fret = true;
                    }
                }
            }
            return fret;
        }

        /// <summary>
        /// Turning folder mode on always starts with a fresh, empty ImportList; turning it off
        /// drops the list and shuts Inventor down. Either way the flag is copied into
        /// Helpers.Shared.folderMode.
        /// </summary>
        public void SetFolderMode(bool folderMode)
        {
            if (folderMode)
            {
                if (ImportList != null)
                {
                    ImportList.Clear();
                }
                ImportList = new List<string>();
                Helpers.Shared.folderMode = true;
            }
            else
            {
                Helpers.Shared.folderMode = false;
                if (ImportList != null)
                {
                    ImportList.Clear();
                    ImportList = null;
                }
                CloseInventor();
            }
        }

        /// <summary>
        /// The apprentice server is released only when the type actually changes, before the
        /// AsmType setter swaps the dialog filter. Passing the current type changes nothing.
        /// </summary>
        public void CheckIsNewType(AssemblyTypes asmNewType)
        {
            if (AsmType != asmNewType)
            {
                CloseApprentice();
                AsmType = asmNewType;
            }
        }
        /// <summary>
        /// Walks the add-ins of the running Inventor through their one-based indexer. It
        /// deactivates the first add-in whose class ID matches either listed string, compared
        /// without regard to case, and stops there; any COM error ends the walk silently.
        /// </summary>
        private void UnloadAMLink()
        {
            if (m_objInventor == null) { return; }
            try
            {
                Inventor.ApplicationAddIns objAddins = m_objInventor.ApplicationAddIns;
                if (objAddins != null)
                {
                    int icount = objAddins.Count;
                    for (int idx = 1; idx <= icount; idx++)
                    {
                        Inventor.ApplicationAddIn objAdd = objAddins[idx];
                        string sclassID = objAdd.ClassIdString;
                        if (string.Compare(sclassID, "{17987817-FB41-443C-B591-5F2560785798}", true) == 0 ||
                            string.Compare(sclassID, "{5C2FB559-73BF-4594-9640-053481703C98}", true) == 0)
                        {
                            objAdd.Deactivate();
                            break;
                        }
                        Helpers.Shared.ReleaseComObject(objAdd);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// For every add-in enabled at startup, polls Activated up to Times times, sleeping
        /// Interval milliseconds between polls. Other add-ins are not waited for. StartInventor
        /// passes 100 and 10, so each add-in gets at most about one second.
        /// </summary>
        private void WaitForAddInsLoaded(int Interval, int Times)
        {
            if (m_objInventor == null) { return; }
            Inventor.ApplicationAddIns objAddins = m_objInventor.ApplicationAddIns;
            foreach (Inventor.ApplicationAddIn objAddin in objAddins)
            {
                int iTries = Times;
                if (objAddin.StartUpEnabled)
                {
                    while (iTries-- > 0 && !objAddin.Activated)
                    {
                        System.Threading.Thread.Sleep(Interval);
                    }
                }
            }
        }
        /// <summary>
        /// Creates the application from its ProgID only when none is held, switches it to silent
        /// operation, deactivates the matched add-in and then waits for the others to load. Returns
        /// true when an instance is held and false when the ProgID is not registered or creation
        /// yields nothing; an exception from creation is not caught here.
        /// </summary>
        private bool StartInventor()
        {
            bool fret = false;
            if (m_objInventor == null)
            {
                Type invAppType = Helpers.Shared.GetTypeFromProgID("Inventor.Application");
                if (invAppType != null)
                {
                    m_objInventor = Activator.CreateInstance(invAppType) as Inventor.Application;
                    if (m_objInventor != null)
                    {
                        fret = true;
                        m_objInventor.SilentOperation = true;
                        UnloadAMLink();
                        WaitForAddInsLoaded(100, 10);
                    }
                }
            }
            else
            {
                fret = true;
            }
            return fret;
        }

        /// <summary>
        /// Opens the document in Inventor, marks it dirty and saves it so the running version
        /// rewrites it. Success means the build recorded in the saved file is at least that of the
        /// application. Any failure during open or save gives false, and whenever a document was
        /// opened it is closed without saving again and its COM object is released.
        /// </summary>
        public bool InventorMigrate(string docName)
        {
            bool fret = false;
            if (StartInventor())
            {
                int iMajor = m_objInventor.SoftwareVersion.Major;
                Inventor._Document iInvDoc = null;
                try
                {
                    // Major versions below 14 call OpenDocument through reflection; later ones use
                    // Documents.Open with its second argument false.
                    if (iMajor < 14)
                    {
                        iInvDoc = typeof(Inventor.Application).GetMethod("OpenDocument")
                                        .Invoke(m_objInventor, new object[] { docName }) as Inventor._Document;
                    }
                    else
                    {
                        iInvDoc = m_objInventor.Documents.Open(docName, false) as Inventor._Document;
                    }
                    // Setting Dirty makes Save write the file even though nothing was edited.
                    iInvDoc.Dirty = true;
                    iInvDoc.Save();
                    // For example, a file last saved by an older build has a lower BuildIdentifier
                    // until this save, after which it equals the application's and fret is true.
                    fret = (iInvDoc.SoftwareVersionSaved.BuildIdentifier >= m_objInventor.SoftwareVersion.BuildIdentifier);
                }
                catch { }
                finally
                {
                    if (iInvDoc != null)
                    {
                        iInvDoc.Close(false);
                        Helpers.Shared.ReleaseComObject(iInvDoc, true);
                    }

                }
            }
            return fret;
        }

        /// <summary>
        /// The test is a case-insensitive substring match anywhere in the path, not an extension
        /// check. "part.ipt.old" also returns true, as does any path through a folder whose name
        /// contains ".iam".
        /// </summary>
        public bool IsInventorDoc(string sDocName)
        {
            string tstDocName = sDocName.ToUpper();
            bool ret = false;
            if (tstDocName.Contains(".IAM") || tstDocName.Contains(".IDW") ||
                tstDocName.Contains(".IDE") || tstDocName.Contains(".IPT") ||
                tstDocName.Contains(".IPN"))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Once a check has succeeded, returns the cached true without doing anything unless
        /// fCreateAppr forces a recheck. A recheck clears the flag, then accepts an existing
        /// ApprSrv or tries to create one from its ProgID. Any creation error leaves the result
        /// false, so a failed check is tried again on the next call.
        /// </summary>
        public bool CheckInventor(bool fCreateAppr)
        {
            // if we need to recheck connection (initial check failed)
            if (!InvChecked | fCreateAppr)
            {
                InvChecked = false;
                if (ApprSrv == null)
                {
                    try
                    {
                        Type invAppType = Helpers.Shared.GetTypeFromProgID("Inventor.ApprenticeServer");
                        if (invAppType != null)
                        {
                            ApprSrv = Activator.CreateInstance(invAppType);
                            if (ApprSrv != null)
                            {
                                InvChecked = true;
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    InvChecked = true;
                }
            }
            return InvChecked;
        }

        protected void CloseInventor()
        {
            TerminateInventor();
        }

        /// <summary>
        /// Returns the process id of the running Inventor only when its major version is at least
        /// 11 and the TerminateInventor11 registry value under the active product's InventorLink
        /// key is positive. In every other case, or when no main window handle is reported, it
        /// returns 0, and TerminateInventor then never forces the process to end.
        /// </summary>
        private int GetInventorProcessID()
        {
            int iProcessId = 0;
            if (m_objInventor == null)
            {
                return iProcessId;
            }

            if (m_objInventor.SoftwareVersion.Major < 11)
            {
                return iProcessId;
            }

            // Get the registry location that contains the information for this computer.
            string sActiveProdKey = string.Empty;
            if (Helpers.Shared.RegGetString(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Cyco", "Active Product", ref sActiveProdKey))
            {
                // Determine if the option to Terminate Inventor after checkin is enabled.
                string sInvLinkInfoKey = "SOFTWARE\\Cyco\\" + sActiveProdKey + "\\CurrentVersion\\InventorLink";
                int iTerminateInventor = 0;
                if (!Helpers.Shared.RegGetDWord(Microsoft.Win32.Registry.LocalMachine, sInvLinkInfoKey, "TerminateInventor11", ref iTerminateInventor) || iTerminateInventor <= 0)
                {
                    return iProcessId;
                }
            }
            else
            {
                return iProcessId;
            }

            // Get the handle of the Inventor user interface.
            int hWndMainframe = m_objInventor.MainFrameHWND;
            // Get the process id based on the window handle.
            if (hWndMainframe != 0)
            {
                IntPtr mainFrameHandle = new IntPtr(hWndMainframe);

                // GetWindowThreadProcessId writes the id of the process that owns the main window
                // into iProcessId.
                Helpers.Win32NativeMethods.GetWindowThreadProcessId(mainFrameHandle, out iProcessId);
            }

            return iProcessId;
        }

        /// <summary>
        /// The process object is fetched before Quit because the process id is read through
        /// m_objInventor, which is cleared right after. Quit is always attempted; the process is
        /// killed only when one was found and it is still running after one second. With a process
        /// id of 0, the application is only asked to quit.
        /// </summary>
        private void TerminateInventor()
        {
            //Obtain the Inventor process ID if the correct registry settings are enabled
            int iProcessId = GetInventorProcessID();

            //If we have a valid procID, get the process object
            System.Diagnostics.Process invProcess = null;
            if (iProcessId != 0)
            {
                // GetProcessById throws for a process that has already exited, which is then
                // treated as no process found.
                try { invProcess = System.Diagnostics.Process.GetProcessById(iProcessId); }
                catch {}
            }

            //Try to close Inventor via the API.
            if (m_objInventor != null)
            {
                try { m_objInventor.Quit(); }
                catch {}
                m_objInventor = null;
            }

            if (invProcess != null)
            {
                //Wait for Inventor to close for a few seconds.
                if (!invProcess.WaitForExit(1000))
                {
                    // Inventor failed to close using the API, so kill it.
                    try { invProcess.Kill(); }
                    catch {}
                }
                invProcess.Dispose();
            }
        }

        public bool IsTemporaryDoc(string sDocName)
        {
            bool ret = false;
            // A pattern is looked for in the file name alone, in any case, ending the name or
            // followed by another dot: "a.bak" and "a.newVer.dwg" match, "plan.initial.dwg" does not.
            string sName = Path.GetFileName(sDocName).ToUpperInvariant() + ".";
            // Has trims trailing dots from the pattern and appends exactly one, so ".newVer." and
            // ".BAK" become ".NEWVER." and ".BAK.". For "C:\x\plan.dwg.bak", sName is
            // "PLAN.DWG.BAK." and it contains ".BAK.".
            bool Has(string pattern) => sName.Contains(pattern.ToUpperInvariant().TrimEnd('.') + ".");
            // Contains does no wildcard matching, so the "?" and "$" characters in these patterns
            // are matched literally.
            if (Has(".BAK") || Has(".TMP") ||
                Has(".AC$") || Has(".DCE") ||
                Has(".$$$") || Has(".LOK") ||
                Has(".wbk") || Has(".xlk") ||
                Has(".DWK") || Has(".SV$") ||
                Has(".ERR") || Has(".dmp") ||
                Has(".stf") || Has(".ttf") ||
                Has(".inf") || Has(".ini") ||
                Has(".hlp") || Has(".exe") ||
                Has(".dll") || Has("._q_") ||
                Has(".opc") || Has(".lck") ||
                Has(".newVer.") || Has(".write") ||
                Has(".DWL") || Has(".??_") ||
                Has(".rcv") || Has(".ds$") ||
                Has(".dbl"))
            {
                ret = true;
            }
            
            return ret;
        }

        /// <summary>
        /// Appends every file under StartFolder, including those in subfolders, that IsTemporaryDoc
        /// does not reject. Entries from earlier calls are kept. Returns the number added by this
        /// call, which is 0 when not in folder mode or when StartFolder is empty.
        /// </summary>
        public int BuildImportList()
        {
            int fileCount = 0;
            if (ImportList == null)
            {
                return fileCount;
            }
            try
            {
                if (!string.IsNullOrEmpty(StartFolder))
                {
                    // GetFiles gathers the whole tree before returning, so an unreadable folder
                    // throws before anything is added and the count stays 0. The message is then
                    // shown without its trailing period.
                    string[] sFiles = Directory.GetFiles(StartFolder, "*", System.IO.SearchOption.AllDirectories);
                    foreach (string sFile in sFiles)
                    {
                        if (!IsTemporaryDoc(sFile))
                        {
                            ImportList.Add(sFile);
                            fileCount++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Shared.ShowUserMsgAndStop(ex.Message.TrimEnd('.'));
            }
            return fileCount;
        }
        /// <summary>
        /// Looks up the destination path in the current repository first. Only when that fails and
        /// fcanChangeRep is set does it look again with a null repository, letting NameSpace choose
        /// one, and then switch the importer to it. bcDoc is written only on success, and an
        /// exception counts as not found.
        /// </summary>
        public bool GetBCDocument(bool fcanChangeRep, FileListItem fileItem, ref bc_e.InnoCielo.Meridian.Server.BCDocument bcDoc)
        {
            bool fret = false;
            bc_e.InnoCielo.Meridian.Server.BCDocument bcTstDoc = null;
            try
            {
                if (fileItem.DestFileName != null && NameSpace !=null)
                {
                    bc_e.InnoCielo.Meridian.Server.BCRepository bcRep = null;
                    bc_e.InnoCielo.Meridian.Server.BCRepository bcCurRep = DocRep;
                    bcTstDoc = NameSpace.DocumentFromPath(fileItem.DestFileName, ref bcCurRep);
                    if (bcTstDoc == null && fcanChangeRep)
                    {
                        bcTstDoc = NameSpace.DocumentFromPath(fileItem.DestFileName, ref bcRep);
                        if (bcTstDoc!=null)
                        {
                            // Only the repository is closed; the namespace the document came from
                            // stays open for it and for later lookups.
                            bc_e.InnoCielo.Meridian.Client.BCNameSpace nameSpace = mvarNameSpace;
                            mvarNameSpace = null;
                            CloseRepository();
                            mvarNameSpace = nameSpace;
                            // DocRep is already null after CloseRepository, so this assignment
                            // disposes nothing. LicMan stays null until InitAMObjects creates one
                            // for the new repository.
                            DocRep = bcRep;
                        }
                    }
                }
            }
            catch{}
            if (bcTstDoc!=null)
            {
                bcDoc = bcTstDoc;
                fret = true;
            }
            // PathInVault is taken from the found document when it is empty or did not come from a
            // vault document. Setting HasPathFromAMDoc stops later calls from overwriting it.
            if (String.IsNullOrEmpty(fileItem.PathInVault) || !fileItem.HasPathFromAMDoc)
            {
                if (bcTstDoc != null)
                {
                    fileItem.PathInVault = bcTstDoc.Path;
                    fileItem.HasPathFromAMDoc = true;
                }
            }
            return fret;
        }
        /// <summary>
        /// Keys are lowercased full paths, so a relative path and its absolute form in any case
        /// find the same entry. impPath is left untouched when the path is not recorded or DoneList
        /// is still null.
        /// </summary>
        public bool GetAlreadyImported(string srcPath, ref string impPath)
        {
            bool fret = false;
            string sPath = string.Empty;
            try
            {
                sPath = Path.GetFullPath(srcPath);
            }
            catch { }
            if (DoneList!=null)
            {
                string sLPath = sPath.ToLower();
                fret = DoneList.ContainsKey(sLPath);
                if (fret)
                {
                    impPath = DoneList[sLPath];
                }
            }
            return fret;
        }
        /// <summary>
        /// Empty sources are ignored. The key is built the same way as in GetAlreadyImported.
        /// Because Dictionary.Add is used, recording the same source twice throws
        /// ArgumentException.
        /// </summary>
        public void SetAlreadyImported(string srcPath, string impPath)
        {
            if (string.IsNullOrEmpty(srcPath))
            {
                return;
            }
            if (DoneList == null)
            {
                DoneList = new Dictionary<string, string>();
            }
            string sPath = string.Empty;
            try
            {
                sPath = Path.GetFullPath(srcPath);
            }
            catch { }
            DoneList.Add(sPath.ToLower(), impPath);
        }
        /// <summary>
        /// Skips every ImportList entry already recorded in DoneList and stops at the first that is
        /// not, returning true. When all remaining entries are done it returns false, but docPath
        /// still holds the last path examined, so callers must test the result. For example, with
        /// [a, b] where a is done, the first call yields b and index 2, and the next call returns
        /// false without touching docPath.
        /// </summary>
        public bool GetNextImportDoc(ref string docPath)
        {
            bool fret = false;
            if (ImportList != null && CurImpDocNumber < ImportList.Count)
            {
                do
                {
                    docPath = ImportList[CurImpDocNumber];
                    CurImpDocNumber++;
                    string sImport = null;
                    if (GetAlreadyImported(docPath, ref sImport))
                    {
                        fret = false;
                    }
                    else
                    {
                        fret = true;
                        break;
                    }
                }
                while (CurImpDocNumber < ImportList.Count);
            }
            return fret;
        }
        public int GetCurrentImpIndex()
        {
            return CurImpDocNumber;
        }
        public int GetImportedCount()
        {
            if (DoneList != null)
            {
                return DoneList.Count;
            }
            return 0;
        }

        /// <summary>
        /// Empties the work list but keeps the list object, and resets the level bounds to their
        /// sentinels so the next AddNewListEntry sets them again.
        /// </summary>
        public void ClearFileList()
        {
            if (WorkFileList != null)
            {
                WorkFileList.Clear();
            }
            MinLevel = 32767;
            MaxLevel = 0;
        }

        /// <summary>
        /// Starts a new pass of NextEntryByLevel from the first work-list entry, limited to iLevel.
        /// </summary>
        public void ResetLevelEnum(int iLevel)
        {
            CurPos = 0;
            CurLevel = iLevel;
        }
        /// <summary>
        /// Each read returns the next entry at CurLevel whose status is StatOK and moves past it,
        /// or returns null when the list is used up; entries with other statuses or levels are
        /// skipped. For example, levels [0, 1, 1] after ResetLevelEnum(1) give entry 1, then entry
        /// 2, then null. WorkFileList must exist once ResetLevelEnum has been called.
        /// </summary>
        public FileListItem NextEntryByLevel
        {
            get
            {
                FileListItem fileItem = null;
                if (CurPos >= 0)
                {
                    int Tcnt = WorkFileList.Count;
                    while (CurPos < Tcnt)
                    {
                        FileListItem tmpItem = WorkFileList[CurPos];
                        if (tmpItem.Status == FileListItem.DocStatus.StatOK && tmpItem.Level == CurLevel)
                        {
                            fileItem = tmpItem;
                            CurPos++;
                            break;
                        }
                        CurPos++;
                    }
                }
                return fileItem;
            }
        }

        /// <summary>
        /// Adds a source file at a dependency level under the given parent and returns its entry
        /// number, which equals its list index because Number is taken from Count before Add. A
        /// source already listed, compared by full path ignoring case, is not added again: its
        /// level is raised to the deeper of the two, the parent is added, and its existing number
        /// is returned.
        /// </summary>
        public int AddNewListEntry(string sourceFile, int level, int parent)
        {
            int idx = -1;
            if (!string.IsNullOrEmpty(sourceFile))
            {
                string sSource = string.Empty;
                try
                {
                    // Backslashes are turned into the platform separator before GetFullPath, so
                    // stored names are absolute and comparable with one another.
                    sSource = Path.GetFullPath(sourceFile.Replace('\\', Path.DirectorySeparatorChar));
                    if (WorkFileList == null)
                    {
                        WorkFileList = new List<FileListItem>();
                        MaxLevel = 0;
                        MinLevel = 32767;
                    }
                    // The bounds are widened even when the entry turns out to exist already.
                    if (MaxLevel < level)
                    {
                        MaxLevel = level;
                    }
                    if (MinLevel > level)
                    {
                        MinLevel = level;
                    }
                    //If item already exist then update and return
                    foreach (FileListItem tmpItm in WorkFileList)
                    {
                        if (string.Compare(tmpItm.SourceFileName, sSource, true) == 0)
                        {
                            if (tmpItm.Level < level)
                            {
                                // For example, an entry first added at level 1 and met again at
                                // level 3 moves to level 3; met again at level 0, it stays at 3.
                                tmpItm.Level = level;
                            }
                            tmpItm.AddParent(parent);
                            return tmpItm.Number;
                        }
                    }

                    // else add a new entry
                    FileListItem fileItem = new FileListItem();
                    fileItem.Number = WorkFileList.Count;
                    fileItem.SourceFileName = sSource;
                    fileItem.Level = level;
                    fileItem.NewName = string.Empty;
                    fileItem.AddParent(parent);
                    fileItem.ClearRefNumber();
                    WorkFileList.Add(fileItem);
                    return fileItem.Number;
                }
                catch (Exception ex)
                {
                    Helpers.NativeError fNE = new Helpers.NativeError();
                    fNE.ErrCode = -1;
                    fNE.ErrDescription = ex.Message;
                    Helpers.Shared.ShowErrMsgAndStop(fNE);
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns null for a missing list or an out-of-range number instead of throwing; SourceAt
        /// turns that into an empty string.
        /// </summary>
        public FileListItem ListEntryAt(int entryNumber)
        {
            if (WorkFileList != null && entryNumber >= 0 && WorkFileList.Count > entryNumber)
            {
                return WorkFileList[entryNumber];
            }
            return null;
        }
        public string SourceAt(int entryNumber)
        {
            string fret = string.Empty;
            FileListItem fileItem = ListEntryAt(entryNumber);
            if (fileItem!=null)
            {
                fret = fileItem.SourceFileName;
            }
            return fret;
        }

        /// <summary>
        /// Reads the import behaviour from the work-isolation interface of the current work package
        /// when there is one, otherwise from the repository itself. No repository, no interface, or
        /// any exception leaves amedmNon.
        /// </summary>
        public void GetDocIniState()
        {
            {
                try
                {
                    bci.AMEdm.IAMWorkIsolationMode2 iAMWI2 = null;
                    OnImportDoc = bci.AMEdm.ON_IMPORT_DOCUMENT.amedmNon;
                    if (DocRep != null)
                    {
                        bc_e.InnoCielo.Meridian.Server.BCWorkPackage bcWkPkg = DocRep.CurrentWorkPackage;
                        if (bcWkPkg != null)
                        {
                            iAMWI2 = bc_e.InnoCielo.Meridian.Utils.QueryInterface<bci.AMEdm.IAMWorkIsolationMode2>(((bc_e.InnoCielo.Meridian.DisposableObject)bcWkPkg).UnderlyingObject);
                            if (iAMWI2 != null)
                            {
                                OnImportDoc = iAMWI2.OnImportDocument;
                            }
                            // The work package is disposed once the setting is read; the
                            // repository is not.
                            bcWkPkg.Dispose();
                        }
                        else
                        {
                            iAMWI2 = bc_e.InnoCielo.Meridian.Utils.QueryInterface<bci.AMEdm.IAMWorkIsolationMode2>(((bc_e.InnoCielo.Meridian.DisposableObject)DocRep).UnderlyingObject);
                            if (iAMWI2 != null)
                            {
                                OnImportDoc = iAMWI2.OnImportDocument;
                            }
                        }
                    }
                }
                catch
                {
                    OnImportDoc = bci.AMEdm.ON_IMPORT_DOCUMENT.amedmNon;
                }
                // Archive imports start frozen and turn UseAMFS off, and work imports start in the
                // user's own work. Everything else, including amedmNon, starts as the latest
                // version.
                switch (OnImportDoc) {
                    case bci.AMEdm.ON_IMPORT_DOCUMENT.amedmArchive:
                        DocInitState = bc_e.InnoCielo.Meridian.Server.DocumentWorkflowFlags.dwfFrozen;
                        UseAMFS = false;
                        break;
                    case bci.AMEdm.ON_IMPORT_DOCUMENT.amedmWork:
                        DocInitState = bc_e.InnoCielo.Meridian.Server.DocumentWorkflowFlags.dwfMyWork;
                        break;
                    default:
                        DocInitState = bc_e.InnoCielo.Meridian.Server.DocumentWorkflowFlags.dwfLatestVersion;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds, in order, the import host, the client app and a service provider over DocRep. It
        /// registers the host under the IAMImportHost interface GUID before the metadata service is
        /// created from that provider. Only a run that reaches the end sets CanUseService. An
        /// exception part way through keeps the objects built so far and leaves CanUseService
        /// false, with ServiceCreated still true, so this method is not run again.
        /// </summary>
        public void InitMetaData()
        {
            if (ServiceCreated)
            {
                return;
            }
            ServiceCreated = true;

            try
            {
                ImpHost = new ImportHost();
                if (ImpHost == null)
                {
                    DestroyMetaData();
                    return;
                }
                ClientApp = new ClientApp();
                if (ClientApp == null)
                {
                    DestroyMetaData();
                    return;
                }
                SerProv = new bc_e.InnoCielo.Meridian.Client.BCServiceProvider(DocRep);
                if (SerProv == null)
                {
                    DestroyMetaData();
                    return;
                }
                SerProv[typeof(bci.AMEdmUI.IAMImportHost).GUID] = ImpHost;
                MetaDataSer = new bc_e.InnoCielo.Meridian.Scripting.BCSMetadata(SerProv, DocRep);
                if (MetaDataSer == null)
                {
                    DestroyMetaData();
                    return;
                }
                MetaDataSer.ClearContext();
                CanUseService = true;
            }
            catch { }
        }

        /// <summary>
        /// Creates the namespace when none is held. If construction throws, a null-namespace error
        /// is reported and the import is stopped with AssemblyImportStopException. A license
        /// manager is created for the current DocRep when none is held, which includes the case
        /// after GetBCDocument switched repositories.
        /// </summary>
        public void InitAMObjects()
        {
            if (NameSpace == null)
            {
                try
                {
                    NameSpace = new bc_e.InnoCielo.Meridian.Client.BCNameSpace();
                    if (NameSpace == null)
                    {
                        throw new Helpers.AssemblyImportStopException(string.Empty);
                    }
                }
                catch
                {
                    bool fLic = false;
                    Helpers.Shared.DocAccessErrorMsg(bci.AMDocUpdateUtl.amdaResultCode.amdaNullAMNameSpace
                        , null, ref fLic);
                    throw new Helpers.AssemblyImportStopException(string.Empty);
                }
            }
            if (LicMan == null)
            {
                LicMan = new LicenseMan(DocRep);
            }
        }

        /// <summary>
        /// Prepares a new folder run: a fresh ImportList, which also turns folder mode on, no
        /// DoneList, index 0, level bounds at their sentinels and the level enumeration marked as
        /// not started. WorkFileList itself is left as it is.
        /// </summary>
        public void InitLists()
        {
            if (ImportList != null)
            {
                ImportList.Clear();
            }
            ImportList = new List<string>();
            if (DoneList != null)
            {
                DoneList.Clear();
                DoneList = null;
            }
            CurImpDocNumber = 0;
            MinLevel = 32767;
            MaxLevel = 0;
            CurPos = -1;
            CurLevel = -1;
        }

        /// <summary>
        /// Always returns true; nothing is checked.
        /// </summary>
        public bool CheckSolidWorks()
        {
            bool fret = true;
            return fret;
        }

        /// <summary>
        /// Has no body; CloseGlobData calls it along with the other close methods.
        /// </summary>
        public void CloseSolidWorks()
        {
        }

        /// <summary>
        /// Resets the metadata context and the host's current file between documents while keeping
        /// the services alive.
        /// </summary>
        public void ClearMetaData()
        {
            if (MetaDataSer != null)
            {
                MetaDataSer.ClearContext();
            }
            if (ImpHost != null)
            {
                ImpHost.File = string.Empty;
            }
        }
        /// <summary>
        /// Clears first, then disposes the metadata service before the service provider it was
        /// created from, and then the object extender. Errors are ignored and CanUseService always
        /// ends false, while ServiceCreated stays set.
        /// </summary>
        public void DestroyMetaData()
        {

            try
            {
                ClearMetaData();
                if (ImpHost != null)
                {
                    ImpHost = null;
                }
                if (MetaDataSer != null)
                {
                    MetaDataSer.Dispose();
                    MetaDataSer = null;
                }
                if (SerProv != null)
                {
                    SerProv.Dispose();
                    SerProv = null;
                }
                if (ObjExt != null)
                {
                    ObjExt.Dispose();
                    ObjExt = null;
                }
                if (ClientApp != null)
                {
                    ClientApp = null;
                }
            }
            catch { }
            CanUseService = false;
        }

        /// <summary>
        /// Creates the document update utility once. On failure it reports a null-namespace error
        /// and stops the import, passing the original exception as the inner exception.
        /// </summary>
        public void CreateDocUpdate()
        {
            if (DocUpdate == null)
            {
                try
                {
                    DocUpdate = new bci.AMDocUpdateUtl.AMDocUpdateUtlClass();
                }
                catch (Exception ex)
                {
                    bool fLic = false; 
                    Helpers.Shared.DocAccessErrorMsg(bci.AMDocUpdateUtl.amdaResultCode.amdaNullAMNameSpace, string.Empty, ref fLic);
                    throw new Helpers.AssemblyImportStopException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Releases the COM object through Helpers.Shared and clears the reference, so a later
        /// CreateDocUpdate builds a new one.
        /// </summary>
        public void CloseDocUpdate()
        {
            if (DocUpdate != null)
            {
                Helpers.Shared.ReleaseComObject(DocUpdate, true);
                DocUpdate = null;
            }
        }

        /// <summary>
        /// Releases the apprentice server and clears the reference, so the next CheckInventor with
        /// fCreateAppr creates a new one.
        /// </summary>
        public void CloseApprentice()
        {
            if (ApprSrv != null)
            {
                Helpers.Shared.ReleaseComObject(ApprSrv, true);
                ApprSrv = null;
            }
        }

        /// <summary>
        /// Tears down in order: namespace, license manager, repository, then link workspace. The
        /// repository is rolled back when the shared cancel flag is set or fRevoke is passed, and
        /// committed otherwise, before it is disposed.
        /// </summary>
        public void CloseRepository(bool fRevoke = false)
        {
            if (NameSpace != null)
            {
                NameSpace.Dispose();
                NameSpace = null;
            }
            if (LicMan != null)
            {
                LicMan.ClearLicServer();
                LicMan.Dispose();
                LicMan = null;
            }
            if (DocRep != null)
            {
                if (Helpers.Shared.m_fCanceled || fRevoke)
                {
                    DocRep.Rollback();
                }
                else
                {
                    DocRep.Commit();
                }
                DocRep.Dispose();
                DocRep = null;
            }
            if (mvarLinkWorkSpace != null)
            {
                Helpers.Shared.ReleaseComObject(mvarLinkWorkSpace);
                mvarLinkWorkSpace = null;
            }
        }

        /// <summary>
        /// Commits the work so far but keeps the same repository. It then replaces the license
        /// manager and namespace with new ones and drops the link workspace, so the next
        /// LinkWorkSpace read makes a fresh one. Without a repository it does nothing.
        /// </summary>
        public void ReOpenRepository()
        {
            if (DocRep != null)
            {
                DocRep.Commit();
 
                if (LicMan != null)
                {
                    LicMan.ClearLicServer();
                    LicMan.Dispose();
                }
                LicMan = new LicenseMan(DocRep);

                if (NameSpace != null)
                {
                    NameSpace.Dispose();
                }
                NameSpace = new bc_e.InnoCielo.Meridian.Client.BCNameSpace();

                if (mvarLinkWorkSpace != null)
                {
                    Helpers.Shared.ReleaseComObject(mvarLinkWorkSpace);
                    mvarLinkWorkSpace = null;
                }

            }
        }

        /// <summary>
        /// Releases everything in a fixed order: document update, apprentice server, Inventor,
        /// CloseSolidWorks, then the repository, committed unless canceled, and last the metadata
        /// services.
        /// </summary>
        public void CloseGlobData()
        {
            CloseDocUpdate();
            CloseApprentice();
            CloseInventor();
            CloseSolidWorks();
            CloseRepository();
            DestroyMetaData();
        }
        /// <summary>
        /// Disposing does the same as CloseGlobData, so it may also run after an explicit
        /// CloseGlobData, since each step checks for null first.
        /// </summary>
        public void Dispose()
        {
            CloseGlobData();
        }
    }
}
