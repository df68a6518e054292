//------------------------------------------------------------------------------
// Strongly typed access to Resources.resx, in the form the resource generator writes.
//------------------------------------------------------------------------------

namespace PrileTro.Resources
{
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("PrileTro.Resources.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string DUErrorMsg_CantOpenFile
        {
            get { return ResourceManager.GetString("DUErrorMsg_CantOpenFile", Culture); }
        }

        internal static string DUErrorMsg_Caption
        {
            get { return ResourceManager.GetString("DUErrorMsg_Caption", Culture); }
        }

        internal static string DUErrorMsg_CloseObjects
        {
            get { return ResourceManager.GetString("DUErrorMsg_CloseObjects", Culture); }
        }

        internal static string DUErrorMsg_DocVerNotSupported
        {
            get { return ResourceManager.GetString("DUErrorMsg_DocVerNotSupported", Culture); }
        }

        internal static string DUErrorMsg_FileIsBeingEdited
        {
            get { return ResourceManager.GetString("DUErrorMsg_FileIsBeingEdited", Culture); }
        }

        internal static string DUErrorMsg_FileNotFound
        {
            get { return ResourceManager.GetString("DUErrorMsg_FileNotFound", Culture); }
        }

        internal static string DUErrorMsg_GenericError
        {
            get { return ResourceManager.GetString("DUErrorMsg_GenericError", Culture); }
        }

        internal static string DUErrorMsg_NoAccessLibrary
        {
            get { return ResourceManager.GetString("DUErrorMsg_NoAccessLibrary", Culture); }
        }

        internal static string DUErrorMsg_NoFileOpened
        {
            get { return ResourceManager.GetString("DUErrorMsg_NoFileOpened", Culture); }
        }

        internal static string DUErrorMsg_RefUpdateIncomplete
        {
            get { return ResourceManager.GetString("DUErrorMsg_RefUpdateIncomplete", Culture); }
        }

        internal static string DUErrorMsg_UnableToSave
        {
            get { return ResourceManager.GetString("DUErrorMsg_UnableToSave", Culture); }
        }

        internal static string License_CannotCheck
        {
            get { return ResourceManager.GetString("License_CannotCheck", Culture); }
        }

        internal static string LogMsg_CopyFailed
        {
            get { return ResourceManager.GetString("LogMsg_CopyFailed", Culture); }
        }

        internal static string LogMsg_DestFolder
        {
            get { return ResourceManager.GetString("LogMsg_DestFolder", Culture); }
        }

        internal static string LogMsg_DocType
        {
            get { return ResourceManager.GetString("LogMsg_DocType", Culture); }
        }

        internal static string LogMsg_DocWasRenamed
        {
            get { return ResourceManager.GetString("LogMsg_DocWasRenamed", Culture); }
        }

        internal static string LogMsg_NotFound
        {
            get { return ResourceManager.GetString("LogMsg_NotFound", Culture); }
        }

        internal static string LogMsg_NotOverwritten
        {
            get { return ResourceManager.GetString("LogMsg_NotOverwritten", Culture); }
        }

        internal static string LogMsg_Overwritten
        {
            get { return ResourceManager.GetString("LogMsg_Overwritten", Culture); }
        }

        internal static string LogMsg_Skipped
        {
            get { return ResourceManager.GetString("LogMsg_Skipped", Culture); }
        }

        internal static string LogMsg_UError
        {
            get { return ResourceManager.GetString("LogMsg_UError", Culture); }
        }

        internal static string MessageBox_Caption
        {
            get { return ResourceManager.GetString("MessageBox_Caption", Culture); }
        }

        internal static string Page1_Title
        {
            get { return ResourceManager.GetString("Page1_Title", Culture); }
        }

        internal static string Page1_asmType
        {
            get { return ResourceManager.GetString("Page1_asmType", Culture); }
        }

        internal static string Page1_lblMessage
        {
            get { return ResourceManager.GetString("Page1_lblMessage", Culture); }
        }

        internal static string Page1_loadInventor
        {
            get { return ResourceManager.GetString("Page1_loadInventor", Culture); }
        }

        internal static string Page1_loadSolidWorks
        {
            get { return ResourceManager.GetString("Page1_loadSolidWorks", Culture); }
        }

        internal static string Page1_needInventor
        {
            get { return ResourceManager.GetString("Page1_needInventor", Culture); }
        }

        internal static string Page1_needSolidWorks
        {
            get { return ResourceManager.GetString("Page1_needSolidWorks", Culture); }
        }

        internal static string Page1_optAutoCAD
        {
            get { return ResourceManager.GetString("Page1_optAutoCAD", Culture); }
        }

        internal static string Page1_optAutoCadToolTip
        {
            get { return ResourceManager.GetString("Page1_optAutoCadToolTip", Culture); }
        }

        internal static string Page1_optCADEl
        {
            get { return ResourceManager.GetString("Page1_optCADEl", Culture); }
        }

        internal static string Page1_optCADElToolTip
        {
            get { return ResourceManager.GetString("Page1_optCADElToolTip", Culture); }
        }

        internal static string Page1_optCADPnID
        {
            get { return ResourceManager.GetString("Page1_optCADPnID", Culture); }
        }

        internal static string Page1_optInventor
        {
            get { return ResourceManager.GetString("Page1_optInventor", Culture); }
        }

        internal static string Page1_optInventorToolTip
        {
            get { return ResourceManager.GetString("Page1_optInventorToolTip", Culture); }
        }

        internal static string Page1_optMicrostation
        {
            get { return ResourceManager.GetString("Page1_optMicrostation", Culture); }
        }

        internal static string Page1_optMicrostationToolTip
        {
            get { return ResourceManager.GetString("Page1_optMicrostationToolTip", Culture); }
        }

        internal static string Page1_optSheetSet
        {
            get { return ResourceManager.GetString("Page1_optSheetSet", Culture); }
        }

        internal static string Page1_optSheetSetToolTip
        {
            get { return ResourceManager.GetString("Page1_optSheetSetToolTip", Culture); }
        }

        internal static string Page1_optSolidWorks
        {
            get { return ResourceManager.GetString("Page1_optSolidWorks", Culture); }
        }

        internal static string Page1_optSolidWorksToolTip
        {
            get { return ResourceManager.GetString("Page1_optSolidWorksToolTip", Culture); }
        }

        internal static string Page2_SldWorksNote
        {
            get { return ResourceManager.GetString("Page2_SldWorksNote", Culture); }
        }

        internal static string Page2_Title
        {
            get { return ResourceManager.GetString("Page2_Title", Culture); }
        }

        internal static string Page2_cmdBrowse
        {
            get { return ResourceManager.GetString("Page2_cmdBrowse", Culture); }
        }

        internal static string Page2_cmdPrjBrowse
        {
            get { return ResourceManager.GetString("Page2_cmdPrjBrowse", Culture); }
        }

        internal static string Page2_lblMessage
        {
            get { return ResourceManager.GetString("Page2_lblMessage", Culture); }
        }

        internal static string Page2_lblMessage2
        {
            get { return ResourceManager.GetString("Page2_lblMessage2", Culture); }
        }

        internal static string Page2_lblPrjMessage
        {
            get { return ResourceManager.GetString("Page2_lblPrjMessage", Culture); }
        }

        internal static string Page2_lblSelectFolder
        {
            get { return ResourceManager.GetString("Page2_lblSelectFolder", Culture); }
        }

        internal static string Page3_Label2
        {
            get { return ResourceManager.GetString("Page3_Label2", Culture); }
        }

        internal static string Page3_Label3
        {
            get { return ResourceManager.GetString("Page3_Label3", Culture); }
        }

        internal static string Page3_On
        {
            get { return ResourceManager.GetString("Page3_On", Culture); }
        }

        internal static string Page3_Title
        {
            get { return ResourceManager.GetString("Page3_Title", Culture); }
        }

        internal static string Page3_cmdBrowse
        {
            get { return ResourceManager.GetString("Page3_cmdBrowse", Culture); }
        }

        internal static string Page3_lblTarget
        {
            get { return ResourceManager.GetString("Page3_lblTarget", Culture); }
        }

        internal static string Page4_LogFileDialogCaption
        {
            get { return ResourceManager.GetString("Page4_LogFileDialogCaption", Culture); }
        }

        internal static string Page4_Title
        {
            get { return ResourceManager.GetString("Page4_Title", Culture); }
        }

        internal static string Page4_chbxInvMigrForce
        {
            get { return ResourceManager.GetString("Page4_chbxInvMigrForce", Culture); }
        }

        internal static string Page4_chbxInvMigration
        {
            get { return ResourceManager.GetString("Page4_chbxInvMigration", Culture); }
        }

        internal static string Page4_cmdBrowseLog
        {
            get { return ResourceManager.GetString("Page4_cmdBrowseLog", Culture); }
        }

        internal static string Page4_grpExistingDocs
        {
            get { return ResourceManager.GetString("Page4_grpExistingDocs", Culture); }
        }

        internal static string Page4_grpLogFile
        {
            get { return ResourceManager.GetString("Page4_grpLogFile", Culture); }
        }

        internal static string Page4_lblMessage
        {
            get { return ResourceManager.GetString("Page4_lblMessage", Culture); }
        }

        internal static string Page4_rbtnOverride
        {
            get { return ResourceManager.GetString("Page4_rbtnOverride", Culture); }
        }

        internal static string Page4_rbtnSkip
        {
            get { return ResourceManager.GetString("Page4_rbtnSkip", Culture); }
        }

        internal static string Page5_Title
        {
            get { return ResourceManager.GetString("Page5_Title", Culture); }
        }

        internal static string Page5_lblMessage
        {
            get { return ResourceManager.GetString("Page5_lblMessage", Culture); }
        }

        internal static string Progress1_actionProcessing
        {
            get { return ResourceManager.GetString("Progress1_actionProcessing", Culture); }
        }

        internal static string Progress1_lblMessage
        {
            get { return ResourceManager.GetString("Progress1_lblMessage", Culture); }
        }

        internal static string Progress2_lblMessage
        {
            get { return ResourceManager.GetString("Progress2_lblMessage", Culture); }
        }

        internal static string Progress3_CreatedBy
        {
            get { return ResourceManager.GetString("Progress3_CreatedBy", Culture); }
        }

        internal static string Progress3_InvMigrationFailed
        {
            get { return ResourceManager.GetString("Progress3_InvMigrationFailed", Culture); }
        }

        internal static string Progress3_InvMigrationSucceeded
        {
            get { return ResourceManager.GetString("Progress3_InvMigrationSucceeded", Culture); }
        }

        internal static string Progress3_actionMigrating
        {
            get { return ResourceManager.GetString("Progress3_actionMigrating", Culture); }
        }

        internal static string Progress3_actionProcessing
        {
            get { return ResourceManager.GetString("Progress3_actionProcessing", Culture); }
        }

        internal static string Progress3_lblMessage
        {
            get { return ResourceManager.GetString("Progress3_lblMessage", Culture); }
        }

        internal static string Shared_ErrorMsg1
        {
            get { return ResourceManager.GetString("Shared_ErrorMsg1", Culture); }
        }

        internal static string Shared_ErrorMsg2
        {
            get { return ResourceManager.GetString("Shared_ErrorMsg2", Culture); }
        }

        internal static string Shared_FolderError
        {
            get { return ResourceManager.GetString("Shared_FolderError", Culture); }
        }

        internal static string Shared_FolderNew
        {
            get { return ResourceManager.GetString("Shared_FolderNew", Culture); }
        }

        internal static string Shared_Overwrite
        {
            get { return ResourceManager.GetString("Shared_Overwrite", Culture); }
        }

        internal static string Shared_WrongName
        {
            get { return ResourceManager.GetString("Shared_WrongName", Culture); }
        }

        internal static string Wizard_Caption
        {
            get { return ResourceManager.GetString("Wizard_Caption", Culture); }
        }

        internal static string Wizard_btnBack
        {
            get { return ResourceManager.GetString("Wizard_btnBack", Culture); }
        }

        internal static string Wizard_btnCancel
        {
            get { return ResourceManager.GetString("Wizard_btnCancel", Culture); }
        }

        internal static string Wizard_btnFinish
        {
            get { return ResourceManager.GetString("Wizard_btnFinish", Culture); }
        }

        internal static string Wizard_btnNext
        {
            get { return ResourceManager.GetString("Wizard_btnNext", Culture); }
        }
    }
}
