/*
 * Declares the shared enumerations for the import helpers: assembly kinds, message-box style
 * flags, message-box answers and the action for documents that already exist. Style and answer
 * values are combined and tested bit by bit.
 */
using System;
using PrileTro.Helpers;
using System.Windows.Forms;
using BlueCieloECM.InnoCielo.Meridian.Server;
using BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl;
using BlueCieloECM.InnoCielo.Meridian.Client;
using System.Linq.Expressions;

namespace PrileTro
{
    public enum AssemblyTypes
    {
        None = 0,
        AutoCAD = 1,
        Inventor = 2,
        SolidWorks = 3,
        SheetSet = 4,
        Microstation = 5,
        AutoCADEl = 6,
        AutoCADPnID = 7
    }

    [Flags]
    public enum MBStyle
    {
        MBS_YES_NO_CANCEL = 0x00000000,

        MBS_CONTINUE_CANCEL = 0x00000001,

        MBS_YES_NO = 0x00000002,

        MBS_TO_ALL = 0x00000004,

        MBS_ACTIVE_YES = 0x00000008,

        MBS_ACTIVE_NO = 0x00000010,

        MBS_ACTIVE_CONTINUE = 0x00000020,

        MBS_YES_CANCEL = 0x00000040,

        MBS_ADVACED = 0x00000080,

        MBS_ACTIVE_CANCEL = MBS_YES_NO_CANCEL
    }

    /// <summary>
    /// YES_TO_ALL is 5 and NO_TO_ALL is 6, so XOR with MBR_TO_ALL leaves Yes or No. CANCEL is -1
    /// with every bit set, so it must be checked before the TO_ALL bit.
    /// </summary>
    public enum MBResult
    {
        MBR_NOTSET = 0,
        MBR_CANCEL = -1,
        MBR_YES = 1,
        MBR_NO = 2,
        MBR_TO_ALL = 4,
        MBR_YES_TO_ALL = MBR_YES | MBR_TO_ALL,
        MBR_NO_TO_ALL = MBR_NO | MBR_TO_ALL
    }

    public enum ExistingDocAction
    {
        edaSkip = 0,
        edaOverride = 1
    }
}
