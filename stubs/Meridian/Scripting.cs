// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian.Scripting): the vault
// can't be had here, so this plain replacement does the vault's work on folders of this machine.
using BlueCieloECM.InnoCielo.Meridian.Client;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace BlueCieloECM.InnoCielo.Meridian.Scripting
{
    public class BCSMetadata : DisposableObject
    {
        public BCSMetadata(BCServiceProvider provider, BCRepository repository)
        {
        }

        /// <summary>
        /// The stand-in's naming rule (BCObjectExtender) reads the import host afresh at each
        /// call and keeps no values between calls, so there is no context to clear.
        /// </summary>
        public void ClearContext()
        {
        }
    }
}
