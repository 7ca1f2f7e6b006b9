/*
 * Builds a glass slab GameObject from the vertices of a flat polygon. GetPlaneGo finds the plane
 * normal from the first three vertices and the vertex average, then GenPlaneMesh builds three
 * parts: a front triangle fan moved half the depth along the normal, a back fan moved the other
 * way with its winding swapped, and one quad per edge for the sides. MergeMeshData joins these
 * parts into one non-indexed mesh. Vertices are stored relative to the vertex average, so the
 * object is placed there. Face UVs come from rotating the polygon flat and scaling it by the first
 * vertex's distance from the center.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class GlassGameObjectFactory
    {
        /// <summary>
        /// Rotates each vertex's offset from the center so the normal points along +Z, keeps x and
        /// y, and divides by the length of the first offset, so the first vertex lands at distance
        /// 1. Example: for a polygon in the XY plane with normal +Z, the rotation is identity, and
        /// a first vertex at (1,1,0) with the center at the origin gives a scale of √2, so that
        /// vertex maps to about (0.707, 0.707).
        /// </summary>
        private static List<Vector2> GetPolygonUvs(List<Vector3> polyVertices, Vector3 centerPos, Vector3 normal)
        {
            Quaternion rot = Quaternion.FromToRotation(-normal, Vector3.back);
            var uvs = new List<Vector2>();

            bool setscale = false;
            float uvscale = 0;
            foreach (var vertex in polyVertices)
            {

                var tempVect = rot * (vertex - centerPos);
                if (!setscale)
                {
                    uvscale = Vector3.Magnitude(tempVect);
                    setscale = true;
                }

                var tempUv = new Vector3(tempVect.x, tempVect.y, 0);
                tempUv = tempUv / uvscale;

                // The implicit Vector3-to-Vector2 conversion drops the zero z.
                uvs.Add(tempUv);
            }


            return uvs;
        }

        /// <summary>
        /// 生成Mesh
        /// </summary>
        /// <param name="polyVertices"></param>
        /// <returns></returns>
        public static Mesh GenPlaneMesh(List<Vector3> polyVertices, Vector3 centerPos, Vector3 normal, float deepValue)
        {
            // One UV list serves both faces; the back face gets the negated normal plus the
            // reverse flag, so its triangles face away from the front.
            var uvs = GetPolygonUvs(polyVertices, centerPos, normal);

            MeshData faceData = GetFaceMeshData(polyVertices, uvs, centerPos, normal, deepValue);
            MeshData faceBackData = GetFaceMeshData(polyVertices, uvs, centerPos, -normal, deepValue, true);
            MeshData edgeMeshData = GetEdgeMeshData(polyVertices, uvs, centerPos, normal, deepValue);
            var newMeshData = MergeMeshData(faceData, faceBackData, edgeMeshData);

            // The triangle indices are just 0..n-1 from MergeMeshData, and no vertex is shared, so
            // every face keeps flat normals; an n-gon gives 3n + 3n + 6n = 12n vertices, e.g. 48
            // vertices and 16 triangles for a quad.
            var mesh = new Mesh()
            {
                vertices = newMeshData.vertices.ToArray(),
                uv = newMeshData.texCoords.ToArray(),
                normals = newMeshData.normals.ToArray(),
                triangles = newMeshData.triangles.ToArray()
            };
            return mesh;
        }

        /// <summary>
        /// 聚合MeshData
        /// </summary>
        /// <param name="meshDatas"></param>
        /// <returns></returns>
        private static MeshData MergeMeshData(params MeshData[] meshDatas)
        {
            // Ignores any triangles in the parts and numbers every vertex in sequence, so each
            // part must already list its vertices, texCoords and normals as consecutive triples in
            // the intended winding, and the three lists must stay the same length.
            var resultData = new MeshData();

            foreach (var meshData in meshDatas)
            {
                resultData.vertices.AddRange(meshData.vertices);
                resultData.texCoords.AddRange(meshData.texCoords);
                resultData.normals.AddRange(meshData.normals);
            }

            for (var i = 0; i < resultData.vertices.Count; i++)
            {
                resultData.triangles.Add(i);
            }

            return resultData;
        }

        /// <summary>
        /// 获取面MeshData
        /// </summary>
        /// <param name="polyVertices"></param>
        /// <param name="uvs"></param>
        /// <param name="normal"></param>
        /// <param name="deepValue"></param>
        private static MeshData GetFaceMeshData(List<Vector3> polyVertices, List<Vector2> uvs, Vector3 centerPos, Vector3 normal, float deepValue, bool isReverse = false)
        {
            // The back face is called with -normal, so the two faces end up deepValue apart and
            // centred on the polygon plane; e.g. deepValue 0.1 with normal +Z puts the front at z
            // = +0.05 and the back at z = -0.05 relative to the center.
            Vector3 offsetVector = normal * deepValue / 2;

            var faceMeshData = new MeshData();

            var polyCenterPos = offsetVector;
            // The fan centre's UV is (0.5, 0), and every vertex UV is shifted by the same amount,
            // so the projected shape is kept.
            var uvCenter = Vector2.zero + Vector2.right * 0.5f;

            // Each edge i→i+1 becomes one triangle from the centre, and the modulo closes the loop
            // by pairing the last vertex with the first; the fan assumes the centre can see every
            // edge, as in a convex polygon.
            for (var i = 0; i < polyVertices.Count; i++)
            {
                var vertex = polyVertices[i] - centerPos + offsetVector;
                var vertexNext = polyVertices[(i + 1) % polyVertices.Count] - centerPos + offsetVector;
                var uv = uvs[i] + uvCenter;
                var uvNext = uvs[(i + 1) % uvs.Count] + uvCenter;

                // Swapping the pair reverses the triangle's winding so the back face is visible
                // from behind; the UVs swap with it and stay attached to the same positions.
                if (isReverse)
                {
                    var temp = vertex;
                    vertex = vertexNext;
                    vertexNext = temp;

                    var tempUv = uv;
                    uv = uvNext;
                    uvNext = tempUv;
                }

                faceMeshData.vertices.AddRange(new Vector3[]{
                    polyCenterPos,
                    vertex,
                    vertexNext,
                });

                faceMeshData.texCoords.AddRange(new Vector2[]{
                    uvCenter,
                    uv,
                    uvNext
                });

                faceMeshData.normals.AddRange(new Vector3[]{
                    normal,
                    normal,
                    normal
                });

            }

            return faceMeshData;
        }
        /// <summary>
        /// 获取边的MeshData
        /// </summary>
        /// <param name="polyVertices"></param>
        /// <param name="uvs"></param>
        /// <param name="normal"></param>
        /// <param name="deepValue"></param>
        private static MeshData GetEdgeMeshData(List<Vector3> polyVertices, List<Vector2> uvs, Vector3 centerPos, Vector3 normal, float deepValue)
        {
            // The side walls are not shifted as a whole; each edge is pushed half the depth both
            // ways, so its quad reaches exactly from the back face to the front face.
            Vector3 offsetVector = normal * deepValue / 2;

            var edgeMeshData = new MeshData();

            for (var i = 0; i < polyVertices.Count; i++)
            {
                var vertex = polyVertices[i] - centerPos;
                var vertexNext = polyVertices[(i + 1) % polyVertices.Count] - centerPos;

                // The corners run next-back, next-front, this-front, this-back, and that order
                // sets the winding and therefore the normal computed for the quad.
                var p1 = vertexNext - offsetVector;
                var p2 = vertexNext + offsetVector;
                var p3 = vertex + offsetVector;
                var p4 = vertex - offsetVector;

                var uv1 = uvs[(i + 1) % uvs.Count];
                var uv2 = uvs[(i + 1) % uvs.Count];
                var uv3 = uvs[i];
                var uv4 = uvs[i];

                // The side UVs are derived inside GetQuadMeshData from the corner positions, not
                // taken from the polygon UVs.
                var singleFaceMeshData = GetQuadMeshData(p1, p2, p3, p4);
                edgeMeshData.vertices.AddRange(singleFaceMeshData.vertices);
                edgeMeshData.texCoords.AddRange(singleFaceMeshData.texCoords);
                edgeMeshData.normals.AddRange(singleFaceMeshData.normals);
            }

            return edgeMeshData;
        }

        /// <summary>
        /// Splits the quad into (p0,p1,p2) and (p0,p2,p3) and gives both the first triangle's
        /// normal, which holds only while the four points lie in one plane. The UVs are the corners
        /// rotated so that normal faces Vector3.back, with z dropped, so they are in world units
        /// rather than scaled like the faces.
        /// </summary>
        private static MeshData GetQuadMeshData(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            var result = new MeshData();
            var normal = GetTriangleNormal(p0, p1, p2);
            var rot = Quaternion.FromToRotation(normal, Vector3.back);
            var uv1 = rot * p0;
            var uv2 = rot * p1;
            var uv3 = rot * p2;
            var uv4 = rot * p3;

            result.vertices.AddRange(new Vector3[] { p0, p1, p2, p0, p2, p3 });
            result.texCoords.AddRange(new Vector2[] { uv1, uv2, uv3, uv1, uv3, uv4 });
            result.normals.AddRange(new Vector3[] { normal, normal, normal, normal, normal, normal });

            return result;
        }

        /// <summary>
        /// 获取polyVertices的GameObject（Plane）
        /// </summary>
        /// <param name="planName"></param>
        /// <param name="polyVertices"></param>
        /// <returns></returns>
        public static GameObject GetPlaneGo(string planName, List<Vector3> polyVertices, float deepValue)
        {
            // Fewer than three points cannot define a plane, so no object is created and callers
            // get null.
            if (polyVertices.Count < 3)
            {
                return null;
            }

            var go = new GameObject(planName);
            var meshFilter = go.AddComponent<MeshFilter>();

            var polyNormal = GetPolygonNormal(polyVertices);
            var polyCenter = GetPolygonCenterPosition(polyVertices);
            meshFilter.mesh = GenPlaneMesh(polyVertices, polyCenter, polyNormal, deepValue);
            go.AddComponent<MeshRenderer>();
            // The mesh vertices are relative to polyCenter, and the new object has no parent, so
            // placing it here puts the vertices back at their original world positions.
            go.transform.position = polyCenter;

            var mr = ComponentTools.CheckComponent<MeshRenderer>(go);
            mr.material = LoadMaterial();

            return go;
        }

        /// <summary>
        /// This is the plain vertex average, not the area centroid; e.g. corners (0,0,0), (2,0,0),
        /// (2,2,0), (0,2,0) give (1,1,0).
        /// </summary>
        private static Vector3 GetPolygonCenterPosition(List<Vector3> polyVertices)
        {
            Vector3 sum = Vector3.zero;
            foreach (var pos in polyVertices)
            {
                sum += pos;
            }
            sum /= polyVertices.Count;
            return sum;
        }

        /// <summary>
        /// 获取poly所在控面的DirNormal（非必须取前三点），结果都是正向Normal，且不带符号
        /// </summary>
        /// <param name="polyVertices"></param>
        /// <returns></returns>
        public static Vector3 GetPolygonNormal(List<Vector3> polyVertices)
        {
            if (polyVertices.Count < 3)
            {
                return Vector3.zero;
            }

            // Only the first three vertices decide the normal, so reversing the vertex order flips
            // it; e.g. (0,0,0), (1,0,0), (0,1,0) give (0,0,1).
            var p0 = polyVertices[0];
            var p1 = polyVertices[1];
            var p2 = polyVertices[2];

            return GetTriangleNormal(p0, p1, p2);
        }

        /// <summary>
        /// 获取triangle所在平面的DirNormal，结果都是正向Normal，且不带符号
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static Vector3 GetTriangleNormal(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            var v0 = p1 - p0;
            var v1 = p2 - p0;

            // Collinear or repeated points give a zero cross product, which Unity's Normalize
            // returns as Vector3.zero.
            return Vector3.Normalize(Vector3.Cross(v0, v1));
        }

        public static List<Vector3> GetPolygonBoundingFrame(List<Vector3> polyVertices)
        {
            return null;
        }


        //-------加载材质
        public static Material LoadMaterial()
        {
            // Resources.Load gives null when no Material asset exists at that path, and the
            // as-cast keeps that null instead of throwing.
            Material aMaterial = Resources.Load(@"Materials/Mat_CAD_Glass", typeof(Material)) as Material;
            return aMaterial;
        }
    }
}
