/*
 * Frame kinds with explicit values; 8 is skipped, so UnfilledCorner is 9 and TriangleFrame is 10.
 */
namespace Assets.Scripts.Models {
	public enum FrameType {
		Normal = 0,
		DoorWindow = 1,
		ConjoinedArc = 2,
		TriangleRoof = 3,
		BevelEdgeWindow = 4,
		SeparationArc = 5,
		ConjoinedArcSecond = 6,
		ArcFrame = 7,
		UnfilledCorner = 9,
		TriangleFrame = 10
	}
}
