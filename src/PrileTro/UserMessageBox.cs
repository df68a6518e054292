using System;
using System.Windows.Forms;

namespace PrileTro
{
    internal class UserMessageBox : Form
    {
        public static void ShowBox(MessageInfo msgInfo)
        {
            throw new NotImplementedException();
        }
    }
}
