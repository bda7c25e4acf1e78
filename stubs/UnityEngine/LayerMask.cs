// Stand-in for UnityEngine.LayerMask (Unity engine): layer bits with a fixed table of layer names.
using System;

namespace UnityEngine
{
    [Serializable, Newtonsoft.Json.JsonConverter(typeof(LayerMask.Json))]
    public struct LayerMask
    {
        /// <summary>A mask is written in views and saves as its number.</summary>
        internal sealed class Json : Newtonsoft.Json.JsonConverter<LayerMask>
        {
            public override LayerMask ReadJson(Newtonsoft.Json.JsonReader r, Type t, LayerMask existing, bool has, Newtonsoft.Json.JsonSerializer s) => Convert.ToInt32(r.Value);
            public override void WriteJson(Newtonsoft.Json.JsonWriter w, LayerMask v, Newtonsoft.Json.JsonSerializer s) => w.WriteValue(v.m_Mask);
        }

        /// <summary>Unity's built-in layers (0-5), then the project's user layers from 8 (the names the scripts ask for).</summary>
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Terrain", "Player", "Npc", "EventCube" };

        int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName) is int i && i >= 0 && layerName != "" ? i : -1;
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
