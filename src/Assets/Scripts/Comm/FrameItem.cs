using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// One shape offered by the frame picker: frameName is the AnyFrameParameter class built for
    /// it, frameTypeName its AnyFrameType member, and the icon is read from the group's folder.
    /// gameObject is the picker tile made for it.
    /// </summary>
    public class FrameItem
    {
        public int id;
        public string frameName;
        public string frameTypeName;
        public string description;
        public FrameGroupEnum groupEnum;
        public string iconName;
        public GameObject gameObject;
    }
}
