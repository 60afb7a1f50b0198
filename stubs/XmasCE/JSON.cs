// Stand-in for the maker's XmasCE.JSON library: hands the reading on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace XmasCE.JSON
{
    public static class Converter
    {
        /// <summary>
        /// Reads JSON into T. Each key is a property name and fills the field named fieldPrefix
        /// plus that name (_MatchFirmware behind MatchFirmware), in nested objects too.
        /// </summary>
        public static T Deserialize<T>(Stream stream, string fieldPrefix)
        {
            JsonSerializer serializer = new JsonSerializer();
            serializer.ContractResolver = new FieldResolver(fieldPrefix);
            using (JsonTextReader reader = new JsonTextReader(new StreamReader(stream)))
                return serializer.Deserialize<T>(reader);
        }

        private class FieldResolver : DefaultContractResolver
        {
            private readonly string _Prefix;

            public FieldResolver(string prefix)
            {
                _Prefix = prefix;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> properties = new List<JsonProperty>();
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.Name.StartsWith(_Prefix)) continue;
                    JsonProperty property = CreateProperty(field, memberSerialization);
                    property.PropertyName = field.Name.Substring(_Prefix.Length);
                    property.Readable = property.Writable = true;
                    properties.Add(property);
                }
                return properties;
            }
        }
    }
}
