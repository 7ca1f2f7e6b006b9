/*
 * Builds raw HTTP/1.1 requests and sends them over a socket, with Unity's WWW as an alternative
 * transport, and reads an OData service's Atom feeds into tables of entities. An HttpRequest
 * resolves its target host or the process proxy and connects its SocketClient. Once connected it
 * sends itself, serialised by ToArray. It treats the first incoming message as its HttpResponse,
 * hands it to the caller and disconnects. ResultInfo writes a flag, a message and optional extra
 * data into a binary buffer passed through Zip, and reads it back in the same order after Unzip.
 * ODataContext loads the service metadata into one ODataTable per entity type, and each table's
 * FillAsync turns feed entries into ODataEntity rows that look up their navigation targets in the
 * context's tables, so the schema must finish loading before any fill.
 */
using System;
using System.Net;
using System.Collections.Generic;
using Zentanex.Unity.Communication.Client.Contracts;
using System.Xml;
using Zentanex.Unity.Communication.Client.OData;
using Zentanex.Unity.Communication.Client.Models;
using System.Linq;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Text.RegularExpressions;
using Object = System.Object;
using WebRequestMethods = Zentanex.Unity.Communication.Client.Contracts.WebRequestMethods;

namespace Zentanex.Unity.Communication.Client.Models
{
    /// <summary>
    /// A request that is also the message its socket sends: the SocketClient is created for
    /// HttpPackageManager and ToArray serialises the request. Url, Method and Data must be set
    /// before SendRequestAsync. Headers starts with Content-Type, Host and Content-Length, and
    /// ToArray rewrites the last two.
    /// </summary>
    public class HttpRequest : IDisposable,IMessage
    {
        Dictionary<string, string> headers;
        /// <summary>
        /// Holds the format "{0} {1} HTTP/1.1" until ToArray overwrites it with the filled line; a
        /// later call formats that filled line, which has no placeholders, so it keeps the first
        /// line.
        /// </summary>
        private string requestLine = string.Empty;
        SocketClient socketClient;
        protected bool finished;
        protected HttpResponse response;
        /// <summary>
        /// Set by SendRequestAsync and read by ToArray, so the request line uses the absolute URL
        /// only after a send has found a proxy.
        /// </summary>
        bool viaProxy;
        public
        HttpRequest()
        {
            IsSendingMessage = false;
            finished = false;
            headers = new Dictionary<string, string>();
            requestLine = "{0} {1} HTTP/1.1";
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
            headers.Add("Host", string.Empty);
            headers.Add("Content-Length", "0");
            // Subscribing to the static SceneUpdate event keeps this request referenced from
            // CommunicationManager until Dispose unsubscribes it.
            CommunicationManager.SceneUpdate += SceneUpdate;
            socketClient = new SocketClient(typeof(HttpPackageManager));
            this.Data = new byte[] { };
        }

        /// <summary>
        /// With useWWW the request gets no header dictionary and no SocketClient, as it is meant
        /// for the WWW path of UnityHttpRequest; both variants subscribe to SceneUpdate.
        /// </summary>
        public
        HttpRequest(bool useWWW)
        {
            this.UseWWW = useWWW;
            if (!useWWW)
            {
                IsSendingMessage = false;
                finished = false;
                headers = new Dictionary<string, string>();
                requestLine = "{0} {1} HTTP/1.1";
                headers.Add("Content-Type", "application/x-www-form-urlencoded");
                headers.Add("Host", string.Empty);
                headers.Add("Content-Length", "0");
                CommunicationManager.SceneUpdate += SceneUpdate;
                socketClient = new SocketClient(typeof(HttpPackageManager));
                this.Data = new byte[] { };
            }
            else
            {
                IsSendingMessage = false;
                finished = false;
                CommunicationManager.SceneUpdate += SceneUpdate;
                this.Data = new byte[] { };
            }
        }
        public string Url { get; set; }

        internal Action<string> StringCallBack { get; set; }

        internal Action<XmlDocument> xMLCallBack { get; set; }

        internal Action<byte[]> BytesCallBack { get; set; }

        internal Action<HttpResponse> ResponseCallback { get; set; }

        internal bool UseWWW { get; set; }

        public HttpResponseTypes ResponseType { get; set; }

        public string RequestLine
        {
            get { return requestLine; }
        }

        public Dictionary<string, string> Headers
        {
            get { return headers; }
        }

        public byte[] Data { get; set; }

