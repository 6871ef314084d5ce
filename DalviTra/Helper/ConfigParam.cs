/*
 * Stores settings in Config.json beside the program, as one JSON object mapping each key to the
 * JSON text of its value. Each Set reads the whole file, replaces one entry and writes everything
 * back. Get returns default(T) when the file or the key is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DalviTra
{
    /// <summary>
    /// 本地设置(程序目录下 Config.json, 每个键保存一个对象的JSON)
    /// </summary>
    public static class ConfigParam
    {
        public static string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.json");

        public static T Get<T>(string key)
        {
            return Load().TryGetValue(key, out string json) ? fastJSON.JSON.ToObject<T>(json) : default(T);
        }

        public static void Set(string key, object value)
        {
            var all = Load();
            all[key] = fastJSON.JSON.ToJSON(value);
            File.WriteAllText(FilePath, fastJSON.JSON.ToJSON(all));
        }

        private static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? fastJSON.JSON.ToObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }
    }
}
