/*
 * Sends a RequestModel to the server's api/update address as a JSON POST and turns the JSON reply
 * back into a ResponseModel; Call is the public entry and sendPost does the HTTP exchange.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace fisca
{
    public class RestfulAPIUpdate
    {
        /// <summary>
        /// Network, HTTP error and JSON failures all propagate to the caller; an empty reply body
        /// makes DeserializeObject return null.
        /// </summary>
        public static ResponseModel Call(RequestModel req)
        {

            string sendJson = JsonConvert.SerializeObject(req);

            string result = sendPost(sendJson);
            ResponseModel produceResult = JsonConvert.DeserializeObject<ResponseModel>(result);

            return produceResult;
        }

        private static string sendPost(string payload)
        {
            try
            {

                string response = null;
                string API_URL = ApiFunction.DOMAIN + "update";

                // These ServicePointManager settings are process-wide, so setting them on each
                // call also changes every later request the process makes, and restricts outgoing
                // connections to TLS 1.2.
                ServicePointManager.CheckCertificateRevocationList = false;
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.DefaultConnectionLimit = 9999;

                var httpRequest = (HttpWebRequest)WebRequest.Create(API_URL);

                httpRequest.ContentType = "application/json";
                httpRequest.Method = "POST";
                httpRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)";

                // Disposing the writer flushes and closes the request stream, which must happen
                // before GetResponse sends the request.
                using (var streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    streamWriter.Write(payload);
                }

                var httpResponse = httpRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    response = streamReader.ReadToEnd();
                }

                return response;

            }
            catch (Exception e)
            {
                throw e;
            }

        }
    }
}
