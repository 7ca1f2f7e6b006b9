// Stands in for the Aliyun OSS .NET SDK: OssClient.PutObject uploads a file by an HTTP PUT to the
// endpoint (bucket.endpoint/key), signed with the access key (OSS header signature, version 1).
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Aliyun.OSS
{
    public class OssClient
    {
        static readonly HttpClient http = new HttpClient();

        readonly Uri endpoint;
        readonly string accessKeyId;
        readonly string accessKeySecret;

        /// <summary>
        /// The callers' endpoint is a host name without a scheme, taken as http, as the SDK does.
        /// </summary>
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            this.endpoint = new Uri("http://" + endpoint);
            this.accessKeyId = accessKeyId;
            this.accessKeySecret = accessKeySecret;
        }

        /// <summary>
        /// Throws OssException when the server refuses the object.
        /// </summary>
        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            const string contentType = "application/octet-stream";
            string date = DateTime.UtcNow.ToString("r");
            // The bucket goes in front of the host name.
            var uri = new UriBuilder(endpoint) { Host = bucketName + "." + endpoint.Host, Path = key }.Uri;
            var request = new HttpRequestMessage(HttpMethod.Put, uri) { Content = new ByteArrayContent(File.ReadAllBytes(fileToUpload)) };
            request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            request.Headers.TryAddWithoutValidation("Date", date);
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(accessKeySecret)))
            {
                string signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes("PUT\n\n" + contentType + "\n" + date + "\n/" + bucketName + "/" + key)));
                request.Headers.TryAddWithoutValidation("Authorization", "OSS " + accessKeyId + ":" + signature);
            }
            using (var response = http.Send(request))
            {
                if (!response.IsSuccessStatusCode)
                    throw new OssException("PutObject " + key + ": " + (int)response.StatusCode + " " + response.ReasonPhrase, response.Content.ReadAsStringAsync().Result);
            }
        }
    }

    public class OssException : Exception
    {
        /// <summary>
        /// The server's error body is XML: Error with Code, Message, RequestId and HostId.
        /// </summary>
        public OssException(string message, string body) : base(message)
        {
            try
            {
                var error = XElement.Parse(body);
                ErrorCode = (string)error.Element("Code");
                RequestId = (string)error.Element("RequestId");
                HostId = (string)error.Element("HostId");
            }
            catch (XmlException) { }
        }

        public string ErrorCode { get; }
        public string RequestId { get; }
        public string HostId { get; }
    }
}
