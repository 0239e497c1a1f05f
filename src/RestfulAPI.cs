using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace fisca
{
    public class RestfulAPI
    {
        /// <summary>
        /// Posts the request as JSON to ApiFunction.DOMAIN + function and reads the JSON reply.
        /// Network and HTTP errors propagate to the caller.
        /// </summary>
        public static ResponseModel Call(string function, RequestModel req)
        {
            var httpRequest = (HttpWebRequest)WebRequest.Create(ApiFunction.DOMAIN + function);
            httpRequest.ContentType = "application/json";
            httpRequest.Method = "POST";

            using (var streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                streamWriter.Write(JsonConvert.SerializeObject(req));
            }

            using (var httpResponse = httpRequest.GetResponse())
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                return JsonConvert.DeserializeObject<ResponseModel>(streamReader.ReadToEnd());
            }
        }
    }
}
