// Stands in for the BestHTTP classes that src/BestHTTP's delegates name but nothing here uses:
// bare types in their own namespaces.
namespace BestHTTP
{
    public class ConnectionBase { }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource { }
    public class Message { }
}

namespace BestHTTP.SignalR
{
    public class Connection { }
    public enum RequestTypes { }
}
