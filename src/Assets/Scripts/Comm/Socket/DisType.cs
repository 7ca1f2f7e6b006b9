/*
 * Two cases, Exception (0, the default) and Disconnect.
 */
namespace Assets.Scripts.Comm.Socket {
	public enum DisType {
		Exception,
		Disconnect
	}
}
