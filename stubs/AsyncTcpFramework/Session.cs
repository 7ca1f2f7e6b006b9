// Stands in for AsyncTcpFramework's Session (missing from src/AsyncTcpFramework): one connection as
// its events report it.
using System.Threading;

namespace AsyncTcpFramework
{
    public class Session
    {
        public enum ConnectType { Connect, Failure }
        public enum ExitType { NormalExit, ExceptionExit }

        static int lastId;

        public int ID { get; } = Interlocked.Increment(ref lastId);
        public ConnectType TypeOfConnect { get; internal set; }
        public ExitType TypeOfExit { get; internal set; }
    }
}
