// Stand-in for the vault link library (BlueCieloECM.InnoCielo.Interop.AMLink): the vault can't be
// had here, so this plain replacement authenticates against the vault folders of this machine.
using System;
using System.IO;
using System.Runtime.InteropServices;
using BlueCieloECM.InnoCielo.Meridian;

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
        private bool mvarInitialised;

        public void Initialise()
        {
            mvarInitialised = true;
        }

        public void InitialiseEx(amlinkAccessMode accessMode)
        {
            mvarInitialised = true;
        }

        public int EnableUI { get; set; }

        public object CreateAMLinkObject(amlinkObjectType objectType)
        {
            if (!mvarInitialised)
                throw new COMException("The link workspace is not initialised.", unchecked((int)0x8000FFFF));
            if (objectType != amlinkObjectType.amlinkObjectTypeDocAddress)
                throw new ArgumentException("Unknown link object type.", "objectType");
            return new AMLinkDocAddressClass();
        }

        /// <summary>True when the address names this machine and one of its vault folders.</summary>
        public bool AuthenticateVault(AMLinkDocAddress address)
        {
            IAMLinkDocAddress2 address2 = address as IAMLinkDocAddress2;
            if (address2 == null || string.Compare(address2.CompName, Environment.MachineName, true) != 0)
                return false;
            string vault = address2.Section;
            if (string.IsNullOrEmpty(vault) || vault.IndexOfAny(new char[] { '\\', '/' }) >= 0 || vault.StartsWith("."))
                return false;
            return Directory.Exists(Path.Combine(VaultStore.Root, vault));
        }
    }

    public class AMLinkDocAddressClass : IAMLinkDocAddress2
    {
        public string CompName { get; set; }
        public string DataStore { get; set; }
        public string Section { get; set; }
    }
}
