/*
 * Base for the parameter records: TypeName names the concrete class and cmdType the command type.
 */
using Assets.Scripts.Profile;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class AnyBaseParameter
    {
        public string TypeName;
        public SHCommandType cmdType;
        public AnyBaseParameter() { }

    }
}
