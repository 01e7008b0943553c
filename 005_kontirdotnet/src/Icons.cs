/*
 * Asks the Windows shell for the icon registered for a file extension, without any real file being
 * needed, and returns a managed copy of it. IconFromExtensionShell builds a wildcard name from the
 * extension and calls SHGetFileInfo with SHGFI_USEFILEATTRIBUTES, so the path never has to exist.
 * It returns null when no icon handle comes back.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace kontirdotnet
{
    // A fájlkiterjesztéshez tartozó rendszerikon a Windows shelltől (a dokumentumfa ikonjai: kontirdataprovider.GetMainIcon)
    public static class Icons
    {
        public enum SystemIconSize { Large = 0, Small = 1 }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private const uint SHGFI_ICON = 0x100, SHGFI_SMALLICON = 0x1, SHGFI_USEFILEATTRIBUTES = 0x10, FILE_ATTRIBUTE_NORMAL = 0x80;

        public static Icon IconFromExtensionShell(string ext, SystemIconSize size)
        {
            SHFILEINFO fi = new SHFILEINFO();
            uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (size == SystemIconSize.Small ? SHGFI_SMALLICON : 0);
            // An extension given as "pdf" or as ".pdf" becomes "*.pdf" either way.
            SHGetFileInfo("*" + (ext.StartsWith(".") ? ext : "." + ext), FILE_ATTRIBUTE_NORMAL, ref fi, (uint)Marshal.SizeOf(fi), flags);
            if (fi.hIcon == IntPtr.Zero) return null;
            // The icon is cloned before DestroyIcon releases the shell's handle, so the returned
            // Icon stays valid on its own.
            Icon ic = (Icon)Icon.FromHandle(fi.hIcon).Clone();
            DestroyIcon(fi.hIcon);
            return ic;
        }
    }
}
