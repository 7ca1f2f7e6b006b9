/*
 * Remote event messages carry a type tag; FrameEvent sets it to "FrameEvent" and adds a string
 * payload.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Assets.Scripts.Rpc
{
    public class BaseEvent
    {
        public string type;
    }

    class FrameEvent:BaseEvent
    {
        public string data;
        public FrameEvent(string data)
        {
            this.data = data;
            this.type = "FrameEvent";
        }
    }
}
