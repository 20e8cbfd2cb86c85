/*
 * Stands in for JsonUtility: Newtonsoft.Json with Unity's rules (public and [SerializeField]
 * fields; absent lists come back empty).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                foreach (var field in Cloner.SerializedFields(objectType))
                {
                    if (!typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            // A Unity object is read as an object even when it is enumerable, as Unity's serializer does.
            protected override JsonContract CreateContract(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(Type.EmptyTypes) == null && !objectType.IsValueType)
                {
                    contract.DefaultCreator = () => Cloner.Create(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        public static T FromJson<T>(string json)
        {
            // There is no type check. Unity's FromJson throws for types derived from
            // UnityEngine.Object, such as MonoBehaviour. Here those are built through
            // Cloner.Create like any other class.
            var result = JsonConvert.DeserializeObject(json, typeof(T), Settings) ?? Cloner.Create(typeof(T));
            Cloner.FillNulls(result, 0);
            return (T)result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
            Cloner.FillNulls(objectToOverwrite, 0);
        }
    }
}
