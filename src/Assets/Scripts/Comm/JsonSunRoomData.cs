using System;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Envelope of one sunroom item: its kind (for example "JSRFrameNormal"), an identifier and
    /// the item's own JSON.
    /// </summary>
    [Serializable]
    public class JsonSunRoomData
    {
        public string typeName;
        public string guid;
        public string jsonData;

        /// <summary>
        /// The parameters are named after the fields so a JSON reader can build the object through
        /// this constructor.
        /// </summary>
        public JsonSunRoomData(string typeName, string guid, string jsonData)
        {
            this.typeName = typeName;
            this.guid = guid;
            this.jsonData = jsonData;
        }
    }
}
