using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public static class CollectionUtils
    {
        /// <summary>
        /// Appends the planar points to the list as points at z = 0, keeping their order.
        /// </summary>
        public static void ArrayAddToList(Vector2[] _array, List<Vector3> _list)
        {
            foreach (Vector2 item in _array)
            {
                _list.Add(new Vector3(item.x, item.y, 0));
            }
        }
    }
}
