// Stands in for ObjExporterScript (the Unity-wiki OBJ exporter): Wavefront OBJ text of a MeshFilter
// in world space, turned right-handed (x mirrored); face indices run on across the meshes of one
// export, from Start to End; a MeshFilter with no mesh writes nothing.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class ObjExporterScript
{
    static int startIndex;

    public static void Start()
    {
        startIndex = 0;
    }

    public static void End()
    {
        startIndex = 0;
    }

    public static string MeshToString(MeshFilter mf, Transform t)
    {
        Mesh mesh = mf.sharedMesh;
        if (mesh == null)
            return "";
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Vector2[] uv = mesh.uv;
        bool hasNormals = normals != null && normals.Length == vertices.Length;
        bool hasUv = uv != null && uv.Length == vertices.Length;
        var sb = new StringBuilder();
        foreach (var v in vertices)
        {
            Vector3 p = t.TransformPoint(v);
            sb.Append("v ").Append(F(-p.x)).Append(' ').Append(F(p.y)).Append(' ').Append(F(p.z)).Append('\n');
        }
        if (hasNormals)
        {
            foreach (var n in normals)
            {
                Vector3 d = t.TransformDirection(n);
                sb.Append("vn ").Append(F(-d.x)).Append(' ').Append(F(d.y)).Append(' ').Append(F(d.z)).Append('\n');
            }
        }
        if (hasUv)
        {
            foreach (var u in uv)
                sb.Append("vt ").Append(F(u.x)).Append(' ').Append(F(u.y)).Append('\n');
        }
        int[] triangles = mesh.triangles;
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            // The mirror turns the winding, so each triangle is written the other way round.
            sb.Append('f');
            foreach (int corner in new[] { triangles[i], triangles[i + 2], triangles[i + 1] })
            {
                int index = corner + startIndex + 1;
                sb.Append(' ').Append(index).Append(hasUv ? "/" + index : hasNormals ? "/" : "").Append(hasNormals ? "/" + index : "");
            }
            sb.Append('\n');
        }
        startIndex += vertices.Length;
        return sb.ToString();
    }

    internal static string F(float value) => value.ToString(CultureInfo.InvariantCulture);
}
