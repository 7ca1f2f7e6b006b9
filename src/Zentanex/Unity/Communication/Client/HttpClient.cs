namespace Zentanex.Unity.Communication.Client
{
    using Contracts;
    using Models;
    using System;
    using System.Xml;

    //
    // 摘要:
    //     Sends HTTP requests through HttpRequest and hands the reply body to the caller. Replies
    //     arrive on CommunicationManager.SceneUpdate, so callbacks run on the thread that raises it.
    public class HttpClient
    {
        private static HttpClient instance;

        public static HttpClient CreateInstance()
        {
            if (instance == null)
            {
                instance = new HttpClient();
            }

            return instance;
        }

        //
        // 摘要:
        //     GET url; the reply body is parsed as XML.
        public void BeginGetHttpContent(string url, Action<XmlDocument> callback)
        {
            HttpRequest request = new HttpRequest();
            request.Url = url;
            request.Method = WebRequestMethods.Get;
            request.ResponseType = HttpResponseTypes.Xml;
            request.xMLCallBack = callback;
            Send(request);
        }

        //
        // 摘要:
        //     POST data to url; the reply body is passed on as UTF-8 text.
        public void BeginPostHttpContent(string url, byte[] data, Action<string> callback)
        {
            HttpRequest request = new HttpRequest();
            request.Url = url;
            request.Method = WebRequestMethods.Post;
            request.Data = data;
            request.ResponseType = HttpResponseTypes.String;
            request.StringCallBack = callback;
            Send(request);
        }

        private void Send(HttpRequest request)
        {
            request.SendRequestAsync(response =>
            {
                if (request.ResponseType == HttpResponseTypes.Xml)
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(response.StringContent);
                    request.xMLCallBack(document);
                }
                else
                {
                    request.StringCallBack(response.StringContent);
                }
            });
        }
    }
}
