using System;
using BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace PrileTro
{
    /// <summary>
    /// The licence source handed to the document-reference library: it keeps the repository it is
    /// given as its licence server until ClearLicServer or Dispose.
    /// </summary>
    internal class LicenseMan : IAMLicensing, IDisposable
    {
        public BCRepository LicServer { get; private set; }

        public LicenseMan(BCRepository licServer)
        {
            LicServer = licServer;
        }

        public void ClearLicServer()
        {
            LicServer = null;
        }

        public void Dispose()
        {
            ClearLicServer();
        }
    }
}
