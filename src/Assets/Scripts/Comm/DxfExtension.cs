using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public static class DxfExtension
    {
        /// <summary>
        /// Profile points of a DXF drawing: every vertex (group codes 10 and 20) listed in the
        /// ENTITIES section, in file order, turned from millimetres into metres. A polyline gives
        /// its vertices, a line its start point.
        /// </summary>
        public static List<Vector2> GetPoints(string _fileName)
        {
            List<Vector2> result = new List<Vector2>();
            string[] lines = File.ReadAllLines(_fileName);
            bool inEntities = false;
            float x = 0;
            // A DXF file is a sequence of pairs: a group code line, then its value line.
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                string code = lines[i].Trim();
                string value = lines[i + 1].Trim();
                if (code == "2" && value == "ENTITIES")
                {
                    inEntities = true;
                }
                else if (code == "0" && value == "ENDSEC")
                {
                    inEntities = false;
                }
                else if (inEntities && code == "10")
                {
                    x = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (inEntities && code == "20")
                {
                    result.Add(new Vector2(x, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture)) * 0.001f);
                }
            }
            return result;
        }
    }
}
