/*
 * Declares TWAIN interop constants and an event struct passed to native code; TwainCommand is the
 * public message classification.
 */
using System;
using System.Runtime.InteropServices;

namespace TwainLib
{
    /// <summary>
    /// Capabilities
    /// </summary>
    internal enum TwCap : short
    {
        ICompression = 0x0100,
        IPixelType = 0x0101,
        IUnits = 0x0102,
        IXferMech = 0x0103,
        XferCount = 0x0001,
    }

    /// <summary>
    /// Containers
    /// </summary>
    internal enum TwOn : short
    {
        Array = 3,
        Enum = 4,
        One = 5,
        Range = 6,
        DontCare = -1,
    }

    /// <summary>
    /// Data Groups
    /// </summary>
    [Flags]
    internal enum TwDG : short
    {
        /// <summary>
        /// Each group is its own bit, so the Flags enum lets groups combine by OR.
        /// </summary>
        Control = 0x0001,
        Image = 0x0002,
        Audio = 0x0004,
    }

    /// <summary>
    /// Event
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwEvent
    {
        /// <summary>
        /// SysInt gives EventPtr native pointer width, and Pack = 2 places Message directly after
        /// it.
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        public IntPtr EventPtr;
        public Int16 Message;
    }

    /// <summary>
    /// Public, unlike the internal interop types, so callers can switch on these values.
    /// </summary>
    public enum TwainCommand
    {
        Not = -1,
        Null = 0,
        TransferReady = 1,
        CloseRequest = 2,
        CloseOk = 3,
        DeviceEvent = 4
    }
}
