using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Json;
using BestHTTP.Extensions;
using PlatformSupport.Collections.ObjectModel;
using BestHTTP.Forms;
using BestHTTP.SignalR.Messages;
using BestHTTP.SignalR.Transports;

namespace BestHTTP.SignalR
{
    /// <summary>
    /// ConnectionStates describes the SignalR's Connection's state.
    /// </summary>
    public enum ConnectionStates
    {
        /// <summary>
        /// It's the initial state of the SignalR connection. Connection never reaches this state again after it leaves it.
        /// </summary>
        Initial,

        /// <summary>
        /// The OnAuthentication callback is called, wainting to be set it complete.
        /// </summary>
        Authenticating,

        /// <summary>
        /// The client is connecting to the server, negotiating the parameters with the server.
        /// </summary>
        Negotiating,

        /// <summary>
        /// The client is connecting to the server using the transport method selected after the negotiation.
        /// </summary>
        Connecting,

        /// <summary>
        /// The client is connected to the server and messages can be sent to and received from the server.
        /// </summary>
        Connected,

        /// <summary>
        /// Indicates that the connection has been broken and the Connection object is trying to reconnect.
        /// </summary>
        Reconnecting,

        /// <summary>
        /// After a Close() call, the Connection is closed.
        /// </summary>
        Closed,
    }

    /// <summary>
    /// Called after a successful connection to the server.
    /// </summary>
    public delegate void OnConnectedDelegate(Connection connection);

    /// <summary>
    /// Called when an error occur.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);

    /// <summary>
    /// Called after every successfully connection state changes.
    /// </summary>
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

    /// <summary>
    /// Called just before closing the connection.
    /// </summary>
    public delegate void OnClosedDelegate(Connection connection);

    /// <summary>
    /// Called when custom data received that's not the common JSON message/hub message.
    /// </summary>
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);

    /// <summary>
    /// Called before sending the request to the server
    /// </summary>
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
}
