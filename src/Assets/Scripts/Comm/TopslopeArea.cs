/*
 * Top slope area kinds for frames; Null is 0 and the default.
 */
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public enum TopslopeArea {
        Null,
        FrameNormal,
        FrameCA,
        FrameCAS,
        FrameCASAny
    }

    

    
}
