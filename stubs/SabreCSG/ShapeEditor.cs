// Stands in for SabreCSG's 2D shape editor data as this project's copy has it: a project of shapes
// of segments, read with JsonUtility, and the editor-to-world ratio Shape2DBili.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sabresaurus.SabreCSG.ShapeEditor
{
    [Serializable]
    public class Project
    {
        public List<Shape> shapes = new List<Shape>();
    }

    [Serializable]
    public class Shape
    {
        public List<Segment> segments = new List<Segment>();
    }

    [Serializable]
    public class Segment
    {
        public Vector2 position;
    }

    public class ShapeEditorBrush
    {
        /// <summary>
        /// Editor units per world unit. The project's own value is not known; 1 keeps the units.
        /// </summary>
        public static float Shape2DBili = 1f;
    }
}
