/*
 * Gathers descriptive data about the running program and the machine: assembly attributes,
 * hardware read through WMI queries, the public IP address from an outside web page, the MAC
 * address of the first active network adapter, and runtime platform facts from Pkcs11Interop. Most
 * probes catch failures and return the exception message as if it were the value, so callers get a
 * string and cannot tell an error text from real data. The two log writers append timestamped
 * lines to per-day files in the user's temp folder.
 */
using System;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using Net.Pkcs11Interop.Common;

namespace fisca
{
    public class BSInfo
    {
        /// <summary>
        /// Falls back to the executable's file name when the title attribute is absent or empty;
        /// CodeBase is a URI, and GetFileNameWithoutExtension takes its last segment.
        /// </summary>
        public static String AppTitle
        {
            get
            {
                // Načtení informací ze sestavení
                Object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (objects.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)objects[0];

                    // Je-li nastaven titulek sestavení, tak jej vrátíme
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }

                // Jinak vrátíme název spustitelného souboru
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }


        /// <summary>
        /// Reports the serial number of the first USB disk drive WMI lists, joining its DeviceID
        /// into a Win32_PhysicalMedia object path; it returns null when no USB disk is present and
        /// the exception message when a query fails.
        /// </summary>
        public static String UUIDhardware
        {
            get
            {

                try
                {
                    ManagementObjectSearcher diskDriveSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType='USB'");
                    foreach (ManagementObject diskDrive in diskDriveSearcher.Get())
                    {
                        ManagementObject uuid = new ManagementObject("Win32_PhysicalMedia.Tag='" + diskDrive["DeviceID"] + "'");
                        return uuid["SerialNumber"].ToString();
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e.Message;
                }
            }
        }
        /// <summary>
        /// Reads the file version attribute, not the assembly version, and returns an empty string
        /// when the attribute is missing; AppDescription and AppCopyright follow the same pattern.
        /// </summary>
        public static String AppVersion
        {
            get
            {
                // Načtení informací ze sestavení
                Object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                if (objects.Length == 0)
                {
                    return "";
                }
                AssemblyFileVersionAttribute versionAttribute = (AssemblyFileVersionAttribute)objects[0];
                return versionAttribute.Version;
            }
        }

        public static String AppDescription
        {
            get
            {
                // Načtení informací ze sestavení
                Object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (objects.Length == 0)
                {
                    return "";
                }
                AssemblyDescriptionAttribute descriptionAttribute = (AssemblyDescriptionAttribute)objects[0];
                return descriptionAttribute.Description;
            }
        }

        public static String AppCopyright
        {
            get
            {
                // Načtení informací ze sestavení
                Object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (objects.Length == 0)
                {
                    return "";
                }
                AssemblyCopyrightAttribute copyrightAttribute = (AssemblyCopyrightAttribute)objects[0];
                return copyrightAttribute.Copyright;
            }
        }

        /// <summary>
        /// The loop overwrites name on each processor row, so on a machine with several processors
        /// the last one's name is returned; with no rows the result is an empty string.
        /// </summary>
        public static string CHIP
        {
            get
            {

                string name = string.Empty;

                try
                {
                    using (var instance = new ManagementObjectSearcher("select * from Win32_Processor"))
                    {
                        foreach (ManagementObject queryObj in instance.Get())
                        {
                            PropertyDataCollection properties = queryObj.Properties;

                            name = properties["Name"].Value.ToString();
                        }
                    }
                }
                catch (Exception e)
                {
                    name = e.Message;
                }

                return name;
            }
        }

        public static string RAM
        {
            get
            {

                string name = string.Empty;

                try
                {

                    using (var instance = new ManagementObjectSearcher("select * from Win32_ComputerSystem"))
                    {

                        foreach (ManagementObject queryObj in instance.Get())
                        {
                            PropertyDataCollection properties = queryObj.Properties;

                            UInt64 TotalPhysicalMemory = (UInt64)properties["TotalPhysicalMemory"].Value;

                            // Integer division truncates to whole gibibytes and an odd count is
                            // then raised by one: 8,451,000,000 bytes is about 7.87 GiB, truncates
                            // to 7 and reports 8GB, while anything under 1 GiB reports 0GB; only
                            // the first Win32_ComputerSystem row is used.
                            int mem = (int)(TotalPhysicalMemory / 1024 / 1024 / 1024);
                            if(mem % 2 != 0)mem++;
                            return mem.ToString() + "GB";
                        }
                    }
                }
                catch (Exception e)
                {
                    name = e.Message;
                }

                return name;
            }
        }

        /// <summary>
        /// Joins Caption and OSArchitecture with a slash; the last row wins, an empty string comes
        /// back when WMI returns no rows, and a failure returns the exception message.
        /// </summary>
        public static string OS
        {
            get
            {
                string name = string.Empty;
                string result;

                try
                {
                    using (var instance = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
                    {
                        foreach (ManagementObject queryObj in instance.Get())
                        {
                            name = queryObj["Caption"].ToString() + " / " + queryObj["OSArchitecture"].ToString();
                        }


                    }
                    result = name;
                }
                catch (Exception e)
                {
                    name = e.Message;
                    result = name;
                }

                return result;
            }
        }

        /// <summary>
        /// Downloads a public IP-echo page and cuts out the text between the marker "Address: " (9
        /// characters, hence the offset) and the last closing body tag. If either marker is missing
        /// the computed indices become invalid, Substring throws, and the catch returns the
        /// exception message in place of an address.
        /// </summary>
        public static string GetIPAddress()
        {
            try
            {
                string ipAddressPublic = "";
                WebRequest request = WebRequest.Create("http://checkip.dyndns.org/");
                using (WebResponse response = request.GetResponse())
                using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                {
                    ipAddressPublic = stream.ReadToEnd();
                }

                int first = ipAddressPublic.IndexOf("Address: ") + 9;
                int last = ipAddressPublic.LastIndexOf("</body>");
                ipAddressPublic = ipAddressPublic.Substring(first, last - first);
                return ipAddressPublic;
            }
            catch (Exception e)
            {
                return e.Message;
            }

            
        }

        /// <summary>
        /// Picks the first adapter, in the order the system enumerates them, that is up and is
        /// neither loopback nor tunnel; PhysicalAddress.ToString yields the hex digits without
        /// separators, and an empty string comes back when no adapter qualifies.
        /// </summary>
        public static string GetMacAddress()
        {
            string mac = "";
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel && n.OperationalStatus == OperationalStatus.Up)
                {
                    mac = n.GetPhysicalAddress().ToString();
                    break;
                }
            }
            return mac;
        }