        public WebRequestMethods Method { get; set; }

        public bool Finished
        {
            get { return finished; }
            set { finished = value; }
        }

        public bool IsSendingMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Hook for per-frame work, raised through CommunicationManager.SceneUpdate; the base
        /// request does its work through socket events instead.
        /// </summary>
        public virtual void SceneUpdate(object sender, EventArgs e)
        {
            //nothing
        }

        public virtual void SendRequestAsync(Action<HttpResponse> responseCallback)
        {
            if (!Url.ToLower().StartsWith("http://"))
                throw new Exception("url must start width \"http://\"");
            string[] hostAndLocal = Url.Remove(0, 7).Split('/');
            string hostString = hostAndLocal[0];
            string host = string.Empty;
            IPAddress ip;
            string port = string.Empty;
            if (hostString.Contains(':'))
            {
                host = hostString.Split(':')[0];
                port = hostString.Split(':')[1];
            }
            else
            {
                host = hostString;
                port = "80";
            }
            // The process's HTTP proxy (HttpClient.DefaultProxy) is used as by the other clients:
            // the request goes to it, naming its full address.
            Uri proxy = System.Net.Http.HttpClient.DefaultProxy.GetProxy(new Uri(Url));
            // A proxy result equal to the target URL means no proxy applies; otherwise the
            // connection goes to the proxy's host and port, and ToArray writes the full URL in the
            // request line.
            viaProxy = proxy != null && proxy != new Uri(Url);
            if (viaProxy)
            {
                host = proxy.Host;
                port = proxy.Port.ToString();
            }

            // A dotted-quad host is parsed directly; any other host is resolved by DNS and the
            // first IPv4 address is taken, so a name with only IPv6 addresses makes First throw
            // InvalidOperationException.
            if (Regex.IsMatch(host, @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}"))
            {
                //host is ip
                ip = IPAddress.Parse(host);
            }
            else
            {
                //host is url
                try
                {
                    IPAddress[] ips = Dns.GetHostAddresses(host);
                    ip = Dns.GetHostAddresses(host).First(item => item.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                }
                catch (System.Net.Sockets.SocketException ex)
                {

                    throw ex;
                }
            }

            int portValue = int.Parse(port);
            // Sending waits for the connection-state event rather than following Connect directly,
            // and happens only when the socket reports itself connected.
            socketClient.ConnectionStateChanged += (s, e) =>
            {
                if (socketClient.Connected)
                {
                    socketClient.SendMessage(this);
                }
            };
            // The first message received is taken as the response: it is cast to HttpResponse,
            // linked back to this request and passed to the callback if there is one. The request
            // is then marked finished and the socket disconnected, with or without a callback.
            socketClient.NewMessage += new EventHandler<NewSocketMessageEventArgs>((s, e) =>
            {
                if (responseCallback != null)
                {
                    HttpResponse res = e.Message as HttpResponse;
                    res.Request = this;
                    responseCallback(res);
                }
                this.IsSendingMessage = false;
                finished = true;
                socketClient.Disconnect();
            });

            // Both handlers are attached before Connect, so the connection event is already
            // observed when it fires.
            socketClient.Connect(ip, portValue);
            IsSendingMessage = true;
        }

        /// <summary>
        /// Serialises the request as the request line, one "Key:Value" line per header, an empty
        /// line, then Data as the body, with all text in UTF-8 and CRLF line endings.
        /// </summary>
        public byte[] ToArray()
        {
            string[] hostAndLocal = Url.Remove(0, 7).Split('/');
            string hostString = hostAndLocal[0];
            string local = "/" + string.Join("/", hostAndLocal, 1, hostAndLocal.Length - 1);
            string requestMethor = string.Empty;
            // Only Post and Get are mapped to a verb; for other values the method string stays
            // empty.
            switch (Method)
            {
                case WebRequestMethods.Post:
                    requestMethor = "POST";
                    break;
                case WebRequestMethods.Get:
                    requestMethor = "GET";
                    break;
                default:
                    break;
            }
            requestLine = string.Format(RequestLine, requestMethor, viaProxy ? Url : local);
            // Host keeps the port as written in the URL, and Content-Length is recomputed from
            // Data on every call, replacing whatever the caller put under those keys.
            Headers["Host"] = hostString;
            Headers["Content-Length"] = Data.Length.ToString();
            MemoryStream stream = new MemoryStream();
            var bytes = System.Text.Encoding.UTF8.GetBytes(RequestLine + "\r\n");
            stream.Write(bytes, 0, bytes.Length);
            foreach (var item in Headers)
            {
                bytes = System.Text.Encoding.UTF8.GetBytes(item.Key + ":" + item.Value + "\r\n");
                stream.Write(bytes, 0, bytes.Length);
            }
            bytes = System.Text.Encoding.UTF8.GetBytes("\r\n");
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(Data, 0, Data.Length);
            bytes = stream.ToArray();
            stream.Close();
            return bytes;
        }

        /// <summary>
        /// Unsubscribes from SceneUpdate so CommunicationManager drops its reference; socketClient
        /// is null for WWW requests, hence the null-conditional call.
        /// </summary>
        public void Dispose()
        {
            CommunicationManager.SceneUpdate -= SceneUpdate;
            socketClient?.Dispose();
        }
    }

    /// <summary>
    /// Adds Unity's WWW transport. With UseWWW it starts a WWW download of Url and keeps the
    /// callback in a field; without it the socket path of HttpRequest runs unchanged.
    /// </summary>
    public class UnityHttpRequest : HttpRequest
    {
        UnityEngine.WWW www;
        Action<HttpResponse> responseCallback;

        int initStep = 0;

        internal Action<Texture2D> ImageCallBack { get; set; }

        public
        UnityHttpRequest()
        {
        }

        public
        UnityHttpRequest(bool useWWW)
            : base(useWWW)
        {
        }

        public override void SendRequestAsync(Action<HttpResponse> responseCallback)
        {
            if (!UseWWW)
            {
                base.SendRequestAsync(responseCallback);
            }
            else
            {
                if (!Url.ToLower().StartsWith("http://"))
                    throw new Exception("url must start width \"http://\"");
                // The WWW object starts its GET when constructed; here the request is only flagged
                // as sending and the callback stored, not called.
                www = new UnityEngine.WWW(Url);
                this.responseCallback = responseCallback;
                IsSendingMessage = true;
            }
        }
    }

    /// <summary>
    /// Parsed reply handed to SendRequestAsync callbacks; responseLine and status are internal
    /// fields behind read-only properties, so only code in this assembly sets them, while the
    /// sending HttpRequest sets Request.
    /// </summary>
    public class HttpResponse
    {
        internal string responseLine;
        private Dictionary<string, string> headers;
        internal int status;
        public
        HttpResponse()
        {
        }

        public string ResponseLine
        {
            get { return responseLine; }
        }

        public Dictionary<string, string> Headers
        {
            get { return headers; }
            set { headers = value; }
        }

        public byte[] Data { get; set; }

        /// <summary>
        /// Creates a fresh T and lets it parse the raw body through FillData, so T decides how Data
        /// is interpreted.
        /// </summary>
        public T GetData<T>() where T : IResponseMessage, new()
        {
            T t = new T();
            t.FillData(Data);
            return t;
        }

        public int Status
        {
            get
            {
                return status;
            }
        }

        public HttpRequest Request { get; set; }

        /// <summary>
        /// Decodes the body as UTF-8 on every access, so Data must be non-null.
        /// </summary>
        public string StringContent { get { return System.Text.Encoding.UTF8.GetString(Data); } }
    }

    /// <summary>
    /// Outcome of an operation in binary form: ToArray and Create are inverses, writing and reading
    /// a boolean, a length-prefixed string, an Int32 byte count and that many BinaryFormatter
    /// bytes, with the whole buffer passed through Zip and Unzip.
    /// </summary>
    [Serializable]
    public class ResultInfo
    {
        public ResultInfo()
        {
            Message = string.Empty;
        }

        /// <summary>
        /// Reads the fields in exactly the order ToArray writes them; a count of zero means no
        /// extra data, and AdditionalData then stays null.
        /// </summary>
        public static ResultInfo Create(byte[] buffer)
        {
            buffer = buffer.Unzip();
            MemoryStream stream = new MemoryStream(buffer);
            BinaryReader reader = new BinaryReader(stream);
            ResultInfo ret = new ResultInfo();
            ret.OperationDone = reader.ReadBoolean();
            ret.Message = reader.ReadString();
            int remains = reader.ReadInt32();
            if (remains != 0)
            {
                byte[] data = new byte[remains];
                // A single Read call suffices here because a MemoryStream returns every requested
                // byte that it still holds.
                reader.Read(data, 0, remains);
                BinaryFormatter fmt = new BinaryFormatter();
                MemoryStream dataStream = new MemoryStream(data);
                ret.AdditionalData = fmt.Deserialize(dataStream);
                dataStream.Close();
            }
            stream.Close();
            reader.Close();
            buffer = null;
            return ret;
        }

        public bool OperationDone { get; set; }

        public string Message { get; set; }

        public object AdditionalData { get; set; }

        /// <summary>
        /// BinaryWriter prefixes Message with its 7-bit encoded length, which ReadString in Create
        /// expects; a null Message would make Write throw, so the constructor starts it empty.
        /// </summary>
        public byte[] ToArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(OperationDone);
            writer.Write(Message);
            if (AdditionalData == null)
            {
                // Zero marks absent data, and Create skips deserialisation when it reads it.
                writer.Write(0);
            }
            else
            {
                MemoryStream dataStream = new MemoryStream();
                BinaryFormatter fmt = new BinaryFormatter();
                fmt.Serialize(dataStream, AdditionalData);
                var data = dataStream.ToArray();
                dataStream.Close();
                writer.Write(data.Length);
                writer.Write(data);
            }
            var ret = stream.ToArray();
            stream.Close();
            writer.Close();

            // Zip runs last, on the complete buffer, matching Create, which unzips before reading
            // anything.
            ret = ret.Zip();
            return ret;
        }
    }
}

namespace Zentanex.Unity.Communication.Client.OData
{
    /// <summary>
    /// Loads an OData service schema once, at construction, and exposes one ODataTable per entity
    /// type, keyed by type name.
    /// </summary>
    public class ODataContext
    {
        Dictionary<string, ODataTable> tables = new Dictionary<string, ODataTable>();
        string url;
        string baseUrl;
        HttpClient httpClient;
        /// <summary>
        /// The metadata request is asynchronous: Tables stays empty and SchemaLoaded false until
        /// the callback has built every table and raised SchemaLoadCompleted. Callers must wait for
        /// that event before filling tables, because entities look up their navigation targets in
        /// Tables.
        /// </summary>
        public ODataContext(string url)
        {
            this.SchemaLoaded = false;
            this.url = url;
            httpClient = CommunicationManager.CreateInstance().GetHttpClient();
            var metaUrl = this.url + "/$metadata";
            MonoBehaviour.print("begin get meta:" + metaUrl);
            httpClient.BeginGetHttpContent(metaUrl, result =>
            {
                // Entity types are taken from the children of the root's first child's first
                // child, which in the Edmx layout is DataServices and then Schema, so only the
                // first schema is read.
                var entities = result.DocumentElement.ChildNodes[0].ChildNodes[0].ChildNodes.Cast<XmlNode>().Where(node => { return node.Name == "EntityType"; });
                foreach (var item in entities)
                {
                    //get porpetys
                    var porperties = item.ChildNodes.Cast<XmlNode>().Where(p => { return p.Name == "Property"; }).Select(p => new Models.ODataProperty
                    {
                        Name = p.Attributes["Name"].Value,
                        DataType = this.GetEdmType(p.Attributes["Type"].Value),
                        IsNullable = bool.Parse(p.Attributes["Nullable"].Value),
                         IsPremaryKey = false,
                    }).ToList();

                    // Each PropertyRef under the first Key element flags the property of that name
                    // as a primary key, so a PropertyRef with Name="ID" marks ID; First throws if
                    // a key names no declared property.
                    var pks = item.ChildNodes.Cast<XmlNode>().Where(p => { return p.Name == "Key"; });
                    if (pks.Count() != 0)
                    {
                        foreach (var key in pks.First().ChildNodes)
                        {
                            var pkFieldName = ((XmlNode)key).Attributes["Name"].Value;
                            porperties.First(p => { return p.Name == pkFieldName; }).IsPremaryKey = true;
                        }
                    }

                    // A navigation's target type is the type of its association's end named ToRole.
                    var navigations = item.ChildNodes.Cast<XmlNode>().Where(p => { return p.Name == "NavigationProperty"; }).Select(p => new Models.ODataNavigation
                    {
                        Name = p.Attributes["Name"].Value,
                        TableName = result.GetElementsByTagName("Association").Cast<XmlNode>().First(a => { return a.Attributes["Name"].Value == p.Attributes["Relationship"].Value.Split('.').Last(); })
                            .ChildNodes.Cast<XmlNode>().First(e => { return e.Name == "End" && e.Attributes["Role"].Value == p.Attributes["ToRole"].Value; }).Attributes["Type"].Value.Split('.').Last(),
                    }).ToList();

                    // Each table's URL is the service URL plus the type name, so ".../svc" and
                    // "Product" give ".../svc/Product"; Add throws on a repeated type name.
                    var table = new ODataTable(item.Attributes["Name"].Value, this.url + "/" + item.Attributes["Name"].Value, false, porperties, navigations, this);
                    MonoBehaviour.print(item.Attributes["Name"].Value);
                    tables.Add(table.TableName, table);
                }
                MonoBehaviour.print("load finished");
                // The flag is set before the event is raised, so handlers already see the schema
                // as loaded.
                this.SchemaLoaded = true;
                if (this.SchemaLoadCompleted != null)
                {
                    this.SchemaLoadCompleted(this, new EventArgs());
                }
            });
        }

