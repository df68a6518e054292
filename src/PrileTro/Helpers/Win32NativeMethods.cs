using System;
using System.Runtime.InteropServices;

namespace PrileTro.Helpers
{
    /// <summary>
    /// The vault library's shell calls, and the user32 call the importer makes itself.
    /// </summary>
    internal class Win32NativeMethods : BlueCieloECM.InnoCielo.Meridian.Win32NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
    }
}
