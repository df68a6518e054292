using System;
using System.Windows.Forms;

namespace PrileTro
{
    internal class LogList : Form
    {
        public LogList(AssemblyImporter asmImporter)
        {
        }

        public void WriteLogStart() { throw new NotImplementedException(); }
        public void WriteLogEntries() { throw new NotImplementedException(); }
        public void WriteLogStop(bool aborted) { throw new NotImplementedException(); }
    }
}
