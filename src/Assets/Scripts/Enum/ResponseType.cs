/*
 * Two outcomes; Success is 0, so a default ResponseType reads Success.
 */
namespace Assets.Scripts.Enum {
	public enum ResponseType {
		Success,
		Fail
	}
}
