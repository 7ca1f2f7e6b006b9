namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// These are the event source's own states, separate from SignalR's ConnectionStates.
    /// </summary>
    public enum States
    {
        Initial,
        Connecting,
        Open,
        Retrying,
        Closing,
        Closed
    }

    /// <summary>
    /// OnOpen event
    /// </summary>
    public delegate void OnGeneralEventDelegate(EventSource eventSource);

    /// <summary>
    /// OnEvent event
    /// </summary>
    public delegate void OnEventDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// OnError event
    /// </summary>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    /// <summary>
    /// OnRetry event.
    /// Return true to continue the retry otherwise return false.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);

    /// <summary>
    /// OnMessage event.
    /// </summary>
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// Handlers receive both the old and the new state, so they see the transition, not only the
    /// result.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