        /// <summary>
        /// Reflects the bitness of the running process as Pkcs11Interop detects it, which can be
        /// 32-bit even on a 64-bit system.
        /// </summary>
        public static string RuntimeBitness
        {
            get
            {
                return Platform.Uses32BitRuntime ? "32-bit" : "64-bit";
            }
        }

        /// <summary>
        /// Checks Windows, then Linux, then macOS, returning a fixed label for the first match.
        /// </summary>
        public static string OperatingSystem
        {
            get
            {
                if (Platform.IsWindows)
                    return "MS Windows";
                else if (Platform.IsLinux)
                    return "Linux";
                else if (Platform.IsMacOsX)
                    return "Mac OS X";
                else
                    return "Unknown OS";
            }
        }

        public static string ExecutingAssemblyDirectory
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }


        /// <summary>
        /// Appends one line stamped with HH:mm:ss to a file in the temp folder named by today's
        /// dd-MM-yyyy date, so each day starts a new file and repeated calls on one day share it.
        /// Closing the writer before the stream flushes its buffered text; any I/O failure, such as
        /// a locked file, yields false instead of an exception.
        /// </summary>
        public static bool WriteLog(string strMessage)
        {
            try
            {
                string filename = "Token-log-" + DateTime.Now.ToString("dd-MM-yyyy") + ".log";
                FileStream objFilestream = new FileStream(string.Format("{0}{1}", Path.GetTempPath(), filename), FileMode.Append, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFilestream);
                objStreamWriter.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + strMessage);
                objStreamWriter.Close();
                objFilestream.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same scheme as WriteLog, but into a separate Token-log-error- file so error lines are
        /// kept apart from ordinary log lines.
        /// </summary>
        public static bool WriteLogError(string strMessage)
        {
            try
            {
                string filename = "Token-log-error-" + DateTime.Now.ToString("dd-MM-yyyy") + ".log";
                FileStream objFilestream = new FileStream(string.Format("{0}{1}", Path.GetTempPath(), filename), FileMode.Append, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFilestream);
                objStreamWriter.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + strMessage);
                objStreamWriter.Close();
                objFilestream.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
