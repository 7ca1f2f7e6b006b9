namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Where the Home scene was left for the draw scene (VirtualCCHelper.HomeSceneType), so that it
    /// can reopen there: editing a map of an order (31) returns to the order's solutions, drawing
    /// from the factory maps (32) returns to the maps panel.
    /// </summary>
    public enum EHomeScene
    {
        HOME_CREATION = 31,
        HOME_FACTORY_MAPS = 32
    }

    /// <summary>
    /// HomeSection: the Home scene's own solution lists are showing, the value login leaves.
    /// </summary>
    public enum CCHomeSceneType
    {
        HomeSection = 0
    }
}
