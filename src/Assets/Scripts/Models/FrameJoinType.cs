/*
 * Frame join kinds; Null is 0, and only the first three named kinds carry inline notes.
 */
namespace Assets.Scripts.Models {
    public enum FrameJoinType {
        Null,
        SeparationWithJoin,     //内外框分离有中拉杆
        SeparationWithOutJoin,  //内外框分离没有中拉杆
        MiddleInFrame,  //中拉杆在框中
        WithOutFrameCorner,
        WithFrameCorner,
        Up,
        Middle,
        Down
    }
}
