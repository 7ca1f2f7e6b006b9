/*
 * Plain data record of a left, center and right 2D point, an enabled flag and an optional linked
 * Bar, with no behavior of its own.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;
using UnityEngine.Events;

namespace Assets.Scripts.Comm
{
    public class AnyBarPtGroup
    {
        public bool enable;
        public Vector2 leftPt;
        public Vector2 centerPt;
        public Vector2 rightPt;
        public Bar attachBar;

        /// <summary>
        /// Starts disabled, with every point at the origin and no bar attached.
        /// </summary>
        public AnyBarPtGroup()
        {
            enable = false;
            leftPt = Vector2.zero;
            centerPt = Vector2.zero;
            rightPt = Vector2.zero;
            attachBar = null;
        }

        /// <summary>
        /// Stores each argument unchecked, so a null bar is accepted.
        /// </summary>
        public AnyBarPtGroup(bool _enable, Vector2 _leftPt, Vector2 _centerPt, Vector2 _rightPt, Bar _attachBar)
        {
            enable = _enable;
            leftPt = _leftPt;
            centerPt = _centerPt;
            rightPt = _rightPt;
            attachBar = _attachBar;
        }
    }

}
