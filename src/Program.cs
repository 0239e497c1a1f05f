/*
 * Entry point of a Windows Forms application. Any command-line argument switches the main form
 * into command-line mode. Before the form runs, every other process whose name equals this
 * assembly's name is killed, so only the newest instance survives. The nested Win32 class collects
 * P/Invoke declarations and constants for window styles, placement, visibility, console and
 * foreground-window lookup.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace fisca
{
  static class Program
  {

    /// <summary>
    /// P/Invoke declarations for user32 and kernel32, with a wrapper that chooses the 32- or 64-bit
    /// SetWindowLong entry point.
    /// </summary>
    private static class Win32
        {
            [Flags]
            public enum ExtendedWindowStyles : int
            {
                /// <summary>
                /// A well-known extended style that marks a tool window, which the taskbar does not
                /// list.
                /// </summary>
                WS_EX_TOOLWINDOW = 0x0080
            }

            // The offset of the extended window style from the WindowLong function.
            public enum GetWindowLongFields
            {
                GWL_EXSTYLE = -20   // The offset of the extended window style from the start of the 
                                    // WND(window) structure.
            }

            // Show window parameter
            public const int SW_HIDE = 0x0;
            /// <summary>
            /// SW_HIDE and SW_SHOW are the nCmdShow values passed to ShowWindow.
            /// </summary>
            public const int SW_SHOW = 0x05;


            // Retrieves information about the specified window.
            [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
            public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);


            /// <summary>
            /// SetWindowLongPtr is exported only by 64-bit user32, so the wrapper below calls it
            /// only when pointers are 8 bytes.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true, EntryPoint = "SetWindowLongPtr")]
            private static extern IntPtr IntSetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
            [DllImport("user32.dll", SetLastError = true, EntryPoint = "SetWindowLong")]
            private static extern int IntSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

            /// <summary>
            /// Keeps only the low 32 bits without an overflow check, e.g. 0x1_0000_0005 becomes 5.
            /// </summary>
            private static int IntPtrToInt32(IntPtr intPtr) { return unchecked((int)intPtr.ToInt64()); }


            [DllImport("kernel32.dll")]
            public static extern void SetLastError(int dwErrorCode);


            // The SetWindowLong function changes an attribute of the specified window.
            public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
            {
                int error = 0;
                IntPtr result = IntPtr.Zero;
                // Win32 SetWindowLong doesn't clear error on success
                SetLastError(0);


                // A 4-byte IntPtr means a 32-bit process, where the value must fit in an int for
                // plain SetWindowLong.
                if (IntPtr.Size == 4)
                {
                    Int32 tempResult = IntSetWindowLong(hWnd, nIndex, IntPtrToInt32(dwNewLong));
                    error = Marshal.GetLastWin32Error();
                    result = new IntPtr(tempResult);
                }
                else
                {
                    // use SetWindowLongPtr
                    result = IntSetWindowLongPtr(hWnd, nIndex, dwNewLong);
                    error = Marshal.GetLastWin32Error();
                }

                // Zero is also a legal previous value, so only a zero result with a nonzero last
                // error counts as failure; this is why the error was reset to 0 first.
                if ((result == IntPtr.Zero) && (error != 0))
                {
                    throw new System.ComponentModel.Win32Exception(error);
                }


                return result;
            }
            [DllImport("user32.dll")]
            public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, uint wFlags);


            [DllImport("kernel32.dll")]
            public static extern IntPtr GetConsoleWindow();


            [DllImport("user32.dll")]
            public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);


            /// <summary>
            /// Insert-after handles for SetWindowPos: 1 puts the window at the bottom of the Z
            /// order, 0 at the top.
            /// </summary>
            public static IntPtr HWND_BOTTOM = new IntPtr(1);
            public static IntPtr HWND_TOP = new IntPtr(0);
            /// <summary>
            /// Flags for SetWindowPos, combined with bitwise OR: keep the current size, keep the
            /// current Z order.
            /// </summary>
            public static uint SWP_NOSIZE = 0x0001;
            public static uint SWP_NOZORDER = 0x0004;


            [DllImport("kernel32.dll")]
            public static extern uint GetFileAttributesA(string filePath);


            [DllImport("user32.dll")]
            public static extern IntPtr GetForegroundWindow();
            /// <summary>
            /// Returns the thread id that created the window and writes the owning process id to
            /// the out parameter.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        }

    [STAThread]
    static void Main(string[] args)
    {
      // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
      // throws once a window exists.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      bool command_line_mode = false;
      // Only the count of arguments matters here; their content is not read.
      if (args.Length > 0)
      {
        command_line_mode = true;
      }

      // Runs before the form is created, so older instances are gone before this one shows its
      // window.
      checkProcess();

      Application.Run(new Main(command_line_mode));

    }

    /// <summary>
    /// Kills every process sharing this process's name except itself; nothing here catches an
    /// exception from Kill, so one failing Kill ends startup.
    /// </summary>
    private static void checkProcess()
        {
            int iCurrentProcessId = Process.GetCurrentProcess().Id;
            // The assembly name matches the process name only while the executable file name
            // (without extension) equals it.
            string strCurrentProcessName = typeof(Program).Assembly.GetName().Name;
            Process[] myProcess = Process.GetProcessesByName(strCurrentProcessName);
            foreach (Process p in myProcess)
            {
                if (p.Id != iCurrentProcessId)
                {
                    p.Kill();
                }
            }
        }
    }

}
