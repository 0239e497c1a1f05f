/*
 * Holds machine and application details plus session state in one shared Globals object.
 * LoadGlobals copies the RAM, chip, OS, hardware UUID, MAC and app version values from BSInfo into
 * the backing fields, and until it runs those properties return null. Other code reaches the
 * object through Instance and sets the public session, token and certificate fields directly.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Net.Pkcs11Interop.HighLevelAPI;
using System.Management;
using System.Net.NetworkInformation;

namespace fisca
{
    public class Globals
    {
        private string _OS = null;
        public string OS
        {
            get { return _OS; }
            private set {
                _OS = value;                
            } 
        }
        private string _RAM = null;
        public string RAM
        {
            get { return _RAM; }
            private set
            {
                _RAM = value;
            }
        }
        private string _CHIP = null;
        public string CHIP
        {
            get { return _CHIP; }
            private set
            {
                _CHIP = value;
            }
        }
        private string _UUIDHardware = null;
        public string UUIDHardware
        {
            get { return _UUIDHardware; }
            private set
            {
                _UUIDHardware = value;
            }
        }
        private string _MAC = null;
        public string MAC
        {
            get { return _MAC; }
            private set
            {
                _MAC = value;
            }
        }
        private string _AppVersion = null;
        public string AppVersion
        {
            get { return _AppVersion; }
            private set
            {
                _AppVersion = value;
            }
        }
        public Session sessionCurrent = null;
        public string versiontoken = string.Empty;
        public bool isDebug = true;
        public string sntoken = string.Empty;
        /// <summary>
        /// Null until something assigns a list, so readers must check before enumerating it.
        /// </summary>
        public List<X509Certificate2> arrCert = null;
        /// <summary>
        /// Writes the backing fields directly, so each call overwrites all six values with whatever
        /// BSInfo returns at that moment.
        /// </summary>
        public void LoadGlobals()
        {            
            _RAM = BSInfo.RAM;
            _CHIP = BSInfo.CHIP;
            _OS = BSInfo.OS;
            _UUIDHardware = BSInfo.UUIDhardware;
            _MAC = BSInfo.GetMacAddress();
            _AppVersion = BSInfo.AppVersion;
        }
        /// <summary>
        /// Created once for the class, and its loaded properties stay null until LoadGlobals is
        /// called on it.
        /// </summary>
        public static readonly Globals Instance = new Globals();
    }
}
