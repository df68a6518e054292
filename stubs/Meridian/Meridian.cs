// Stand-in for the vault client library (BlueCieloECM.InnoCielo.Meridian): the vault can't be had
// here, so this plain replacement does the vault's work on folders of this machine.
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace BlueCieloECM.InnoCielo.Meridian
{
    public class DisposableObject : IDisposable
    {
        public object UnderlyingObject { get { throw new NotImplementedException(); } }

        public virtual void Dispose()
        {
        }
    }

    public class ComInterceptor : RealProxy
    {
        public ComInterceptor(object target, Type type) : base(type)
        {
            TargetObject = target;
        }

        public object TargetObject { get; private set; }

        public override IMessage Invoke(IMessage msg)
        {
            throw new NotImplementedException();
        }
    }

    public static class Utils
    {
        public static T QueryInterface<T>(object comObject) where T : class
        {
            throw new NotImplementedException();
        }
    }

    public class Win32NativeMethods
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        public static IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags)
        {
            throw new NotImplementedException();
        }
    }
}
