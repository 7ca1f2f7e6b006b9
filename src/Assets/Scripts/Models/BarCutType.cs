/*
 * Bar cut kinds; Cut90 is 0, so an unset cut reads Cut90.
 */
namespace Assets.Scripts.Models {
	public enum BarCutType {
		Cut90,
		Cut45,
		Cut9045,
		Cut4590,
		CutAny
	}
}
