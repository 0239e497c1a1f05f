/*
 * Describes the JSON reply the server returns, deserialized by Json.NET: a result code and
 * message, optional token, certificate and lock fields, a list of display messages, and global
 * contact settings.
 */
using System.Collections.Generic;

namespace fisca
{
    public class ResponseModel {
        /// <summary>
        /// Json.NET matches JSON keys to these properties case-insensitively when deserializing, so
        /// lowercase names such as isLock still bind.
        /// </summary>
        public int ResponseCode { get; set; }
        public string ResponseMessage { get; set; }

        public string Data { get; set; }

        public string RequestID { get; set; }

        public string SoPin { get; set; }

        public bool isLock { get; set; }

        public string certD { get; set; }

        public string SetPin { get; set; }

        public bool isDel { get; set; }

        public string pw { get; set; }

        public int TokenNumber { get; set; }

        public string from { get; set; }

        public string to { get; set; }

        public int day { get; set; }

        public string urlZalo { get; set; }

        public string template { get; set; }

        public string istemplate { get; set; }

        public bool isExtend { get; set; }

        public string templateExtend { get; set; }

        /// <summary>
        /// Stays null when the reply has no messages key, so callers must check before iterating.
        /// </summary>
        public List<Message> messages { get; set; }

        public ConfigGlobal config { get; set; }
    }

    public class Message
    {
        public int Id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string message { get; set; }
        public string warning { get; set; }
        /// <summary>
        /// Json.NET reads a byte array from a base64-encoded JSON string.
        /// </summary>
        public byte[] image { get; set; }
        public int type { get; set; }
        public string imageUrl { get; set; }
        public string url { get; set; }
        public int order { get; set; }
    }

    public class ConfigGlobal
    {
        public int days_message { get; set; }
        public string phone_contract { get; set; }
        public string url_contract { get; set; }
    }
}
