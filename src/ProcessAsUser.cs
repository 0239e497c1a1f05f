/*
 * Runs a command line in the interactive user's session by borrowing the token of the explorer
 * process in this process's session. Launch opens that token and duplicates it as a primary token.
 * It passes that token to CreateProcessAsUser with the default desktop of the interactive window
 * station. Every handle it obtains is closed before it returns. Failures surface as exceptions:
 * InvalidOperationException when no shell is found, otherwise a Win32Exception carrying the last
 * error of the call that failed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace fisca
{
    /// <summary>
    /// Starts a command line on the signed-in user's desktop with that user's token, taken from
    /// the shell of this process's session. Windows only.
    /// </summary>
    internal static class ProcessAsUser
    {
        private const uint TOKEN_ALL_ACCESS = 0xF01FF;
        private const uint STARTF_USESHOWWINDOW = 0x1;
        private const uint CREATE_NEW_CONSOLE = 0x10;
        private const uint NORMAL_PRIORITY_CLASS = 0x20;
        private const short SW_HIDE = 0;
        private const short SW_SHOW = 5;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, string lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes,
            ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory,
            ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DuplicateTokenEx(IntPtr hExistingToken, uint dwDesiredAccess, ref SECURITY_ATTRIBUTES lpTokenAttributes,
            SECURITY_IMPERSONATION_LEVEL impersonationLevel, TOKEN_TYPE tokenType, out IntPtr phNewToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public static void Launch(string commandLine, bool visible)
        {
            int sessionId = Process.GetCurrentProcess().SessionId;
            // Takes the first explorer process whose session matches; one in another session is
            // never used.
            Process shell = Process.GetProcessesByName("explorer").FirstOrDefault(p => p.SessionId == sessionId);
            if (shell == null)
                throw new InvalidOperationException("No signed-in user's desktop in this session");

            IntPtr shellToken, userToken;
            if (!OpenProcessToken(shell.Handle, TOKEN_ALL_ACCESS, out shellToken))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
                sa.nLength = (uint)Marshal.SizeOf(sa);
                // CreateProcessAsUser needs a primary token, so the shell's token is duplicated as
                // TokenPrimary. These security attributes, zeroed except for their length, are
                // reused for the process and thread below.
                if (!DuplicateTokenEx(shellToken, TOKEN_ALL_ACCESS, ref sa, SECURITY_IMPERSONATION_LEVEL.SecurityIdentification, TOKEN_TYPE.TokenPrimary, out userToken))
                    throw new Win32Exception(Marshal.GetLastWin32Error());

                STARTUPINFO si = new STARTUPINFO();
                si.cb = (uint)Marshal.SizeOf(si);
                // Targets the interactive desktop so that a shown window appears to the user.
                si.lpDesktop = @"winsta0\default";
                si.dwFlags = STARTF_USESHOWWINDOW;
                // Because STARTF_USESHOWWINDOW is set, wShowWindow decides whether the new window
                // starts hidden or shown.
                si.wShowWindow = visible ? SW_SHOW : SW_HIDE;
                PROCESS_INFORMATION pi;
                bool started = CreateProcessAsUser(userToken, null, commandLine, ref sa, ref sa, false, CREATE_NEW_CONSOLE | NORMAL_PRIORITY_CLASS, IntPtr.Zero, null, ref si, out pi);
                // Read straight after the call, before CloseHandle can overwrite the last error.
                int error = Marshal.GetLastWin32Error();
                CloseHandle(userToken);
                if (!started)
                    throw new Win32Exception(error);
                // The new process keeps running; only this side's handles to it are released.
                CloseHandle(pi.hThread);
                CloseHandle(pi.hProcess);
            }
            finally
            {
                CloseHandle(shellToken);
            }
        }
    }
}
