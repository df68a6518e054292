/*
 * Declares a COM interface, called through IDispatch, with three read-only values: an object type,
 * a major number and a build identifier. Each getter is dispatched by its DispId, and Type (DispId
 * 0) is the default member.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    /// <summary>
    /// TypeIdentifier with this Guid lets the interface be matched by type equivalence to the COM
    /// type that has the same Guid.
    /// </summary>
    [ComImport()]
    [TypeIdentifier]
    [Guid("076C16D1-4994-11D4-9E0F-0010A4C72F07")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Type")]
    public interface SoftwareVersion
    {

        [DispId(0)]
        ObjectTypeEnum Type { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(0)] get; }

        [DispId(50345729)]
        int Major { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(50345729)] get; }


        [DispId(50345735)]
        int BuildIdentifier { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(50345735)] get; }

    }
}
