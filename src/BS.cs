/*
 * Fetches the current-version XML document from the configured server and keeps it, deserialized,
 * in one shared instance; CurrentVersionInfo stays null until DownloadCurrentVersionInfo succeeds,
 * so callers must download first.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace fisca
{
    public class BS
    {
        public static readonly BS Instance = new BS();

        public CurrentVersionInfo CurrentVersionInfo
        {
            get { return _currentVersionInfo; }
            private set { _currentVersionInfo = value; }
        }

        private CurrentVersionInfo _currentVersionInfo = null;

        /// <summary>
        /// The stored value is replaced only after deserialization succeeds, so a failed download
        /// keeps any earlier result; every failure, including the five-second timeout, is rethrown
        /// as InternetFaildException carrying only the original message.
        /// </summary>
        public void DownloadCurrentVersionInfo()
        {
            try
            {
                WebRequest request = WebRequest.Create(ApiFunction.SERVER + "xmldata/CurrentVersionInfo.xml");
                request.Timeout = 5000;

                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(CurrentVersionInfo));
                    _currentVersionInfo = (CurrentVersionInfo)serializer.Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                throw new InternetFaildException(e.Message);
            }
        }
    }
}
