/*
 * A base command whose members do nothing or return defaults: empty strings for the type and saved
 * text, -1 for the target ID and null for the element, so subclasses override only what they need.
 */
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class Cmd : IAnyCmd
    {
        public Cmd()
        {
        }

        public string TypeName { get; set; }

        public virtual void Execute()
        {
        }

        public virtual void Undo()
        {
        }

        public virtual string GetCmdType()
        {
            return string.Empty;
        }

        public virtual int GetTargetID()
        {
            return -1;
        }

        public virtual string SaveToString()
        {
            return string.Empty;
        }

        public virtual GALSARENBase GetCCBase()
        {
            return null;
        }
    }       
}
