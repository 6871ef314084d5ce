// Stand-in for the fastJSON library (not served by NuGet): the members the program calls,
// handing the work on to Newtonsoft.Json. Member names are matched case-insensitively when
// reading, as fastJSON does.
using Newtonsoft.Json;
using System.Linq;

namespace fastJSON
{
    public static class JSON
    {
        // 标了 [JsonIgnore]（程序自己的特性）的成员不写出
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new IgnoreResolver() };

        public static string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T DeepCopy<T>(T obj)
        {
            return ToObject<T>(ToJSON(obj));
        }
    }

    internal class IgnoreResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            property.Ignored |= member.GetCustomAttributes(true).Any(a => a.GetType().Name == "JsonIgnoreAttribute");
            return property;
        }
    }
}
