/*
 * Declares data and helper types: a token record that carries a PKCS#11 high-level session
 * alongside its identifying strings, a comparer that orders Message items by their order field
 * from highest to lowest, and two exception types that each supply a fixed default message when
 * built without arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Management;
using System.Net.NetworkInformation;

using System.Net.Security;
using System.Windows.Forms;

using Net.Pkcs11Interop.LowLevelAPI80;
using Net.Pkcs11Interop.HighLevelAPI;

using Newtonsoft.Json;

using QRCoder;

using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Utilities;

namespace fisca
{
    public class TokenModel
    {
        public string serial { get; set; }
        public string label { get; set; }
        public string version { get; set; }
        /// <summary>
        /// Holds a session object that this model neither opens nor closes, so whoever sets it
        /// keeps charge of its lifetime.
        /// </summary>
        public Net.Pkcs11Interop.HighLevelAPI.Session session { get; set; }
    }

    public class MyObjectComparer : System.Collections.Generic.IComparer<Message>
    {
        public int Compare(Message x, Message y)
        {
            // The arguments are swapped so that larger order values sort first; for example,
            // orders 1, 5, 3 sort as 5, 3, 1.
            return y.order.CompareTo(x.order);
        }
    }

    public class NotFoundNewVersionException : Exception
    {
        public NotFoundNewVersionException() : base("Hiện tại không có phiên bản mới")
        {
        }

        public NotFoundNewVersionException(string message): base(message)
        {
        }

        public NotFoundNewVersionException(string message, Exception innerException): base(message, innerException)
        {
        }
    }

    public class InternetFaildException : Exception
    {
        public InternetFaildException() : base("Kết nối mạng thất bại")
        {
        }

        public InternetFaildException(string message) : base(message)
        {
        }

        public InternetFaildException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
