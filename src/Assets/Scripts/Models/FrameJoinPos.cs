/*
 * Frame join sides; Null is 0, so an unset value reads Null.
 */
namespace Assets.Scripts.Models {
    public enum FrameJoinPos {
        Null,
        Left,
        Right,
        Top,
        Bottom
    }
}
