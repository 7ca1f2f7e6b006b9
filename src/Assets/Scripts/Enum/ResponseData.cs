/*
 * Carries a response type and a message, both settable after construction.
 */
using System;

namespace Assets.Scripts.Enum
{
    public class ResponseData
    {
        public ResponseData()
        { }

        public ResponseType ResType { get; set; }

        public string Message { get; set; }
    }
}
