/*
 * Protocol contract exposing an IsClosed flag and a HandleEvents call.
 */
namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }

        void HandleEvents();
    }
}
