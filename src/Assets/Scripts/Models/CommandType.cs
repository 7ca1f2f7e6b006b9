/*
 * Command identifiers; the implicit members run from None = 0 to Update_SecurityFrame = 58, well
 * clear of the explicit 500, 800 and 900 values below, and inserting one renumbers every later
 * implicit member.
 */
namespace Assets.Scripts.Models {
	public enum CommandType {
		None,
		Undo,
		Redo,
		Delete,
		Create_Sphere,
		Create_Cube,
		Create_Frame,
		Create_JoinBar,
		Create_HBar,
		Create_VBar,
		Create_Glass,
		Create_GlassLeaf,
		Create_FlyScreen,
		Create_ScreenLeaf,
		Create_Leaf,
		Create_DoubleLeaf,
		Create_DoubleGlassLeaf,
		Create_DoubleScreenLeaf,
		Create_GlassSashs,
		Create_ScreenSashs,
		Create_FoldLeaf,
		Create_LeafInLeaf,
		Create_CornerBar,
		Create_SecurityFrame,
		Create_leaf10,
		Create_Leaf11,
		Create_leaf12,
		Update_Frame,
		Update_Bar,
		Update_HBar,
		Update_VBar,
		Update_Glass,
		Update_Leaf,
		Update_GlassLeaf,
		Update_ScreenLeaf,
		Update_DoubleLeaf,
		Update_Sash,
		Update_GlassSash,
		Update_ScreenSash,
		Update_FoldLeaf,
		Create_FramePolygon,
		Update_FrameBEW,
		Update_FrameTR,
		Update_FrameSA,
		Update_FrameCA,
		Update_FrameCAS,
		Update_GlassLeafInLeaf,
		Update_JoinBar,
		Update_CornerBarGroup,
		Update_FrameA,
		Update_FrameUC,
		Update_FrameTF,
		Create_DockBar,
		Update_Offset,
		Create_Wall,
		Update_Wall,
		Create_UniformGlass,
		Create_Uniform,
		Update_SecurityFrame,

		// Bounds of the command-id ranges that GetCmdID returns (create 100-114, update 500-524,
		// delete 800), which CCCenterView.Edit.cs compares ids against.
		Edit_Frame = 500,
		/// <summary>
		/// Explicit 800; no member lies between Edit_Frame and this one, so 501 to 799 have no
		/// name.
		/// </summary>
		Delete_Frame = 800,
		Other_Command = 900,
		/// <summary>
		/// Takes Other_Command plus one implicitly, so Edit_Group equals 901.
		/// </summary>
		Edit_Group
	}
}
