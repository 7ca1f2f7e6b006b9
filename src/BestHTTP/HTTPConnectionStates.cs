/*
 * Connection lifecycle states with Initial as 0, plus a recycle delegate taking a ConnectionBase.
 */
namespace BestHTTP
{
    enum HTTPConnectionStates
    {
        Initial,
        Processing,
        Redirected,
        Upgraded,
        WaitForProtocolShutdown,
        WaitForRecycle,
        Free,
        AbortRequested,
        TimedOut,
        Closed
    }

    delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
