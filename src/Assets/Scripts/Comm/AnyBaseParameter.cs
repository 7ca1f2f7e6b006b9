/*
 * Base for the parameter records: TypeName names the concrete class and cmdType the command type.
 */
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
