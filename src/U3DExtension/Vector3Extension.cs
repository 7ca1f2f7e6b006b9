using UnityEngine;

namespace U3DExtension
{
    public static class Vector3Extension
    {
        /// <summary>
        /// Angle in degrees, from 0 up to 360, turning from _from to _to counter-clockwise about
        /// _normal (right-hand rule). About Vector3.back, (0,1,0) to (1,0,0) gives 90 and (1,0,0)
        /// to (0,1,0) gives 270.
        /// </summary>
        public static float SignedAngleBetween(Vector3 _from, Vector3 _to, Vector3 _normal)
        {
            float angle = Vector3.Angle(_from, _to);
            return Vector3.Dot(_normal, Vector3.Cross(_from, _to)) < 0 ? 360f - angle : angle;
        }
    }
}
