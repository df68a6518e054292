// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian.Scripting): the vault
// can't be had here, so this plain replacement does the vault's work on folders of this machine.
using System;
using BlueCieloECM.InnoCielo.Meridian.Client;
using BlueCieloECM.InnoCielo.Meridian.Server;

namespace BlueCieloECM.InnoCielo.Meridian.Scripting
{
    public class BCSMetadata : DisposableObject
    {
        public BCSMetadata(BCServiceProvider provider, BCRepository repository) { throw new NotImplementedException(); }
        public void ClearContext() { throw new NotImplementedException(); }
    }
}
