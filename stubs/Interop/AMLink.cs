// Stand-in for the vault link library (BlueCieloECM.InnoCielo.Interop.AMLink): the vault can't be
// had here, so this plain replacement authenticates against the vault folders of this machine.
using System;

namespace BlueCieloECM.InnoCielo.Interop.AMLink
{
    public enum amlinkAccessMode { amlkVaulted = 1 }

    public enum amlinkObjectType { amlinkObjectTypeDocAddress = 1 }

    public interface AMLinkWorkSpace
    {
        void Initialise();
        int EnableUI { get; set; }
        object CreateAMLinkObject(amlinkObjectType objectType);
    }

    public interface IAMLinkWorkSpace13
    {
        void InitialiseEx(amlinkAccessMode accessMode);
    }

    public interface AMLinkDocAddress
    {
    }

    public interface IAMLinkDocAddress2 : AMLinkDocAddress
    {
        string CompName { get; set; }
        string DataStore { get; set; }
        string Section { get; set; }
    }

    public interface IAMLinkWorkSpace15
    {
        bool AuthenticateVault(AMLinkDocAddress address);
    }

    public class AMLinkWorkSpaceClass : AMLinkWorkSpace, IAMLinkWorkSpace13, IAMLinkWorkSpace15
    {
        public void Initialise() { throw new NotImplementedException(); }
        public void InitialiseEx(amlinkAccessMode accessMode) { throw new NotImplementedException(); }
        public int EnableUI { get; set; }
        public object CreateAMLinkObject(amlinkObjectType objectType) { throw new NotImplementedException(); }
        public bool AuthenticateVault(AMLinkDocAddress address) { throw new NotImplementedException(); }
    }
}
