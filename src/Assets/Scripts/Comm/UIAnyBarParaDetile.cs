/*
 * Holds a bar's two endpoints as Vector2d values.
 */
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public struct UIAnyBarParaDetile {

        public Vector2d P1Vector;
        public Vector2d P2Vector;
    }

    

    
}
