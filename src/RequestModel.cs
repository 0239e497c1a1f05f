/*
 * Defines the request body sent to the server as JSON: a RequestModel with identifiers,
 * credentials, token and certificate fields, plus nested Parameter objects describing a
 * certificate and the client machine.
 */
namespace fisca
{
    public class RequestModel {
        public string RequestID { get; set;}
        public string FunctionName { get; set; }
        public Parameter Parameter { get; set; } 
        public string username { get; set; }
        public string password { get; set; }

        public string[] SNList { get; set; }

        /// <summary>
        /// Certificate entries reuse the Parameter type, but only the Parameter created in this
        /// class's constructor gets machine data; ArrayCert elements start with all fields null.
        /// </summary>
        public Parameter[] ArrayCert { get; set; }

        public string Message { get; set; }
        public bool Status { get; set; }
        public string SNToken { get; set; }

        public string VersionApp { get; set; }

        public string tokenVersion { get; set; }

        public string SnCert { get; set; }

        public string subjectDN { get; set; }

        /// <summary>
        /// Every new request carries the machine description, taken from Globals.Instance when the
        /// constructor runs; callers fill the certificate fields of Parameter afterwards, and
        /// replacing Parameter discards these values.
        /// </summary>
        public RequestModel()
        {
            Parameter = new Parameter();
            Parameter.CHIP = Globals.Instance.CHIP;
            Parameter.MAC = Globals.Instance.MAC;
            Parameter.RAM = Globals.Instance.RAM;
            Parameter.OS = Globals.Instance.OS;
            Parameter.VersionApp = Globals.Instance.AppVersion;
            Parameter.UuidHardware = Globals.Instance.UUIDHardware;
        }
    }

    public class Parameter
    {
        public string CommonName { get; set; }
        public string MST { get; set; }
        public string SN { get; set; }
        public string ValidDate { get; set; }
        public string SubjectDN { get; set; }
        public string ExpiredDate { get; set; }
        public string Note { get; set; }
        public string OS { get; set; }
        public string RAM { get; set; }
        public string CHIP { get; set; }
        public string IP { get; set; }
        public string MAC { get; set; }
        public string UuidHardware { get; set; }
        public string VersionApp { get; set; }

        public int TokenNumber { get; set; }
    }
}
