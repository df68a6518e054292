/*
 * Entry point: turns on visual styles, then runs the import wizard as the main form until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace PrileTro
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new AssemblyImportWizard());
        }
    }
}
