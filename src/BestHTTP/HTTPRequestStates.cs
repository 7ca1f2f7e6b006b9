namespace BestHTTP
{
    /// <summary>
    /// It represents all possible states of a RequestEvent.
    /// </summary>
    public enum HTTPRequestStates
    {
        /// <summary>
        /// The plugin is started to process the request. The connection construction and processing the request are in progress.
        /// </summary>
        Initial,

        /// <summary>
        /// The request is queued for sending. This is the same as the Initial state, but representative to the user. 
        /// </summary>
        Queued,

        /// <summary>
        /// The initial contact with the server is in progress.
        /// </summary>
        Processing,

        /// <summary>
        /// The request finished without problem.
        /// </summary>
        Finished,

        /// <summary>
        /// The request finished with an unexpected error. The architecture of the plugin might not allowed to get more information about the problem.
        /// </summary>
        Error,

        /// <summary>
        /// The user aborted the request.
        /// </summary>
        Aborted,

        /// <summary>
        /// No data recieved from the server for a long time.
        /// </summary>
        ConnectionTimedOut,

        /// <summary>
        /// Processing the request takes too long time.
        /// </summary>
        TimedOut
    }
}
