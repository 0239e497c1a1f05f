using Microsoft.Win32;

namespace fisca
{
    /// <summary>
    /// Adds the program to, and removes it from, the current user's Run key. The path is the
    /// assembly's own: under installutil, Application.ExecutablePath is installutil's.
    /// </summary>
    internal static class Startup
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private static string AppName
        {
            get { return typeof(Startup).Assembly.GetName().Name; }
        }

        public static void RunOnStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                key.SetValue(AppName, "\"" + typeof(Startup).Assembly.Location + "\"");
            }
        }

        public static void RemoveFromStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                key.DeleteValue(AppName, false);
            }
        }
    }
}
