// Stands in for AsyncTcpFramework's Coder (missing from src/AsyncTcpFramework): the text encoding
// of the datagrams.
using System.Text;

namespace AsyncTcpFramework
{
    public class Coder
    {
        /// <summary>
        /// UTF8 is the one encoding the callers choose.
        /// </summary>
        public enum EncodingMothord { UTF8 }

        internal readonly Encoding encoding = Encoding.UTF8;

        public Coder(EncodingMothord type) { }
    }
}
