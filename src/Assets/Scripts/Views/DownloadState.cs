/*
 * Download progress states; DOWNLOADING is 0, the default value.
 */
namespace Assets.Scripts.Views {
	public enum DownloadState {
		DOWNLOADING,
		FINISHED,
		FAILED
	}
}
