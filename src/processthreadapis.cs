/*
 * Managed counterparts of Win32 process, thread and security structures and enums, using
 * sequential layout so fields marshal to native calls in declared order. TokenVersion, in
 * contrast, is app-specific: its member names become the version strings and keys for the driver
 * table in TokenVersionSettings.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace fisca
{

    [StructLayout(LayoutKind.Sequential)]
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public uint dwProcessId;
        public uint dwThreadId;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SECURITY_ATTRIBUTES
    {
        /// <summary>
        /// Win32 expects this to hold the marshalled size of the structure.
        /// </summary>
        public uint nLength;
        public IntPtr lpSecurityDescriptor;
        /// <summary>
        /// A bool field marshals by default as a 4-byte Win32 BOOL.
        /// </summary>
        public bool bInheritHandle;
    }

    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous = 0x0,
        SecurityIdentification = 0x01,
        SecurityImpersonation = 0x02,
        SecurityDelegation = 0x03
    }

    /// <summary>
    /// C# structs default to sequential layout even without the attribute; cb must hold the
    /// marshalled size before the struct is passed.
    /// </summary>
    public struct STARTUPINFO
    {
        public uint cb;
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public uint dwX;
        public uint dwY;
        public uint dwXSize;
        public uint dwYSize;
        public uint dwXCountChars;
        public uint dwYCountChars;
        public uint dwFillAttribute;
        public uint dwFlags;
        public short wShowWindow;
        public short cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }

    internal enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        /// <summary>
        /// Implicitly 2, one more than TokenPrimary.
        /// </summary>
        TokenImpersonation
    }

    /// <summary>
    /// Values run from 0 for V1 to 3 for V4; ToString yields the names "V1" through "V4".
    /// </summary>
    internal enum TokenVersion
    {
        V1,
        V2,
        V3,
        V4
    }

}
