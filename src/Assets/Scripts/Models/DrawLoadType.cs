/*
 * Drawing load kinds; None is 0, the default value.
 */
namespace Assets.Scripts.Models {
	public enum DrawLoadType {
		None,
		CreateOrder,
		UpdateOrder,
		CreateMap,
		UpdateMap
	}
}
