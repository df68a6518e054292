// Stand-in for the vault's document interfaces (BlueCieloECM.InnoCielo.Interop.AMEdm): the vault
// can't be had here; these are the members the importer and the other stand-ins use.
using System.Collections.Generic;

namespace BlueCieloECM.InnoCielo.Interop.AMEdm
{
    public enum ON_IMPORT_DOCUMENT
    {
        amedmNon = 0,
        amedmArchive = 1,
        amedmWork = 2,
        AS_IMPORTDOC_RELEASE = 3
    }

    public interface IAMWorkIsolationMode2
    {
        ON_IMPORT_DOCUMENT OnImportDocument { get; }
    }

    /// <summary>
    /// The vault's document object: the document-reference stand-in records on it the vault
    /// documents that its references point at and the title-block fields it read.
    /// </summary>
    public interface AMDocument
    {
        /// <summary>The vault path, e.g. \Projects\Sub\a.dwg.</summary>
        string ID { get; }
        /// <summary>The name of the vault (its folder in VAULT_ROOT).</summary>
        string VaultName { get; }
        /// <summary>Vault paths of the documents its references point at.</summary>
        IList<string> References { get; }
        IDictionary<string, string> Properties { get; }
    }
}