        public Dictionary<string, ODataTable> Tables
        {
            get { return tables; }
            set { tables = value; }
        }

        public bool SchemaLoaded { get; set; }

        public event EventHandler SchemaLoadCompleted;

        /// <summary>
        /// Maps EDM primitive names to CLR types; Edm.Time, Edm.DateTimeOffset and any name not
        /// listed map to Object.
        /// </summary>
        private Type GetEdmType(string typeString)
        {
            Type type = typeof(Object);
            switch (typeString)
            {
                case "Edm.Boolean":
                    type = typeof(bool);
                    break;
                case "Edm.Byte":
                    type = typeof(byte);
                    break;
                case "Edm.DateTime":
                    type = typeof(DateTime);
                    break;
                case "Edm.Decimal":
                    type = typeof(decimal);
                    break;
                case "Edm.Double":
                    type = typeof(double);
                    break;
                case "Edm.Single":
                    type = typeof(float);
                    break;
                case "Edm.Guid":
                    type = typeof(Guid);
                    break;
                case "Edm.Int16":
                    type = typeof(short);
                    break;
                case "Edm.Int32":
                    type = typeof(int);
                    break;
                case "Edm.Int64":
                    type = typeof(long);
                    break;
                case "Edm.SByte":
                    type = typeof(sbyte);
                    break;
                case "Edm.String":
                    type = typeof(string);
                    break;
                case "Edm.Time":
                    type = typeof(Object);
                    break;
                case "Edm.DateTimeOffset":
                    type = typeof(Object);
                    break;
                default:
                    break;
            }
            return type;
        }
    }

