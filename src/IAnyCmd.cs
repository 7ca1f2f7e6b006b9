/*
 * Command contract with Execute and Undo, plus target identity and string saving.
 */
using Assets.Scripts.Comm;

internal interface IAnyCmd
{
    void Execute();
    void Undo();
    string GetCmdType();
    int GetTargetID();
    string SaveToString();
    GALSARENBase GetCCBase();
}
