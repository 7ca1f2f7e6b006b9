using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// A piece of geometry that a Space can hold.
    /// </summary>
    public interface IGeometry
    {
    }

    /// <summary>
    /// A straight face between two points of an outline.
    /// </summary>
    public class Face : IGeometry
    {
        private Vector2 startPt;
        private Vector2 endPt;

        public Face(Vector2 _startPt, Vector2 _endPt)
        {
            startPt = _startPt;
            endPt = _endPt;
        }
    }

    /// <summary>
    /// 空间: collects geometry pieces in the order they are appended.
    /// </summary>
    public class Space
    {
        private List<IGeometry> geometryList = new List<IGeometry>();

        public void Append(IGeometry _geometry)
        {
            geometryList.Add(_geometry);
        }
    }
}
