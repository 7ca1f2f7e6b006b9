// Stands in for BestHTTP's HTTPResponse: the status and body of a finished request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, byte[] data)
        {
            StatusCode = statusCode;
            Data = data;
        }

        public int StatusCode { get; }
        public byte[] Data { get; }
        public bool IsSuccess => (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304;
        public string DataAsText => Encoding.UTF8.GetString(Data);
    }
}
