using System;

/// <summary>
/// The save dialog: the same OK/Cancel dialog as ResetConfirmManager, reporting the choice through
/// OnSaveConfirm.
/// </summary>
public class SaveConfirmManager : ResetConfirmManager
{
    public event Action<bool> OnSaveConfirm
    {
        add { OnResetConfirm += value; }
        remove { OnResetConfirm -= value; }
    }
}
