using System.Collections.Generic;

namespace PrileTro
{
    /// <summary>
    /// What Shared.ShowMessage asks through UserMessageBox, and the answer it gets back.
    /// </summary>
    internal class MessageInfo
    {
        public bool FMsgBoxComplete { get; set; }
        public MBResult Result { get; set; }
        public MBStyle BoxStyle { get; set; }
        public string DocName { get; set; }
        public string Message { get; set; }
        public List<string> errorCollection { get; set; }
    }
}
