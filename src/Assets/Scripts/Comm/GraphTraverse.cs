using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Triangles over a set of points that carry their data (for example a Vector3 position).
    /// </summary>
    public class GraphTraverse<T>
    {
        public class Vertex
        {
            public T data;

            public Vertex(T _data)
            {
                data = _data;
            }
        }

        public class Triangle
        {
            public Vertex Q0;
            public Vertex Q1;
            public Vertex Q2;

            public Triangle(Vertex _q0, Vertex _q1, Vertex _q2)
            {
                Q0 = _q0;
                Q1 = _q1;
                Q2 = _q2;
            }
        }
    }

    /// <summary>
    /// Triangulates outlines with holes through Poly2Tri (constrained Delaunay).
    /// </summary>
    public static class GraphUtils
    {
        /// <summary>
        /// All triangles covering each outline minus the holes that lie inside it (z is ignored;
        /// each vertex keeps its original Vector3). Triangles are wound clockwise like the other
        /// faces that look at the -z camera.
        /// </summary>
        public static List<GraphTraverse<Vector3>.Triangle> GetAllTriangles(List<List<Vector3>> _polygonList, List<List<Vector3>> _holeList)
        {
            List<GraphTraverse<Vector3>.Triangle> result = new List<GraphTraverse<Vector3>.Triangle>();
            _polygonList.ForEach(outline =>
            {
                // An outline of fewer than three points (an arc frame's two ends) covers nothing.
                if (outline.Count < 3) return;
                Dictionary<Poly2Tri.TriangulationPoint, Vector3> dataMap = new Dictionary<Poly2Tri.TriangulationPoint, Vector3>();
                Poly2Tri.Polygon polygon = new Poly2Tri.Polygon(ToPolygonPoints(outline, dataMap));
                List<Vector2d> outline2d = outline.Select(item => new Vector2d(item.x, item.y)).ToList();
                _holeList.Where(hole => hole.Count > 2 && VirtualSunHouseHelper.IsInPolygon(new Vector2d(hole[0].x, hole[0].y), outline2d)).ToList()
                    .ForEach(hole => polygon.AddHole(new Poly2Tri.Polygon(ToPolygonPoints(hole, dataMap))));
                Poly2Tri.P2T.Triangulate(polygon);
                foreach (Poly2Tri.DelaunayTriangle triangle in polygon.Triangles)
                {
                    // Poly2Tri winds counter-clockwise, so the last two corners are swapped.
                    result.Add(new GraphTraverse<Vector3>.Triangle(
                        new GraphTraverse<Vector3>.Vertex(dataMap[triangle.Points[0]]),
                        new GraphTraverse<Vector3>.Vertex(dataMap[triangle.Points[2]]),
                        new GraphTraverse<Vector3>.Vertex(dataMap[triangle.Points[1]])));
                }
            });
            return result;
        }

        private static List<Poly2Tri.PolygonPoint> ToPolygonPoints(List<Vector3> _ptList, Dictionary<Poly2Tri.TriangulationPoint, Vector3> _dataMap)
        {
            return _ptList.Select(item =>
            {
                Poly2Tri.PolygonPoint point = new Poly2Tri.PolygonPoint(item.x, item.y);
                _dataMap[point] = item;
                return point;
            }).ToList();
        }
    }
}
