/*
 * Response shapes for colour and friend lists, each with a code, a message and a payload.
 * IColorInfoData wraps a ColorInfo whose list holds named colour images with a URL and a size.
 * Five empty subclasses give each colour group its own type with the same shape. All members are
 * auto-properties, which Unity's JsonUtility skips because it reads fields only.
 */
using System;
using System.Collections.Generic;

[Serializable]
    public class IColorInfoData
    {
        public IColorInfoData() { }
        public Int32 code { get; set; }
        public String message { get; set; }
        public ColorInfo data { get; set; }
    }

    [Serializable]
    public class XingCaiColorInfoData : IColorInfoData
    {
        public XingCaiColorInfoData() { }
    }

    [Serializable]
    public class SuoJuColorInfoData : IColorInfoData
    {
        public SuoJuColorInfoData() { }
    }

    [Serializable]
    public class HeYeColorInfoData : IColorInfoData
    {
        public HeYeColorInfoData() { }
    }

    [Serializable]
    public class GlassColorInfoData : IColorInfoData
    {
        public GlassColorInfoData() { }
    }

    [Serializable]
    public class BackGroundColorInfoData : IColorInfoData
    {
        public BackGroundColorInfoData() { }
    }


    [Serializable]
    public class ColorInfo
    {
        public ColorInfo() { }
        /// <summary>
        /// Null until assigned; the constructor creates no list.
        /// </summary>
        public List<ColorInfoData> data {get;set;}
    }

    [Serializable]
    public class ColorInfoData
    {
        public ColorInfoData() { }
        public String name { get; set; }
        public String file_url { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }

    [Serializable]
    public class FriendInfoData
    {
        public FriendInfoData() { }

        public Int32 code { get; set; }
        public String message { get; set; }
        public List<FriendInfo> data { get; set; }
    }

    /// <summary>
    /// Unlike the other types here, FriendInfo carries no Serializable attribute.
    /// </summary>
    public class FriendInfo
    {
        public FriendInfo() { }
        public String name { get; set; }
        public int id { get; set; }
    }
