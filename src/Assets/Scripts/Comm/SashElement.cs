/*
 * Pairs one leaf of a sliding group with the SashType that chooses its glass or screen prefab.
 */
using Assets.Scripts.Interface;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 推拉扇组中的一扇：推拉扇是 SashLeaf，平开纱扇是 ScreenLeaf。_sashType 决定用玻璃扇还是纱扇预制体。
    /// </summary>
    public class SashElement
    {
        public CCBase _sashLeaf;
        public SashType _sashType;

        public SashElement(CCBase sashLeaf, SashType sashType)
        {
            _sashLeaf = sashLeaf;
            _sashType = sashType;
        }
    }
}
