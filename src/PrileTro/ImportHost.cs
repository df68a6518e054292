using BlueCieloECM.InnoCielo.Interop.AMEdmUI;

namespace PrileTro
{
    /// <summary>
    /// Tells the vault, through its service provider, which file is being imported.
    /// </summary>
    internal class ImportHost : IAMImportHost
    {
        public string File { get; set; } = string.Empty;
    }

    /// <summary>
    /// The client application object the importer creates for the vault services.
    /// </summary>
    internal class ClientApp : IAMClientApp
    {
    }
}
