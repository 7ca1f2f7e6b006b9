/*
 * Two placements; InNormal is 0 and thus the default value.
 */
namespace Assets.Scripts.Views {
	public enum BarInType {
		InNormal,
		InArcBar
	}
}
