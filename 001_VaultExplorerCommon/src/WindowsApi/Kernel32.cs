/*
 * Declarations only: each method binds a managed signature to a kernel32 export, with strings sent
 * as UTF-16. A failure comes back as false, an invalid handle or an all-ones attribute value, and
 * its cause is read through Marshal.GetLastWin32Error. Handles from the FindFirst calls stay open
 * until they are passed to FindClose.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VaultExplorer.Common.WindowsApi
{
    /// <summary>
    /// The kernel32 file functions that FileHelper calls. The Unicode entry points are named, so
    /// "\\?\" long paths reach them intact; every call sets the last Win32 error.
    /// </summary>
    internal static class Kernel32
    {
        /// <summary>
        /// The imports without an EntryPoint bind by method name, since those exports have no A or
        /// W variant.
        /// </summary>
        private const string Dll = "kernel32.dll";

        /// <summary>
        /// The sequential Unicode layout mirrors the native find record, so the fixed-size name
        /// buffers below keep every field at its native offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WIN32_FIND_DATA
        {
            public uint FileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
            /// <summary>
            /// The file size is split in two halves: size = (FileSizeHigh &lt;&lt; 32) |
            /// FileSizeLow, so High 1 and Low 0 give 4294967296 bytes.
            /// </summary>
            public uint FileSizeHigh;
            public uint FileSizeLow;
            public uint Reserved0;
            public uint Reserved1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string AlternateFileName;
        }

        [DllImport(Dll, EntryPoint = "GetVolumePathNameW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetVolumePathName(string fileName, StringBuilder volumePathName, uint bufferLength);

        /// <summary>
        /// stringLength goes in as the buffer capacity in characters. When the buffer is too small,
        /// the call fails with ERROR_MORE_DATA and sets stringLength to the length needed, so the
        /// caller can grow linkName and retry.
        /// </summary>
        [DllImport(Dll, EntryPoint = "FindFirstFileNameW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr FindFirstFileName(string fileName, uint flags, ref uint stringLength, StringBuilder linkName);

        [DllImport(Dll, EntryPoint = "FindNextFileNameW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool FindNextFileName(IntPtr findStream, ref uint stringLength, StringBuilder linkName);

        [DllImport(Dll, EntryPoint = "FindFirstFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr FindFirstFile(string fileName, out WIN32_FIND_DATA findFileData);

        [DllImport(Dll, EntryPoint = "FindNextFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool FindNextFile(IntPtr findFile, out WIN32_FIND_DATA findFileData);

        [DllImport(Dll, SetLastError = true)]
        public static extern bool FindClose(IntPtr findFile);

        /// <summary>
        /// The value given back must be passed to Wow64RevertWow64FsRedirection on the same thread,
        /// or file calls there keep bypassing redirection.
        /// </summary>
        [DllImport(Dll, SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(out IntPtr oldValue);

        [DllImport(Dll, SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);

        [DllImport(Dll, EntryPoint = "GetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetFileAttributes(string fileName);

        [DllImport(Dll, EntryPoint = "SetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetFileAttributes(string fileName, uint fileAttributes);

        [DllImport(Dll, EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool DeleteFile(string fileName);

        [DllImport(Dll, EntryPoint = "RemoveDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool RemoveDirectory(string pathName);

        /// <summary>
        /// The new link's name comes first and the existing file second, the reverse of CopyFile's
        /// order.
        /// </summary>
        [DllImport(Dll, EntryPoint = "CreateHardLinkW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CreateHardLink(string fileName, string existingFileName, IntPtr securityAttributes);

        [DllImport(Dll, EntryPoint = "CopyFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CopyFile(string existingFileName, string newFileName, bool failIfExists);

        [DllImport(Dll, EntryPoint = "CreateDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CreateDirectory(string pathName, IntPtr securityAttributes);
    }
}
