/*
 * Data shape for the downloaded version document: XmlSerializer maps the Version and DownloadUrl
 * elements, within the declared XML namespace, onto these two string properties.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using Net.Pkcs11Interop.Common;

namespace fisca
{
    [
        XmlRoot(Namespace = "http://pkcs11admin.net/2015/01/12", ElementName = "CurrentVersionInfo", IsNullable = true)
    ]
    public class CurrentVersionInfo
    {
        [XmlElement("Version")]
        public string Version { get; set; }

        [XmlElement("DownloadUrl")]
        public string DownloadUrl { get; set; }
    }


}
