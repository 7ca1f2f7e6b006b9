/*
 * Undo/redo contract pairing bool CanUndo and CanRedo checks with bool-returning DoUndo and DoRedo
 * actions.
 */
namespace Assets.Scripts.Models {
	public interface IModel {
        bool CanUndo();

        bool DoUndo();

        bool CanRedo();

        bool DoRedo();
    }
}
