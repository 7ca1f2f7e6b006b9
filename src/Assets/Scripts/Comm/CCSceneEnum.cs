/*
 * Four scene names; LoginScene is 0, so a default value selects it.
 */
namespace Assets.Scripts.Comm
{
	public enum CCSceneEnum {
		LoginScene,
		MainScene,
		DrawScene,
		FactoryMainScene
	}
}
