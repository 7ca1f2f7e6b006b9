using System;
namespace BestHTTP.Extensions
{
    /// <summary>
    /// Used internally, by HeartbeatManager
    /// </summary>
    public interface IHeartbeat
    {
        /// <summary>
        /// dif is a TimeSpan, so implementers receive a duration rather than a point in time.
        /// </summary>
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
