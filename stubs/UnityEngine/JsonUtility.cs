// Stands in for UnityEngine.JsonUtility with Unity's rules (public and [SerializeField] fields of
// serializable types, no properties, no dictionaries, null strings and lists written empty),
// handing the work on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var types = new List<Type>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) types.Insert(0, t);
                return types.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => Object.IsSerialized(f, false) && !typeof(Object).IsAssignableFrom(f.FieldType)
                        && !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                    .Cast<MemberInfo>().ToList();
            }

            // Unity builds an object by its parameterless constructor or, with none, runs no
            // constructor at all; it never passes fields to a constructor's parameters.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator ??= () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.Name;
                property.Readable = property.Writable = true;
                property.Ignored = false;
                property.ValueProvider = new EmptyForNull(property.ValueProvider, property.PropertyType);
                return property;
            }
        }

        // Unity writes a null string as "" and a null array or list as [].
        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public EmptyForNull(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target) => inner.GetValue(target) ?? (type == typeof(string) ? ""
                : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0)
                : typeof(IList).IsAssignableFrom(type) ? Activator.CreateInstance(type) : null);

            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }
    }
}
