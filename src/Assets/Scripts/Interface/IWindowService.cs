/*
 * Single-method contract: implementers provide UpdateWindow with no arguments or result.
 */
namespace Assets.Scripts.Interface {
	public interface IWindowService {
		void UpdateWindow();
	}
}
