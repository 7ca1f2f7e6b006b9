using Assets.Scripts.Models;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// KJL 导入的框数据，p1、p2 为毫米。Assigned to UIFrameBEWParameter.PreData or CurrentData it
    /// becomes a UIFrameBEWParaDetile: P1, the extent P2 - P1 as width and as both heights, the
    /// join type and the bar info modes. The part lists start empty; each part is added by its own
    /// command.
    /// </summary>
    public class KJLFrameBEW
    {
        public Vector2d p1;
        public Vector2d p2;
        public FrameBarJonType BarJonType;
        public HBarInfoModeEnum barInfoModeEnum;
        public HBarInfoModeEnum hBarInfoModeEnum;
        public VBarInfoModeEnum vBarInfoModeEnum;
        public List<Bar> Bers;
        public List<Glass> Glsses;
        public List<FlyScreen> FlyScreens;
        public List<GlassLeaf> GlassLeaves;
        public List<DoubleGlassLeaf> DoubleGlassLeaves;
        public List<DoubleScreenLeaf> DoubleScreenLeaves;
        public List<BaseSash> BaseSashs;
        public List<BaseSash> ScreenSashs;
        public List<GlassLeaf> ScreenLeaves;
        public List<FoldLeaf> FoldLeaves;
        public List<Bar> WaterBars;

        public static implicit operator UIFrameBEWParaDetile(KJLFrameBEW f)
        {
            UIFrameBEWParaDetile detile = new UIFrameBEWParaDetile();
            detile.P1MM = (Vector2)f.p1;
            detile.BEWWidthMM = (float)(f.p2.x - f.p1.x);
            detile.LeftHeightMM = (float)(f.p2.y - f.p1.y);
            detile.RightHeightMM = detile.LeftHeightMM;
            detile.BarJonType = (BarJoinType)f.BarJonType;
            detile.hBarInfoModeEnum = f.hBarInfoModeEnum;
            detile.vBarInfoModeEnum = f.vBarInfoModeEnum;
            return detile;
        }
    }
}