    /// <summary>
    /// One Atom entry of a feed: its id becomes AccessUrl, its content properties fill Properties,
    /// and each navigation becomes a child table under AccessUrl.
    /// </summary>
    public class ODataEntity
    {
        string accessUrl = string.Empty;

        XmlNode doc;

        public ODataContext currentContext;
        public ODataEntity(XmlNode xml, XmlNamespaceManager nsmgr, List<ODataProperty> propertyDefinations, List<ODataNavigation> navigationDefinations, ODataContext context)
        {
            currentContext = context;
            doc = xml;
            // The "zentanex" prefix must be bound to the Atom namespace in nsmgr, as
            // ODataTable.FillAsync does.
            accessUrl = doc.SelectSingleNode("zentanex:id", nsmgr).InnerText;
            this.ChildTables = new Dictionary<string, ODataTable>();
            foreach (var item in navigationDefinations)
            {
                // Child tables reuse the target type's definitions from the context, so a
                // navigation Orders on entry ".../Customer(1)" gives a navigation table at
                // ".../Customer(1)/Orders"; the lookup throws KeyNotFoundException while the
                // schema is not yet loaded.
                this.ChildTables.Add(item.Name,
                    new ODataTable(item.Name, accessUrl + "/" + item.Name, true, currentContext.Tables[item.TableName].PropertDefinations, currentContext.Tables[item.TableName].NavigationDefinations, currentContext));
            }
            // Properties are the children of the content element's first child; Remove(0, 2) drops
            // a two-character prefix, so "d:Name" becomes "Name".
            var propertys = doc.SelectSingleNode("zentanex:content", nsmgr).ChildNodes[0].ChildNodes.Cast<XmlNode>().Select(node => { return new Zentanex.Unity.Communication.Client.OData.cr<string, string>(node.Name.Remove(0, 2), node.InnerText); });
            // Each entity holds its own copies of the properties, so every row keeps its own values.
            this.Properties = propertyDefinations.ToDictionary(p => { return p.Name; }, p => { return new ODataProperty { Name = p.Name, DataType = p.DataType, IsNullable = p.IsNullable, IsPremaryKey = p.IsPremaryKey }; });
            // Every property in the entry must be declared in the schema, or the indexer throws
            // KeyNotFoundException; declared properties the entry lacks are left as created.
            foreach (var item in propertys)
            {
                Properties[item.Name].Value = item.Value;
            }
        }

