// Stand-in for the fastJSON library (not served by NuGet): the members the program calls,
// handing the work on to Newtonsoft.Json. Member names are matched case-insensitively when
// reading, as fastJSON does.
using Newtonsoft.Json;

namespace fastJSON
{
    public static class JSON
    {
        public static string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj);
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
}
