// Stand-in for the vault client's UI interfaces (BlueCieloECM.InnoCielo.Interop.AMEdmUI): the
// vault can't be had here; the importer implements these and hands them to the vault stand-in.
using System.Runtime.InteropServices;

namespace BlueCieloECM.InnoCielo.Interop.AMEdmUI
{
    [Guid("6C1A3B1E-2F0D-4C8B-9A57-3E2B1F0C9D41")]
    public interface IAMImportHost
    {
        string File { get; set; }
    }

    [Guid("0F5D7E42-8A13-4B6C-A2D9-71C4E8B3F650")]
    public interface IAMClientApp
    {
    }
}
