// Stand-in for FullSerializer: objects to and from compressed JSON through Newtonsoft.Json ([fsProperty] members; FullSerializer's defaults outside [fsObject] classes).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    /// <summary>Marks a class whose saved members are exactly its [fsProperty] members.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
    }

    /// <summary>Marks a field or property (of any visibility) to be written.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
    }

    /// <summary>A parsed or serialized JSON value.</summary>
    public sealed class fsData
    {
        internal readonly JToken Token;

        internal fsData(JToken token)
        {
            Token = token;
        }
    }

    /// <summary>Outcome of a serializer call: success, or failure with a message.</summary>
    public struct fsResult
    {
        private string _error;

        public bool Failed => _error != null;

        internal static fsResult Fail(string error) => new fsResult { _error = error };

        /// <summary>Throws if the call failed (a stand-in result never carries warnings).</summary>
        public fsResult AssertSuccessWithoutWarnings()
        {
            if (Failed) throw new Exception("fsResult failed: " + _error);
            return this;
        }
    }

    public static class fsJsonParser
    {
        /// <summary>Parses JSON text; throws on malformed input. Date strings stay strings.</summary>
        public static fsData Parse(string input)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(input)) { DateParseHandling = DateParseHandling.None })
            {
                JToken token = JToken.ReadFrom(reader);
                if (reader.Read()) throw new JsonReaderException("fsJsonParser: text after the JSON value");
                return new fsData(token);
            }
        }
    }

    public static class fsJsonPrinter
    {
        /// <summary>JSON without whitespace.</summary>
        public static string CompressedJson(fsData data) => data.Token.ToString(Formatting.None);
    }

    public class fsSerializer
    {
        private readonly JsonSerializer _json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new fsContractResolver(),
            Converters = { new StringEnumConverter() },
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        });

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            data = null;
            try
            {
                data = new fsData(instance == null ? JValue.CreateNull() : JToken.FromObject(instance, _json));
                return new fsResult();
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>Reads data as storageType into a new instance (null JSON gives null).</summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                result = data.Token.ToObject(storageType, _json);
                return new fsResult();
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>
        /// Picks the members to write, named as declared: [fsProperty] fields and properties of any
        /// visibility; in a type without [fsObject] also, by FullSerializer's defaults, public fields
        /// and auto-properties with a public getter.
        /// </summary>
        private sealed class fsContractResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                var names = new HashSet<string>();
                bool defaults = !type.IsDefined(typeof(fsObjectAttribute));
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (FieldInfo field in t.GetFields(flags))
                    {
                        if (field.IsDefined(typeof(fsPropertyAttribute)) || (defaults && field.IsPublic))
                            Add(properties, names, field, !field.IsInitOnly);
                    }
                    foreach (PropertyInfo property in t.GetProperties(flags))
                    {
                        MethodInfo getter = property.GetGetMethod(true);
                        bool auto = getter != null && getter.IsDefined(typeof(CompilerGeneratedAttribute));
                        if (property.IsDefined(typeof(fsPropertyAttribute)) || (defaults && auto && getter.IsPublic))
                            Add(properties, names, property, property.GetSetMethod(true) != null);
                    }
                }
                return properties;
            }

            private void Add(List<JsonProperty> properties, HashSet<string> names, MemberInfo member, bool writable)
            {
                if (!names.Add(member.Name)) return;
                JsonProperty property = CreateProperty(member, MemberSerialization.Fields);
                property.PropertyName = member.Name;
                property.Readable = true;
                property.Writable = writable;
                property.Ignored = false;
                properties.Add(property);
            }
        }
    }
}
