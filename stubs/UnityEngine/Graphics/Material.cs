// Stands in for UnityEngine.Material: named textures and texture scales; colours only matter to
// drawing, so they are not kept (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        [NonSerialized] internal Renderer owner;   // the renderer whose own copy this is

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }

        public Color color { set { } }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetColor(string name, Color value) { }
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out var t) ? t : null;
        public void SetTextureScale(string name, Vector2 value) => m_Scales[name] = value;
        public Vector2 GetTextureScale(string name) => m_Scales.TryGetValue(name, out var s) ? s : Vector2.one;
        public Vector2 GetTextureOffset(string name) => Vector2.zero;   // the code sets no offsets
    }
}
