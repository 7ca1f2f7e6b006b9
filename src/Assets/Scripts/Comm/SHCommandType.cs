/*
 * Any-shape editing command identifiers, all implicit and counted from None = 0 in declaration
 * order, so inserting a member renumbers every later one.
 */
namespace Assets.Scripts.Comm {
	public enum SHCommandType {
		None,
		Undo,
		Redo,
		Delete,
		Create_AnyFrame,
		Create_AnyHBar,
		Create_AnyVBar,
		Create_AnyGlass,
		Create_AnyFlyScreen,
		Create_AnyWall,
		Create_AnyGlassLeaf,
		Create_AnyScreenLeaf,
		Create_AnyDoubleGlassLeaf,
		Create_AnyDoubleScreenLeaf,
		Create_AnyGlassSashs,
		Create_AnyScreenSashs,
		Create_AnyFoldLeaf,
		Create_AnyUniform,
		Update_AnyBar,
		Update_AnyFrameBar,
		Update_AnyGlass,
		Update_AnyLeaf,
		Update_AnyPosPoint,
		Update_AnyBarList,
		Update_AnyFrameValue,
		Update_AnyDoubleLeaf,
		/// <summary>
		/// The triangle-roof and later create commands come after the update block, so values do
		/// not group by create or update.
		/// </summary>
		Create_AnyTriangleRoofUniformTwo,
		Create_AnyTriangleRoofUniformFour,
		Create_AnyTriangleRoofSecondUniformTwo,
		Create_AnyTriangleRoofSecondUniformFour,
		Create_AnyTriangleRoofSecondUniformSix,
		Create_AnyUniformBevelEdgeBar,
		Create_AnyBar,
		Create_AnyGRB,
		Create_AnyHQB,
		Create_AnyLeafDoor,
		Create_AnySashDoor,
		Create_AnyDoubleLeafDoor,
		Create_AnyArcUniformThree,
		Create_AnyArcUniformFour,
		Create_AnyArcUniformSix,
		Create_AnyArcSecondUniformThree,
		Create_AnyArcSecondUniformFour,
		Create_AnyArcSecondUniformSix
	}
}
