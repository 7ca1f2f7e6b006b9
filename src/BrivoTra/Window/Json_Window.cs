using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivoTra.Window
{
    /// <summary>
    /// CAD export of the drawing: one item per frame, every outline in metres, Z inside the
    /// frame depth.
    /// </summary>
    [Serializable]
    public class Json_Window
    {
        public List<Json_WindowItem> WindowList;

        public string SerializeJson()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [Serializable]
    public class Json_WindowItem
    {
        public float MaxDepthM;
        public Json_WindowItem_Frame Frame;
        public List<Json_WindowItem_Bar> MullionList;
        public List<Json_WindowItem_FixGlass> FixGlassList;
        public List<Json_WindowItem_GlassLeaf> GlassLeafList;
        public List<Json_WindowItem_ScreenLeaf> ScreenLeafList;
        public List<Json_WindowItem_BB> BBList;
    }

    [Serializable]
    public class Json_WindowItem_Frame
    {
        public List<Vector3> Path;
    }

    [Serializable]
    public class Json_WindowItem_Bar
    {
        public Vector2 P1;
        public Vector2 P2;
    }

    [Serializable]
    public class Json_WindowItem_FixGlass
    {
        public float FixedGlassDepth;
        public List<Vector3> FirstGlassVector3List;
        public List<Vector3> SecondGlassVector3List;
        public List<Vector3> FixGlassYXPtVector3List;
    }

    [Serializable]
    public class Json_WindowItem_GlassLeaf
    {
        public float ZOffset;
        public float LeafGlassDepth;
        public List<Vector3> Path;
        public List<Vector3> FirstLeafGlassVector3List;
        public List<Vector3> SecondLeafGlassVector3List;
    }

    [Serializable]
    public class Json_WindowItem_ScreenLeaf
    {
        public float ZOffset;
        public List<Vector3> Path;
    }

    [Serializable]
    public class Json_WindowItem_BB
    {
        public List<Vector3> Path;
    }
}
