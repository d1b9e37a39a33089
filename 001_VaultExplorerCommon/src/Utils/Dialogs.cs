/*
 * Shows a native confirmation prompt with a note field. It loads a library from the Altium system
 * path, calls one exported function through a marshalled delegate, and unloads the library again.
 */
using DXP;
using System;
using System.Runtime.InteropServices;

namespace VaultExplorer.Common.Utils
{
    public static class Dialogs
    {
        /// <summary>
        /// Must match the native export: stdcall with Unicode strings, so caption, prompt and note
        /// cross as UTF-16.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool ConfirmNoYesWithNoteEx(string argCaption, string argPrompt, ref string argNote, int argMaxLength);

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string libFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(IntPtr module, [MarshalAs(UnmanagedType.LPStr)] string procName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// Each call loads and frees the library itself. A missing library or export throws before
        /// any dialog appears.
        /// </summary>
        public static bool CallConfirmNoYesWithNoteEx(string argCaption, string argPrompt, out string argNote, int argMAxLength = 1024)
        {
            var module = LoadLibrary(DXP.Utils.AltiumSystemPath + "EDesignData.dll");
            if (module == IntPtr.Zero)
                throw new Exception($"Could not load library \"{"EDesignData.dll"}\"");

            try
            {
                var funcPtr = GetProcAddress(module, "ConfirmNoYesWithNoteExt");
                if (funcPtr == IntPtr.Zero)
                    throw new Exception($"Can't find function \"{"ConfirmNoYesWithNoteExt"}\" in library \"{"EDesignData.dll"}\"");

                var func = (ConfirmNoYesWithNoteEx)Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(ConfirmNoYesWithNoteEx));
                // Pre-filled with argMAxLength NUL characters so the native side has that much
                // room to write the note.
                var txtBuffer = new string('\x0000', argMAxLength);
                var res = func(argCaption, argPrompt, ref txtBuffer, argMAxLength);
                argNote = txtBuffer;
                return res;
            }
            finally
            {
                // Runs on success and on exceptions alike, and the delegate is not used after this
                // point.
                FreeLibrary(module);
            }
        }
    }
}