        public Dictionary<string, ODataProperty> Properties { get; set; }

        public Dictionary<string, ODataTable> ChildTables { get; set; }

        public string AccessUrl { get { return accessUrl; } }

        /// <summary>
        /// Position follows the dictionary's enumeration order; an index outside 0 to Count-1
        /// returns null instead of throwing.
        /// </summary>
        public ODataProperty this[int index]
        {
            get
            {
                if (index < 0 || index > Properties.Count - 1)
                {
                    return null;
                }
                return Properties.Skip(index).Take(1).First().Value;
            }
        }

        /// <summary>
        /// Returns null for an unknown name rather than throwing.
        /// </summary>
        public ODataProperty this[string key]
        {
            get
            {
                if (Properties.ContainsKey(key))
                {
                    return Properties[key];
                }
                return null;
            }
        }

        /// <summary>
        /// Produces "name:value," for each property, trailing comma included, as in
        /// "ID:1,Name:Bread,".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (var item in Properties)
            {
                builder.Append(item.Key);
                builder.Append(":");
                builder.Append(item.Value.Value.ToString());
                builder.Append(",");
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// One entity set or navigation collection: it keeps the schema definitions needed to build
    /// rows and replaces Rows on each fill.
    /// </summary>
    public class ODataTable : System.Collections.IEnumerable
    {
        HttpClient httpClient;
        bool isNavigationTable;
        ODataContext currentContext;
        public ODataTable(string tableName,string tableUrl,bool isNavigationTable,List<ODataProperty> propertyDefinations,List<ODataNavigation> navigationDefinations,ODataContext context)
        {
            this.currentContext = context;
            this.isNavigationTable = isNavigationTable;
            this.TableName = tableName;
            this.TableUrl = tableUrl;
            this.PropertDefinations = propertyDefinations;
            this.NavigationDefinations = navigationDefinations;
            this.httpClient = HttpClient.CreateInstance();
        }

        public string TableName { get; set; }

        public string TableUrl { get; set; }

        public List<ODataEntity> Rows { get; set; }

        public List<ODataProperty> PropertDefinations { get; set; }

        public List<ODataNavigation> NavigationDefinations { get; set; }

        /// <summary>
        /// Fetches the Atom feed at queryUrl, binds the prefixes the entity parser uses, replaces
        /// Rows with one entity per entry, then calls fillAsyncCompleted.
        /// </summary>
        protected void FillAsync(Action fillAsyncCompleted, string queryUrl)
        {
            this.httpClient.BeginGetHttpContent(queryUrl, doc =>
            {

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("zentanex", "http://www.w3.org/2005/Atom");
                nsmgr.AddNamespace("d", "http://schemas.microsoft.com/ado/2007/08/dataservices");
                nsmgr.AddNamespace("m", "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata");
                // The "//" path collects entry elements at any depth of the document, not only
                // those directly under the feed root.
                this.Rows = doc.SelectNodes("//zentanex:entry", nsmgr).Cast<XmlNode>().Select(entry => { return new ODataEntity(entry, nsmgr, this.PropertDefinations, this.NavigationDefinations, this.currentContext); }).ToList();

                fillAsyncCompleted();
            });
        }

        /// <summary>
        /// The query's string form is used as the request URL; navigation tables reject queries and
        /// can only be filled from their own TableUrl.
        /// </summary>
        public void FillAsync(Action fillAsyncCompleted, ODataQuery query)
        {
            if (isNavigationTable)
            {
                throw new Exception("conditional query is not supported in navigation table");
            }
            FillAsync(fillAsyncCompleted, query.ToString());
        }

        public void FillAsync(Action fillAsyncCompleted)
        {
            FillAsync(fillAsyncCompleted, TableUrl);
        }

        /// <summary>
        /// Rows is null before the first fill, so enumeration then yields nothing instead of
        /// throwing.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return (Rows ?? new List<ODataEntity>()).GetEnumerator();
        }
    }
}
