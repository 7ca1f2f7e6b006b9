// Stands in for UnityFBXExporter: writes the meshes under a GameObject to an ASCII FBX (7.3) file,
// one model per MeshFilter, in the object's own space, turned right-handed (x mirrored).
using System;
using System.IO;
using System.Text;
using UnityEngine;
using static ObjExporterScript;

namespace UnityFBXExporter
{
    public static class FBXExporter
    {
        /// <summary>
        /// Materials and textures are not written. False, with the error logged, when the file
        /// cannot be written.
        /// </summary>
        public static bool ExportGameObjToFBX(GameObject gameObj, string newPath, bool copyMaterials, bool copyTextures)
        {
            var objects = new StringBuilder();
            var connections = new StringBuilder();
            long id = 1000000;
            foreach (var filter in gameObj.GetComponentsInChildren<MeshFilter>())
            {
                Mesh mesh = filter.sharedMesh;
                if (mesh == null)
                    continue;
                long geometry = ++id, model = ++id;
                var vertices = new StringBuilder();
                foreach (var v in mesh.vertices)
                {
                    Vector3 p = gameObj.transform.InverseTransformPoint(filter.transform.TransformPoint(v));
                    vertices.Append(vertices.Length == 0 ? "" : ",").Append(F(-p.x)).Append(',').Append(F(p.y)).Append(',').Append(F(p.z));
                }
                int[] triangles = mesh.triangles;
                var indices = new StringBuilder();
                for (int i = 0; i + 2 < triangles.Length; i += 3)
                    indices.Append(i == 0 ? "" : ",").Append(triangles[i]).Append(',').Append(triangles[i + 2]).Append(',').Append(~triangles[i + 1]);
                // Only vertex positions and triangle indices go into each geometry, with no normal
                // or UV layers, which the library's exporter writes.
                objects.Append("\tGeometry: ").Append(geometry).Append(", \"Geometry::").Append(filter.name).Append("\", \"Mesh\" {\n")
                    .Append("\t\tVertices: *").Append(mesh.vertices.Length * 3).Append(" {\n\t\t\ta: ").Append(vertices).Append("\n\t\t}\n")
                    .Append("\t\tPolygonVertexIndex: *").Append(triangles.Length).Append(" {\n\t\t\ta: ").Append(indices).Append("\n\t\t}\n")
                    .Append("\t\tGeometryVersion: 124\n\t}\n")
                    .Append("\tModel: ").Append(model).Append(", \"Model::").Append(filter.name).Append("\", \"Mesh\" {\n\t\tVersion: 232\n\t}\n");
                connections.Append("\tC: \"OO\",").Append(model).Append(",0\n\tC: \"OO\",").Append(geometry).Append(',').Append(model).Append('\n');
            }
            string fbx = "; FBX 7.3.0 project file\n"
                + "FBXHeaderExtension:  {\n\tFBXHeaderVersion: 1003\n\tFBXVersion: 7300\n\tCreator: \"UnityFBXExporter\"\n}\n"
                + "GlobalSettings:  {\n\tVersion: 1000\n\tProperties70:  {\n\t\tP: \"UpAxis\", \"int\", \"Integer\", \"\",1\n"
                + "\t\tP: \"UnitScaleFactor\", \"double\", \"Number\", \"\",100\n\t}\n}\n"
                + "Objects:  {\n" + objects + "}\n"
                + "Connections:  {\n" + connections + "}\n";
            try
            {
                File.WriteAllText(newPath, fbx);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("FBX export to " + newPath + " failed: " + e.Message);
                return false;
            }
        }
    }
}
