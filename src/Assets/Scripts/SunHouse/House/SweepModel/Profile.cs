/*
 * Holds a closed 2D outline as an array of points plus a cached vertex average (the center) and a
 * separate pivot, and edits it in place. Points come from a caller's array or from the first shape
 * of a JSON shape-editor project. Each in-place edit (Offset, Flap, Rotate, RectLimit and the
 * Positions setter) ends by recomputing the center. The pivot changes only through its setter or a
 * constructor. ToPolygon, ToVector3s and GetBound turn the points into 3D forms with z = 0, and
 * DeepCopy gives a copy with its own array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sabresaurus.SabreCSG;
using Sabresaurus.SabreCSG.ShapeEditor;
using UnityEngine;

namespace Assets.Scripts.SunHouse.House.SweepModel
{
    /// <summary>
    /// Serializable with all three fields marked SerializeField, so Unity stores positions, center
    /// and pivot with whatever object holds the profile.
    /// </summary>
    [Serializable]
    public class Profile : IDeepCopyable<Profile>
    {
        /// <summary>
        /// Outline points in order; the constructors and the setter keep the caller's array itself
        /// rather than a copy, so later outside writes to that array change this profile without
        /// updating the center.
        /// </summary>
        [SerializeField]
        private Vector2[] positions;
        /// <summary>
        /// Average of the points, not an area centroid, kept in step by CalculateCenter after each
        /// change made through this class.
        /// </summary>
        [SerializeField]
        private Vector2 center;
        /// <summary>
        /// Rotation center for Rotate; it does not follow the points when they are offset, flipped,
        /// rotated or fitted to a rect.
        /// </summary>
        [SerializeField]
        private Vector2 pivot;
        /// <summary>
        /// The pivot starts at the center of the given points, e.g. (0,0), (2,0), (2,2), (0,2)
        /// gives center and pivot (1,1).
        /// </summary>
        public Profile(Vector2[] vector2s)
        {
            this.positions = vector2s;
            this.CalculateCenter();
            this.pivot = this.center;
        }
        public Profile(string path)
        {
            // Reads the whole file and uses only the first shape, negating each segment's y and
            // dividing by ShapeEditorBrush.Shape2DBili; a project with no shapes throws at
            // shapes[0].
            string json = System.IO.File.ReadAllText(path);
            Project shape = JsonUtility.FromJson<Project>(json);
            Shape firstShape = shape.shapes[0];
            List<Vector2> ps = new List<Vector2>();
            foreach (Segment item in firstShape.segments)
            {
                ps.Add(new Vector2(item.position.x, -1 * item.position.y) / ShapeEditorBrush.Shape2DBili);
            }
            this.positions = ps.ToArray();

            this.CalculateCenter();
            this.pivot = this.center;
        }

        /// <summary>
        /// Unlike the other constructors this keeps the given pivot instead of the center, which is
        /// how DeepCopy carries the pivot over.
        /// </summary>
        public Profile(Vector2[] vector2s, Vector2 pivot)
        {
            this.positions = vector2s;
            this.CalculateCenter();
            this.pivot = pivot;
        }

        public Vector2[] Positions
        {
            get
            {
                return this.positions;
            }
            set
            {
                // The center is recomputed for the new array, but the pivot stays where it was.
                this.positions = value;
                CalculateCenter();
            }
        }
        public Vector2 Center
        {
            get
            {
                return this.center;
            }
            private set
            {
                this.center = value;
            }
        }

        public Vector2 Pivot {
            get {
                return this.pivot;
            }
            set {
                this.pivot = value;
            }
        }

        /// <summary>
        /// Because the center is an average it moves by the same offset, but the pivot is not
        /// moved.
        /// </summary>
        public void Offset(Vector2 offset)
        {
            for (int i = 0; i < this.positions.Length; i++)
            {
                this.positions[i] = this.positions[i] + offset;
            }
            CalculateCenter();
        }

        /// <summary>
        /// Mirrors across the y axis (x becomes -x); mirroring flips the winding, so the array is
        /// then reversed to bring back the original winding order, and reversing does not change
        /// the average computed before it.
        /// </summary>
        public void Flap()
        {
            for (int i = 0; i < this.positions.Length; i++)
            {
                float x = -this.positions[i].x;
                this.positions[i] = new Vector2(x, this.positions[i].y);
            }
            CalculateCenter();
            Array.Reverse(this.positions);
        }

        /// <summary>
        /// Sums from positions[0] and divides by the count, e.g. (0,0), (4,0), (0,2) gives (4,2)/3
        /// ≈ (1.33, 0.67); an empty array throws at positions[0].
        /// </summary>
        private void CalculateCenter() {
            this.center = this.positions[0];
            for (int i = 1; i < this.positions.Length; i++)
            {
                this.center = this.center + this.positions[i];
            }
            this.center = this.center / this.positions.Length;
        }

        /// <summary>
        /// Rotates each point about the pivot by angle in radians (Mathf.Cos/Sin), counterclockwise
        /// for positive angles with y up; e.g. pivot (0,0), point (1,0), angle π/2 gives (0,1).
        /// </summary>
        public void Rotate(float angle)
        {
            Vector2 center = this.pivot;
            for (int i = 0; i < this.positions.Length; i++)
            {
                 this.positions[i] = new Vector2((this.positions[i].x - center.x) * Mathf.Cos(angle) - (this.positions[i].y - center.y) * Mathf.Sin(angle) + center.x,
                    (this.positions[i].x - center.x) * Mathf.Sin(angle) + (this.positions[i].y - center.y) * Mathf.Cos(angle) + center.y);
            }
            CalculateCenter();
        }

        /// <summary>
        /// Vertices lie in the z = 0 plane in the same order as positions, so the outline's winding
        /// carries into the polygon.
        /// </summary>
        public Polygon ToPolygon()
        {
            Vertex[] vertices = new Vertex[this.positions.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new Vertex(this.positions[i], Vector3.zero, Vector2.zero);
            }
            Polygon polygon= new Polygon(vertices, (Material)null, false,false, -1);
            polygon.SetPlaneNormalsForVerteices();//计算法线
            return polygon;
        }

        /// <summary>
        /// Same parsing as the path constructor, built through the array constructor so the pivot
        /// is the center.
        /// </summary>
        public static Profile GetCrossSectionFromFile(string path)
        {
            string json = System.IO.File.ReadAllText(path);
            Project shape = JsonUtility.FromJson<Project>(json);
            Shape firstShape = shape.shapes[0];
            List<Vector2> ps = new List<Vector2>();
            foreach (Segment item in firstShape.segments)
            {
                ps.Add(new Vector2(item.position.x, -1 * item.position.y) / ShapeEditorBrush.Shape2DBili);
            }
            return new Profile(ps.ToArray());
        }

        /// <summary>
        /// Fits the outline to a rect by first moving the center to the origin so scaling happens
        /// about it, then scaling by one factor, then moving the bounds center onto rect.center;
        /// the pivot is left unchanged.
        /// </summary>
        public void RectLimit(Rect rect)
        {
            this.Offset(Vector2.zero - this.center);
            float rotateAngle;
            Bounds oldbounds = this.GetBound();
            // Only the rect's shorter side is matched: width ≤ height uses rect.width over the
            // bounds width, otherwise rect.height over the bounds height, e.g. a 2×4 rect and
            // bounds 1 wide give rotateAngle = 2, which is used as a scale factor.
            if (rect.width <= rect.height)
            {
                rotateAngle=rect.width/ oldbounds.size.x;
            }
            else
            {
                rotateAngle = rect.height / oldbounds.size.y;
            }
            for (int i = 0; i < this.positions.Length; i++)
            {
                this.positions[i] *= rotateAngle;
            }
            this.CalculateCenter();
            Bounds newbounds = this.GetBound();
            // The bounds center can differ from the vertex average, so this aligns the box, not
            // the average, with rect.center.
            this.Offset(rect.center - new Vector2(newbounds.center.x, newbounds.center.y));
            Debug.LogError(rect.center);
            this.CalculateCenter();
        }

        /// <summary>
        /// Starts from a zero-size Bounds at the origin, so the box always contains (0,0,0) as well
        /// as every point, each taken with z = 0.
        /// </summary>
        public Bounds GetBound()
        {
            Bounds bounds = new Bounds();
            foreach (Vector2 item in this.positions)
            {
                bounds.Encapsulate(item);
            }
            return bounds;
        }

        public Vector3[] ToVector3s()
        {
            Vector3[] vector3s = new Vector3[this.positions.Length];
            for (int i = 0; i < this.positions.Length; i++)
            {
                // Implicit Vector2 to Vector3 conversion sets z to 0.
                vector3s[i] = this.positions[i];
            }
            return vector3s;
        }

        public Profile DeepCopy()
        {
           // Cloning the array lets the copy and the original be edited separately; the copy keeps
           // this pivot and recomputes its own center.
           return new Profile((Vector2[])this.positions.Clone(), this.pivot);
        }
    }
}
