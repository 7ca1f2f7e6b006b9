/// <summary>
/// Quoted item categories, covering bars, glass, screens, leaves, doors and wall; Null is 0, the
/// value of an unset field.
/// </summary>
public enum QuationType
{
    Null = 0,
    FrameBar = 1,
    MullionBar = 2,
    LeafBar = 3,
    Glass = 4,
    FlyScreen = 5,
    GlassLeaf = 6,
    ScreenLeaf = 7,
    DoubleGlassLeaf = 8,
    DoubleScreenLeaf = 9,
    SashLeaf = 10,
    GRB = 11,
    HQB = 12,
    LeafDoor = 13,
    DoubleLeafDoor = 14,
    SashDoor = 15,
    Wall = 16
}
