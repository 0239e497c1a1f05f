/*
 * Asks WinVerifyTrust, with the generic verify action and no UI, whether a file's Authenticode
 * signature is trusted. Verify copies a file-info structure into unmanaged memory and points the
 * trust data at it. Any nonzero result raises a Win32Exception carrying that code; zero means
 * trusted. The unmanaged copy, including its marshaled path string, is freed whether the check
 * passes or throws.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace fisca
{
    /// <summary>
    /// Checks the Authenticode signature of a downloaded installer through wintrust before it is
    /// run. Windows only.
    /// </summary>
    internal static class WinTrust
    {
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_CHOICE_FILE = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll")]
        private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>Throws unless the file carries a signature that Windows trusts.</summary>
        public static void Verify(string file)
        {
            WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO { pcwszFilePath = file };
            // cbStruct must hold the structure's marshaled size, which the API reads to identify
            // the layout.
            fileInfo.cbStruct = (uint)Marshal.SizeOf(fileInfo);
            IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(fileInfo));
            // fDeleteOld is false because pFile is fresh memory with nothing in it to free yet.
            Marshal.StructureToPtr(fileInfo, pFile, false);
            try
            {
                // WTD_UI_NONE keeps the check silent. WTD_CHOICE_FILE tells the API that pFile
                // points to a WINTRUST_FILE_INFO.
                WINTRUST_DATA data = new WINTRUST_DATA { dwUIChoice = WTD_UI_NONE, dwUnionChoice = WTD_CHOICE_FILE, pFile = pFile };
                data.cbStruct = (uint)Marshal.SizeOf(data);
                Guid action = WINTRUST_ACTION_GENERIC_VERIFY_V2;
                // Uses no window handle. The return value is a status code, not a Boolean, so only
                // 0 passes.
                int result = WinVerifyTrust(IntPtr.Zero, ref action, ref data);
                if (result != 0)
                    throw new Win32Exception(result, "The installer's signature is not trusted: " + file);
            }
            finally
            {
                // DestroyStructure frees the path string that StructureToPtr allocated;
                // FreeHGlobal then releases the block itself.
                Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
            }
        }
    }
}
