/*
 * Provides static helpers for document import: error and overwrite prompts, registry reads, path
 * conversion and cleanup, and a few COM and shell calls. The prompts in AskUser, CanOverwrite and
 * SetDocumentName remember a "to all" reply in one askRes slot per AskResInd value until
 * InitShared resets them. Cancelling any of these three prompts throws
 * AssemblyImportStopException, and so does a critical error. With folderMode set, non-critical
 * prompts answer themselves with Yes or the caller's default. DocAccessErrorMsg and
 * DocUpdateErrorMsg turn result codes into a slot and a resource message, keep the text in
 * errorTxt and pass it to AskUser. The path helpers rewrite source locations into destination
 * paths that use backslash separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BlueCieloECM.InnoCielo.Meridian.Server;
using BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl;
using Win32NativeMethods = BlueCieloECM.InnoCielo.Meridian.Win32NativeMethods;
using Microsoft.Win32;
using BlueCieloECM.InnoCielo.Meridian.Client;
using System.Windows.Forms;
using PrileTro.Resources;
using System.IO;

namespace PrileTro.Helpers
{
    class Shared
    {
        /// <summary>
        /// Indexes the askRes answer slots. eCriticalError is -1 and has no slot, and AskUser
        /// treats any negative value as fatal. AskUser ignores eUnknownError (0), so it never reads
        /// or writes slot 0.
        /// </summary>
        public enum AskResInd
        {
            eCriticalError = -1,
            eUnknownError = 0,
            eCantOpenFile,
            eCloseObjects,
            eDocVerNotSupported,
            eFileNotFound,
            eNoFileOpened,
            eUnableToSave,
            eGenericError,
            eOverwrite,
            eWrongName,
            eFileIsBeingEdited,
            eRefUpdateIncomplete,
            eCantCreateFolder,
            eCantSetFolderName
        };
        
        /// <summary>
        /// Each member maps to its culture name through StringValue. The numbers are assigned
        /// explicitly, so reordering the members does not change their values.
        /// </summary>
        public enum MeridianLanguages
        {
            [StringValue("en")]
            ENG = 0,

            [StringValue("de")]
            GER = 1,

            [StringValue("it")]
            ITA = 2,

            [StringValue("fr")]
            FRE = 3,

            [StringValue("pt-BR")]
            BRA = 4,

            [StringValue("fi")]
            FIN = 5,

            [StringValue("ru")]
            RUS = 6,

            [StringValue("es-ES")]
            ESP = 7,

            [StringValue("ja")]
            JAP = 8,
            
            [StringValue("sv")]
            SVE = 9,

            [StringValue("pl")]
            PLK = 10,

            [StringValue("ko-KR")]
            HAN = 11,

            [StringValue("zh-Hans")]
            CHS = 12
        };

        /// <summary>
        /// There is one slot per non-negative AskResInd value. The last member is 13, so the array
        /// holds 14 answers, indexed 0 to 13. A member added after eCantSetFolderName must replace
        /// it here, or its index falls outside the array.
        /// </summary>
        const int askResMax = (int)AskResInd.eCantSetFolderName + 1;
        /// <summary>
        /// Holds the remembered answer for each kind of question. MBR_NOTSET means ask again. A
        /// stored MBR_YES or MBR_NO comes from a "to all" reply and suppresses later prompts of
        /// that kind.
        /// </summary>
        private static MBResult[] askRes = new MBResult[askResMax];
        /// <summary>
        /// AskUser sets this when the user cancels, just before it throws the stop exception.
        /// </summary>
        public static bool m_fCanceled = false;
        public static bool m_fShouldBreak = false;
        /// <summary>
        /// A single instance that every ShowMessage call reuses. Its fields are overwritten before
        /// each box is shown, and Result is read back afterwards.
        /// </summary>
        public static MessageInfo MsgInfo = new MessageInfo();
        public const int startLevel = 10;
        /// <summary>
        /// When true, non-critical AskUser calls record Yes without a prompt. ShowMessage also
        /// returns the caller's default answer instead of showing a box.
        /// </summary>
        public static bool folderMode = false;
        /// <summary>
        /// Together with allowInventorMigrate, lets AskUser accept the unsupported-version question
        /// for Inventor without a prompt.
        /// </summary>
        public static AssemblyTypes asmType = AssemblyTypes.None;
        public static bool allowInventorMigrate = false;
        public const int docsInTransaction = 15;

        /// <summary>
        /// Holds the last error text set by ShowErrMsgAndStop, ShowUserMsgAndStop,
        /// DocAccessErrorMsg and DocUpdateErrorMsg.
        /// </summary>
        public static string errorTxt;
        /// <summary>
        /// SetDetailedErrorDesc fills these detail lines. While the list holds any entry, AskUser
        /// adds the advanced style, and ShowMessage passes the list to the box through MsgInfo.
        /// </summary>
        public static List<string> errorCollection;

        /// <summary>
        /// A counter that CalcAutoFileName appends to names. It runs from 0 to 10000 and then wraps
        /// to 0.
        /// </summary>
        private static int FNameNum { get; set; }

        /// <summary>
        /// Releases a COM wrapper, with a final release when fFinal is set. An object that is not a
        /// COM wrapper is left to the garbage collector.
        /// </summary>
        public static void ReleaseComObject(object comObject, bool fFinal = false)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                // FinalReleaseComObject drops the wrapper's reference count to zero, while
                // ReleaseComObject lowers it by one.
                if (fFinal)
                    Marshal.FinalReleaseComObject(comObject);
                else
                    Marshal.ReleaseComObject(comObject);
            }
        }

        /// <summary>
        /// The type registered for a ProgID. Where the runtime has no COM activation, the loaded
        /// class that carries [ProgId] with that ProgID; null when there is none.
        /// </summary>
        public static Type GetTypeFromProgID(string progID)
        {
            try
            {
                return Type.GetTypeFromProgID(progID);
            }
            catch (NotImplementedException)
            {
            }

            // Searches every assembly loaded in the current domain. The first class, in load
            // order, whose [ProgId] equals progID exactly (case-sensitive) is returned.
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    // A partly loadable assembly still contributes the types that did load. The
                    // failed entries come back as null and are dropped.
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                foreach (Type t in types)
                {
                    ProgIdAttribute progIdAttr = t.IsClass ? (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute)) : null;
                    if (progIdAttr != null && progIdAttr.Value == progID)
                        return t;
                }
            }

            return null;
        }

        /// <summary>
        /// MBR_NOTSET is 0, so a new array already reads as unanswered. This reset matters for
        /// clearing answers remembered from an earlier import before a new one starts.
        /// </summary>
        public static void InitShared()
        {
            for (int i = 0; i < askResMax; i++)
                askRes[i] = MBResult.MBR_NOTSET;
        }

        /// <summary>
        /// Reads valName under subKey only when its stored kind matches valueKind. A missing key, a
        /// missing value (GetValueKind throws) or any other exception gives false and leaves value
        /// untouched. Both the opened subkey and the caller's regKey are closed before returning,
        /// so regKey can't be used after this call.
        /// </summary>
        private static bool ReadRegistryValue(RegistryKey regKey, string subKey, string valName,
            RegistryValueKind valueKind, ref object value)
        {
            bool bSuccess = false;
            RegistryKey key = null;

            try
            {
                key = regKey.OpenSubKey(subKey, false);

                if ((key != null) && (key.GetValueKind(valName) == valueKind))
                {
                    value = key.GetValue(valName);
                    bSuccess = true;
                }
            }
            catch (System.Exception)
            {
            }

            if (regKey != null)
                regKey.Close();

            if (key != null)
                key.Close();

            return bSuccess;
        }

        /// <summary>
        /// Returns true only for a string value. When it returns false, value is left unchanged.
        /// </summary>
        public static bool RegGetString(RegistryKey regKey, string subKey, string valName, ref string value)
        {
            bool bSuccess = false;
            object objValue = null;

            bSuccess = ReadRegistryValue(regKey, subKey, valName, RegistryValueKind.String, ref objValue);

            if (bSuccess)
            {
                value = objValue as string;

                if (value != null)
                    bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Accepts only a DWord value and converts it to int. When it returns false, value is left
        /// unchanged.
        /// </summary>
        public static bool RegGetDWord(RegistryKey regKey, string subKey, string valName, ref int value)
        {
            bool bSuccess = false;
            object objValue = null;

            bSuccess = ReadRegistryValue(regKey, subKey, valName, RegistryValueKind.DWord, ref objValue);

            if (bSuccess)
            {
                try
                {
                    value = Convert.ToInt32(objValue);
                    bSuccess = true;
                }
                catch { }
            }

            return bSuccess;
        }

        public static void ShowErrMsgAndStop(NativeError error)
        {
            string sMsg = error.ErrDescription;
            
            // Only a nonzero code is shown. The message is the description, or ErrorMsg2 when the
            // description is blank, followed by ". " and then ErrorMsg1.
            if (error.ErrCode != 0)
            {
                if (String.IsNullOrEmpty(sMsg))
                    sMsg = Resources.Resources.Shared_ErrorMsg2;

                string sMsg1 = sMsg + ". ";
                sMsg1 += Resources.Resources.Shared_ErrorMsg1;
                // In case the message will ask the user what to do we want to store the message to show it in the final log message box.
                errorTxt = sMsg1;

                // With a critical index, AskUser shows a plain error box and throws
                // AssemblyImportStopException itself.
                AskUser(string.Empty, AskResInd.eCriticalError, sMsg1);
            }

            // Reached directly only when ErrCode is 0, which ends the import without any message.
            throw (new AssemblyImportStopException(""));
        }

        /// <summary>
        /// Uses the same message format as ShowErrMsgAndStop but checks no error code, so the box
        /// is always shown before the import stops.
        /// </summary>
        public static void ShowUserMsgAndStop(string sMsg)
        {
            if (String.IsNullOrEmpty(sMsg))
                sMsg = Resources.Resources.Shared_ErrorMsg2;

            string sMsg1 = sMsg + ". ";
            sMsg1 += Resources.Resources.Shared_ErrorMsg1;
            errorTxt = sMsg1;

            AskUser(string.Empty, Shared.AskResInd.eCriticalError, sMsg1);

            throw (new AssemblyImportStopException(""));
        }

        /// <summary>
        /// In folderMode, a call that supplies a default answer returns it at once without showing
        /// a box. Otherwise the shared MsgInfo is reset and filled, the box is shown and its Result
        /// is returned. Callers test that result for MBR_CANCEL and for the MBR_TO_ALL bit.
        /// </summary>
        public static MBResult ShowMessage(string docName, string message, MBStyle boxStyle, MBResult eDefAnswer = MBResult.MBR_NOTSET)
        {
            if (folderMode && eDefAnswer != MBResult.MBR_NOTSET)
                return eDefAnswer;

            MsgInfo.FMsgBoxComplete = false;
            MsgInfo.Result = MBResult.MBR_NOTSET;
            MsgInfo.BoxStyle = boxStyle;
            MsgInfo.DocName = docName;
            MsgInfo.Message = message;
            MsgInfo.errorCollection = errorCollection;

            UserMessageBox.ShowBox(MsgInfo);

            return MsgInfo.Result;
        }

        /// <summary>
        /// The errorTxt parameter hides the static field of the same name, and only the parameter
        /// is read. A normal return means continue, and a throw means stop. A remembered answer for
        /// resIdx skips the prompt and returns.
        /// </summary>
        public static void AskUser(string docName, AskResInd resIdx, string errorTxt)
        {
            if (resIdx != AskResInd.eUnknownError)
            {
                // eCriticalError, the only negative value, is fatal. A plain box is shown even in
                // folderMode, and then the import stops.
                if (resIdx < 0)
                {
                    MessageBox.Show(errorTxt,
                                    Resources.Resources.DUErrorMsg_Caption,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                    throw (new AssemblyImportStopException());
                }
                else if (folderMode)
                {
                    // Folder imports never pause on recoverable errors. The answer is recorded as
                    // if the user had chosen continue for all.
                    askRes[(int)resIdx] = MBResult.MBR_YES;
                    return;
                }
                else if (asmType == AssemblyTypes.Inventor
                    && resIdx == AskResInd.eDocVerNotSupported
                    && allowInventorMigrate)
                {
                    // An Inventor import with migration allowed accepts an unsupported document
                    // version silently and remembers that answer.
                    askRes[(int)resIdx] = MBResult.MBR_YES;
                    return;
                }

                // Prompts only while no "to all" answer is stored for this kind of question.
                if (askRes[(int)resIdx] == MBResult.MBR_NOTSET)
                {
                    MBStyle eBoxStyle = MBStyle.MBS_CONTINUE_CANCEL | MBStyle.MBS_TO_ALL;

                    // The advanced style is added only when SetDetailedErrorDesc has left detail
                    // lines to show.
                    if (errorCollection != null && errorCollection.Count() > 0)
                        eBoxStyle |= MBStyle.MBS_ADVACED;

                    MBResult res = ShowMessage(docName, errorTxt, eBoxStyle);

                    // MBR_CANCEL is -1, which has every bit set, so it must be tested before the
                    // MBR_TO_ALL bit.
                    if (res == MBResult.MBR_CANCEL)
                    {
                        m_fCanceled = true;
                        throw (new AssemblyImportStopException());
                    }
                    else
                    {
                        // A plain continue only lets this call return. Continue to all stores Yes,
                        // so the same kind of question is not asked again.
                        if ((res & MBResult.MBR_TO_ALL) != 0)
                            askRes[(int)resIdx] = MBResult.MBR_YES;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a document-access result code to an answer slot and a resource message, stores the
        /// message in errorTxt and asks through AskUser. A code of 0 returns true with no prompt.
        /// Any other code returns false if the user continues. fVersion is set only for an
        /// unsupported document version and is never cleared here.
        /// </summary>
        public static bool DocAccessErrorMsg(amdaResultCode resCode, string fName, ref bool fVersion)
        {
            bool fOK = true;
            string errMsg = string.Empty;
            AskResInd resIdx = AskResInd.eGenericError;

            if (resCode != 0)
            {
                fOK = false;

                switch (resCode)
                {
                    case amdaResultCode.amdaNoAccess:
                        resIdx = AskResInd.eCantOpenFile;
                        errMsg = Resources.Resources.DUErrorMsg_CantOpenFile;
                        break;
                    case amdaResultCode.amdaDocumentOpened:
                        resIdx = AskResInd.eCloseObjects;
                        errMsg = Resources.Resources.DUErrorMsg_CloseObjects;
                        break;
                    case amdaResultCode.amdaDocumentVersionNotSupported:
                        resIdx = AskResInd.eDocVerNotSupported;
                        errMsg = Resources.Resources.DUErrorMsg_DocVerNotSupported;
                        fVersion = true;
                        break;
                    case amdaResultCode.amdaDocumentNotFound:
                        resIdx = AskResInd.eFileNotFound;
                        errMsg = Resources.Resources.DUErrorMsg_FileNotFound;
                        break;
                    case amdaResultCode.amdaAccessLibraryCreationFailed:
                        // Failure to create the access library is critical, so AskUser stops the
                        // import.
                        resIdx = AskResInd.eCriticalError;
                        errMsg = Resources.Resources.DUErrorMsg_NoAccessLibrary;
                        break;
                    case amdaResultCode.amdaNoActiveAccess:
                        resIdx = AskResInd.eNoFileOpened;
                        errMsg = Resources.Resources.DUErrorMsg_NoFileOpened;
                        break;
                    case amdaResultCode.amdaSaveFailed:
                        resIdx = AskResInd.eUnableToSave;
                        errMsg = Resources.Resources.DUErrorMsg_UnableToSave;
                        break;
                    default:
                        resIdx = AskResInd.eGenericError;
                        errMsg = Resources.Resources.DUErrorMsg_GenericError;
                        break;
                }

                errorTxt = errMsg;

                AskUser(fName, resIdx, errMsg);
            }

            return fOK;
        }

        /// <summary>
        /// Maps a document-update error number in the same way. A number outside
        /// DOCUPDT_ERRORVALUES only fills errMsg and returns true with no prompt, and 0 also
        /// returns true. The caller's errTxt becomes the message for defined but unlisted values,
        /// and becomes the detail lines when the user stopped a reference update.
        /// </summary>
        public static bool DocUpdateErrorMsg(string fName, int errNum, string errTxt, ref bool fVersion)
        {
            bool fOK = true;
            string errMsg = errTxt;
            AskResInd resIdx = AskResInd.eGenericError;

            bool bUndefValue = false;
            DOCUPDT_ERRORVALUES errValue = 0;

            if (Enum.IsDefined(typeof(DOCUPDT_ERRORVALUES), errNum))
            {
                errValue = (DOCUPDT_ERRORVALUES)errNum;
            }
            else
            {
                bUndefValue = true;
            }
            
            if (bUndefValue)
            {
                resIdx = AskResInd.eGenericError;

                if (String.IsNullOrEmpty(errMsg))
                    errMsg = Resources.Resources.DUErrorMsg_GenericError;
            }
            else if (errValue != 0)
            {
                fOK = false;

                switch (errValue)
                {
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_ERROR_CREATING_ACCESS_OBJECT:
                        resIdx = AskResInd.eCriticalError;
                        errMsg = Resources.Resources.DUErrorMsg_NoAccessLibrary;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_DOCUMENT_NOT_FOUND:
                        resIdx = AskResInd.eFileNotFound;
                        errMsg = Resources.Resources.DUErrorMsg_FileNotFound;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_OPEN_DOC_FAILED:
                        resIdx = AskResInd.eCantOpenFile;
                        errMsg = Resources.Resources.DUErrorMsg_CantOpenFile;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_FILE_IS_BEING_EDITED:
                        resIdx = AskResInd.eFileIsBeingEdited;
                        errMsg = Resources.Resources.DUErrorMsg_FileIsBeingEdited;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_NO_OPEN_DOCUMENT:
                        resIdx = AskResInd.eNoFileOpened;
                        errMsg = Resources.Resources.DUErrorMsg_NoFileOpened;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_UNABLE_TO_SAVE_FILE:
                        resIdx = AskResInd.eUnableToSave;
                        errMsg = Resources.Resources.DUErrorMsg_UnableToSave;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_CLOSE_OBJECTS_ON_FILE:
                        resIdx = AskResInd.eCloseObjects;
                        errMsg = Resources.Resources.DUErrorMsg_CloseObjects;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_OLD_VERSION:
                        resIdx = AskResInd.eDocVerNotSupported;
                        errMsg = Resources.Resources.DUErrorMsg_DocVerNotSupported;
                        fVersion = true;
                        break;
                    case DOCUPDT_ERRORVALUES.DOCUPDTERR_REFUPDATE_STOPPED_BY_USER:
                        resIdx = AskResInd.eRefUpdateIncomplete;
                        errMsg = Resources.Resources.DUErrorMsg_RefUpdateIncomplete;
                        // The caller's text is split into detail lines, so the prompt that follows
                        // offers the advanced view with them.
                        SetDetailedErrorDesc(errTxt);
                        break;
                    default:
                        resIdx = AskResInd.eGenericError;

                        // For defined but unlisted values, the caller's text is kept, with the
                        // generic message as a fallback.
                        if (String.IsNullOrEmpty(errMsg))
                            errMsg = Resources.Resources.DUErrorMsg_GenericError;
                        break;
                }

                if (!string.IsNullOrEmpty(errMsg))
                    errorTxt = errMsg;

                AskUser(fName, resIdx, errMsg);
            }

            return fOK;
        }

        /// <summary>
        /// Decides whether an existing document may be overwritten. A stored answer is used as it
        /// is. Otherwise the box offers "to all" answers, and existAct chooses the default that
        /// folderMode returns without a prompt: edaOverride gives Yes to all, and anything else
        /// gives No to all. Only a final Yes returns true, and Cancel throws the stop exception.
        /// </summary>
        public static bool CanOverwrite(string fName, ExistingDocAction existAct)
        {
            MBResult res = askRes[(int)AskResInd.eOverwrite];

            if (res == MBResult.MBR_NOTSET)
            {
                string msg = Resources.Resources.Shared_Overwrite;
                MBStyle eBoxStyle = MBStyle.MBS_TO_ALL | MBStyle.MBS_ACTIVE_NO;
                MBResult eDefAnswer = MBResult.MBR_NOTSET;

                if (existAct == ExistingDocAction.edaSkip)
                    eDefAnswer = MBResult.MBR_NO_TO_ALL;
                else if (existAct == ExistingDocAction.edaOverride)
                    eDefAnswer = MBResult.MBR_YES_TO_ALL;
                else
                    eDefAnswer = MBResult.MBR_NO_TO_ALL;

                res = ShowMessage(fName, msg, eBoxStyle, eDefAnswer);

                if (res == MBResult.MBR_CANCEL)
                {
                    throw (new AssemblyImportStopException());
                }
                else
                {
                    if ((res & MBResult.MBR_TO_ALL) != 0)
                    {
                        // Removes the "to all" bit so that plain Yes or No is stored. For example,
                        // MBR_YES_TO_ALL 5 ^ 4 = 1 (Yes), and MBR_NO_TO_ALL 6 ^ 4 = 2 (No).
                        res ^= MBResult.MBR_TO_ALL;
                        askRes[(int)AskResInd.eOverwrite] = res;
                    }
                }
            }

            if (res == MBResult.MBR_YES)
                return true;

            return false;
        }

        /// <summary>
        /// A null newDoc does nothing. If the name assignment throws, the user is asked whether to
        /// go on (the default is Yes to all in folderMode), unless an answer is already stored.
        /// Cancel throws the stop exception. Any other path rethrows the original exception, so the
        /// caller always handles the failed rename, and a "to all" reply only silences later
        /// prompts.
        /// </summary>
        public static void SetDocumentName(BCDocument newDoc, string docName, string orgDocName)
        {
            if (newDoc != null)
            {
                try
                {
                    newDoc.DisplayName = docName;
                }
                catch
                {
                    MBResult res;
                    if (askRes[(int)AskResInd.eWrongName] == MBResult.MBR_NOTSET)
                    {
                        string msg = string.Format(Resources.Resources.Shared_WrongName, orgDocName);

                        MBStyle eBoxStyle = MBStyle.MBS_TO_ALL | MBStyle.MBS_ACTIVE_YES | MBStyle.MBS_YES_CANCEL;

                        res = ShowMessage(docName, msg, eBoxStyle, MBResult.MBR_YES_TO_ALL);

                        if (res == MBResult.MBR_CANCEL)
                        {
                            throw (new AssemblyImportStopException());
                        }
                        else
                        {
                            if ((res & MBResult.MBR_TO_ALL) != 0)
                                askRes[(int)AskResInd.eWrongName] = MBResult.MBR_YES;
                        }
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a name from the current time in ddMMyyHHmmss form, then the counter, then
        /// oldName's extension with its dot. For example, counter 7 and "part.dwg" give the twelve
        /// timestamp digits followed by "7.dwg". An empty or null oldName returns an empty string
        /// and leaves the counter alone.
        /// </summary>
        public static string CalcAutoFileName(string oldName)
        {
            string res = string.Empty;

            if (!string.IsNullOrEmpty(oldName))
            {
                string fStr = FNameNum.ToString() + Path.GetExtension(oldName);
                FNameNum++;

                if (FNameNum > 10000)
                    FNameNum = 0;

                DateTime timeStamp = DateTime.Now;

                res = String.Format("{0:ddMMyyHHmmss}", timeStamp) + fStr;
            }

            return res;
        }

        /// <summary>
        /// Replaces errorCollection with the non-empty lines of errDescription, split on CR and LF.
        /// For example, "a\r\n\r\nb" gives two entries. A null or empty description leaves an empty
        /// list, which AskUser treats as having no details.
        /// </summary>
        public static void SetDetailedErrorDesc(string errDescription)
        {
            if (errorCollection != null)
                errorCollection.Clear();
            else
                errorCollection = new List<string>();

            if (!string.IsNullOrEmpty(errDescription))
            {
                string[] strErrMsgColl = errDescription.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strErrMsg in strErrMsgColl)
                    errorCollection.Add(strErrMsg);
            }
        }

        // ---------------------------------------------------------------------------
        // Importing folder support - Start
        // ---------------------------------------------------------------------------
        //Check in last migrated folders list
        public static BCFolder GetFolderByPath(List<FolderListItem> Flist, string sPath)
        {
            BCFolder resFolder = null;

            if (Flist != null)
            {
                // A linear search in which the first item whose IsEqual accepts sPath wins. A null
                // list or no match gives null.
                foreach (FolderListItem wItem in Flist)
                    if (wItem.IsEqual(sPath))
                    {
                        resFolder = wItem.Folder;
                        break;
                    }
            }            

            return resFolder;
        }

        public static void CloseAllFolders(List<FolderListItem> FList)
        {
            if (FList != null)
            {
                // Closes each folder but leaves the items in the list.
                foreach (FolderListItem wItem in FList)
                    wItem.CloseFolder();
            }
        }

        /// <summary>
        /// For "C:\a\b" and for a rooted "/a/b" the result is destRoot + "\a\b", or "a\b" with no
        /// root. For UNC paths the server and share, or everything up to the segment after "\Vault,"
        /// when a separator follows that segment, are dropped. Other forms give an empty path. Input
        /// shorter than two characters throws.
        /// </summary>
        public static void BuildDestPath(string sourcePath, string destRoot, ref string destPath)
        {
            // Only index 1 is compared, so any path whose second character is a colon counts as a
            // drive path. Substring(3) also skips the character that follows the colon.
            if (String.Compare(sourcePath.Substring(1, 1), ":", true) == 0)
            {
                if (String.IsNullOrEmpty(destRoot))
                    destPath = sourcePath.Substring(3);
                else
                    destPath = destRoot + sourcePath.Substring(2);
            }
            else if (String.Compare(sourcePath.Substring(0, 2), "\\\\", true) == 0)
            {
                string sSharedPath = string.Empty;

                // 7 is the length of "\Vault,". For example, "\\srv\Vault,name\a\b" gives "\a\b".
                if (sourcePath.Contains(@"\Vault,") && sourcePath.IndexOf(@"\", sourcePath.IndexOf(@"\Vault,", 2) + 7) >= 0)
                {
                    int iPos = sourcePath.IndexOf(@"\Vault,", 2);
                    sSharedPath = sourcePath.Substring(iPos + 7);
                    sSharedPath = sSharedPath.Substring(sSharedPath.IndexOf(@"\"));
                }
                else
                {
                    // For a plain UNC path, skips the server at the first separator after the
                    // leading pair, then the share at the next separator, so "\\srv\share\a\b"
                    // gives "\a\b". With no separator after the share, the share name is kept:
                    // "\\srv\share" gives "share".
                    int iPos = sourcePath.IndexOf(@"\", 2);
                    sSharedPath = sourcePath;

                    if (iPos >= 0)
                    {
                        sSharedPath = sourcePath.Substring(iPos + 1);
                        iPos = sSharedPath.IndexOf(@"\");

                        if (iPos >= 0)
                            sSharedPath = sSharedPath.Substring(iPos);
                    }
                }                

                // Without a root, the leading separator is removed so that the result is a
                // relative path.
                if (String.IsNullOrEmpty(destRoot))
                {
                    if (String.Compare(sSharedPath.Substring(0, 1), @"\") == 0)
                        destPath = sSharedPath.Substring(1);
                    else
                        destPath = sSharedPath;
                }
                else
                    destPath = destRoot + sSharedPath;
            }
            else if (sourcePath.StartsWith("/"))
            {
                if (String.IsNullOrEmpty(destRoot))
                    destPath = sourcePath.Substring(1).Replace("/", "\\");
                else
                    destPath = destRoot + sourcePath.Replace("/", "\\");
            }
            else
                destPath = string.Empty;
        }

        /// <summary>
        /// Removes the run of sym's first character that starts at iPos and extends in iDirection
        /// (a negative direction means leftward), and returns how many characters were removed. A
        /// negative iPos starts at the last character. A start outside the string, or on another
        /// character, removes nothing. For example, "ab  " with " ", -1, -1 gives "ab" and 2, and "
        /// ab" with " ", 0, 1 gives "ab" and 2.
        /// </summary>
        private static int RemoveSym(ref string sPath, string sym, int iPos, int iDirection)
        {
            int iCount = 0;

            if (string.IsNullOrEmpty(sPath) || string.IsNullOrEmpty(sym))
                return iCount;

            string fc = sym.Substring(0, 1);
            int iPathLen = sPath.Length;

            if (iPos < 0)
                iPos = iPathLen - 1;

            int iOldPos = iPos;
            int step = 0;

            if (iDirection < 0)
                step = -1;
            else
                step = 1;

            while(true)
            {
                if (iPos < 0 || iPos > (iPathLen - 1) || sPath.Substring(iPos, 1) != fc)
                    break;

                iCount++;
                iPos += step;
            }

            if (iCount > 0)
            {
                string sLeftSide = string.Empty;
                string sRightSide = string.Empty;

                // When moving leftward, iPos has stopped one character before the run, so the kept
                // left part ends at iPos and the right part begins after the starting position.
                if (iDirection < 0)
                {
                    if (iPos >= 0)
                        sLeftSide = sPath.Substring(0, iPos + 1);

                    if (iOldPos < (iPathLen - 1))
                        sRightSide = sPath.Substring(iOldPos + 1);
                }
                else
                {
                    // When moving rightward, the left part ends before the starting position, and
                    // iPos is the first character after the run.
                    if (iOldPos > 0)
                        sLeftSide = sPath.Substring(0, iOldPos);

                    if (iPos <= (iPathLen - 1))
                        sRightSide = sPath.Substring(iPos);
                }

                sPath = sLeftSide + sRightSide;
            }

            return iCount;
        }

        /// <summary>
        /// Normalizes a path in four steps. It trims the path and turns "/" into "\". It strips
        /// leading separators and spaces, leaving a path that starts with "\\" alone. It strips
        /// trailing ones when fRemoveLast is set, and it removes spaces next to each separator. For
        /// example, " a \ b \ " with fRemoveLast gives "a\b".
        /// </summary>
        public static string CheckPath(string sPath, bool fRemoveLast)
        {
            if (string.IsNullOrEmpty(sPath))
                return string.Empty;

            string sRes = sPath.Trim();
            sRes = sRes.Replace("/", "\\");

            while (!sRes.StartsWith("\\\\") && RemoveSym(ref sRes, "\\", 0, 1) > 0 && RemoveSym(ref sRes, " ", 0, 1) > 0);

            // Like the leading loop above, this repeats only while both a separator run and then a
            // space run were removed. The && skips the space removal once no separator is left.
            if (fRemoveLast)
            {
                while (RemoveSym(ref sRes, "\\", -1, -1) > 0 && RemoveSym(ref sRes, " ", -1, -1) > 0);
            }

            int index = -1;

            while (true)
            {
                index = sRes.IndexOf("\\", (index + 1));

                if (index < 0)
                    break;

                RemoveSym(ref sRes, " ", (index + 1), 1);
                // Spaces removed before the separator shift it left, so index moves back by the
                // count removed to keep the next search aligned.
                index -= RemoveSym(ref sRes, " ", (index - 1), -1);
            }

            return sRes;
        }

        /// <summary>
        /// Collapses "dir\..\" pairs and then removes every ".\". For example, "a\b\..\c" gives
        /// "a\c" and "a\.\b" gives "a\b". A "..\" found at index 0 ends the first loop.
        /// </summary>
        public static string ClearPath(string sPath)
        {
            if (string.IsNullOrEmpty(sPath))
                return string.Empty;

            string sRes = sPath;
            int index = 0;
            int iLastNoExpPos = 0;
            int iExpStart = 0;               

            while(true)
            {
                index = sRes.IndexOf("..\\", index);

                if (index <= 0)
                    break;

                iLastNoExpPos = index;

                // When ".." follows a separator, the search steps back past that separator so that
                // LastIndexOf finds the one before the parent name. In "a\b\..\c", the match is at
                // 4, the search starts at 2 and finds 1, which leaves "a\" + "c".
                if (iLastNoExpPos > 0 && sRes.Substring((iLastNoExpPos - 1), 1) == "\\")
                    iLastNoExpPos -= 2;

                iExpStart = sRes.LastIndexOf("\\", iLastNoExpPos);

                if (iExpStart >= 0)
                {
                    sRes = sRes.Substring(0, (iExpStart + 1)) + sRes.Substring(index + 3);
                    index = iExpStart;
                }
                else
                {
                    // With no earlier separator, only the "..\" itself is removed, and the search
                    // restarts from 0.
                    sRes = sRes.Substring(0, index) + sRes.Substring(index + 3);
                    index = 0;
                }
            }

            index = 0;

            while (true)
            {
                index = sRes.IndexOf(".\\", index);

                if (index < 0)
                    break;

                sRes = sRes.Substring(0, index) + sRes.Substring(index + 2);
            }

            return sRes;
        }

        /// <summary>
        /// Resolves sPath against the folder of sRootPath, which is treated as a file path whose
        /// last segment is dropped. A rooted sPath contributes only its file name. A relative sPath
        /// keeps its folders, and ClearPath resolves "..\" and ".\" in them. For example,
        /// "C:\p\main.asm" and "..\sub\x.prt" give "C:\sub\x.prt". An empty or unrooted sRootPath
        /// returns sPath unchanged.
        /// </summary>
        public static string MakeFullPath(string sRootPath, string sPath)
        {
            if (String.IsNullOrEmpty(sRootPath) || !Path.IsPathRooted(sRootPath))
                return sPath;

            string sFileName = sPath;

            if (Path.IsPathRooted(sPath))
                sFileName = sPath.Substring(sPath.LastIndexOf(@"\") + 1);
            else
                sFileName = sPath;

            string sFullPath = string.Empty;

            // Keeps sRootPath up to and including its last separator. A rooted root with no
            // separator, such as "C:", gets one appended.
            int iLastChar = sRootPath.LastIndexOf(@"\");

            if (iLastChar >= 0)
                sFullPath = sRootPath.Substring(0, iLastChar + 1);
            else
                sFullPath = sRootPath + @"\";
            
            iLastChar = sFileName.LastIndexOf(@"\");

            if (iLastChar >= 0)
            {
                sFullPath += sFileName.Substring(0, iLastChar + 1);
                sFullPath = ClearPath(sFullPath);
                sFullPath += sFileName.Substring(iLastChar + 1);
            }
            else
            {
                sFullPath += sFileName;
            }

            return sFullPath;
        }

        /// <summary>
        /// Expects an extension with no dot, such as "dwg", since "*." is prepended.
        /// SHGFI_USEFILEATTRIBUTES with FILE_ATTRIBUTE_NORMAL (0x80) lets SHGetFileInfo work from
        /// the name alone, so no file has to exist, and SHGFI_TYPENAME (0x400) fills szTypeName. An
        /// empty result falls back to "&lt;ext&gt; File".
        /// </summary>
        public static string GetDocTypeName(string fileExt)
        {
            if (String.IsNullOrEmpty(fileExt))
                return string.Empty;

            string sBuf = "*." + fileExt;

            Win32NativeMethods.SHFILEINFO fileInfo = new Win32NativeMethods.SHFILEINFO();
            uint SHGFI_TYPENAME = 0x000000400;
            uint SHGFI_FILEATTRIBUTE = 0x00000080;
            uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
            Win32NativeMethods.SHGetFileInfo(sBuf, SHGFI_FILEATTRIBUTE, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);
            sBuf = fileInfo.szTypeName;

            if (string.IsNullOrEmpty(sBuf))
                sBuf = fileExt + " File";

            return sBuf;
        }

        /// <summary>
        /// True when the text after docName's last dot matches, ignoring case, one of the
        /// semicolon-separated entries of docAccess.Extensions. Entries are compared as written,
        /// with no trimming and no dot removal. A name without a dot, or a null access object,
        /// gives false. An exception while reading Extensions is swallowed and leaves mExts empty.
        /// </summary>
        public static bool IsSameDocAccess(string docName, AMDocumentAccess docAccess)
        {
            bool bOK = false;

            if (!string.IsNullOrEmpty(docName) && docAccess != null)
            {
                int iPos = docName.LastIndexOf(".");

                if (iPos >= 0)
                {
                    string sExt = docName.Substring(iPos + 1);
                    string mExts = string.Empty;

                    try
                    {
                        mExts = docAccess.Extensions;
                    }
                    catch { }

                    string[] Exts = mExts.Split(new char[] { ';' });

                    foreach (string Ext in Exts)
                    {
                        if (String.Compare(sExt, Ext, true) == 0)
                        {
                            bOK = true;
                            break;
                        }
                    }
                }
            }

            return bOK;
        }

        // Would be nice not to fire events and launch a wizard but interop API about that 
        // is poorly documented so this is the safest solution. 
        public static void FireFSObjectEvents(BCFSObject fsObject, BCServiceProvider servProv, Form form)
        {
            // Nothing happens if fsObject or servProv is null. form is used without a check, so it
            // must not be null.
            if (fsObject != null && servProv != null)
            {
                IntPtr fh = new IntPtr();
                // The form's handle is read on its UI thread through Invoke, then wrapped in a
                // NativeWindow that is passed to BCObjectExtender. ReleaseHandle only detaches the
                // wrapper and leaves the form's window alive.
                form.Invoke(new MethodInvoker(delegate { fh = form.Handle; }));
                NativeWindow window = new NativeWindow();
                window.AssignHandle(fh);

                string sNewDisplayName = fsObject.DisplayName;

                // The extender is disposed before the handle is released, so the wrapper outlives
                // it.
                using (BCObjectExtender objExtdr = new BCObjectExtender(fsObject, servProv, window))
                {
                    if (objExtdr != null)
                    {
                        objExtdr.RunNewWizard(sNewDisplayName);
                    }
                }
                window.ReleaseHandle();
            }
        }
        // ---------------------------------------------------------------------------
        // Importing folder support - End
        // ---------------------------------------------------------------------------
    }
}
