using Assets.Scripts.Interface;

/// <summary>
/// Same shape as IAnyCmd, but with an int command id and CCBase in place of GALSARENBase.
/// </summary>
internal interface ICmd
{
    void Execute();
    void Undo();
    int GetCmdID();
    int GetTargetID();
    string SaveToString();
    CCBase GetCCBase();
}
