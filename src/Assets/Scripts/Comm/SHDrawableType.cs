namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 阳光房构件类型: each name is the TypeName of the sunroom part it stands for.
    /// </summary>
    public enum SHDrawableType
    {
        AnyFrame,
        AnyGlass,
        AnyHQB,
        AnyWall,
        AnyGlassLeaf,
        AnyScreenLeaf,
        AnyGlassSashs,
        AnyDoubleGlassLeaf,
        AnyDoubleScreenLeaf
    }
}
