/*
 * Reads and rewrites ini-style text files in the system default encoding. Section and key names
 * are matched after trimming, ignoring case. Both static methods rely on FindKey, whose result
 * means one of three things: the key's line, the end of the section when the key is absent, or -1
 * when the section is absent. WriteIniValue loads every line, edits one line or inserts lines in a
 * list, and writes the whole file back, so other entries and comment lines survive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Module.Faits.Model
{
    /// <summary>
    /// 读写ini配置文件([节] 键=值), 节和键不区分大小写, 找不到时返回空串
    /// </summary>
    public class IniReader
    {
        /// <summary>
        /// The path used only by the instance WriteIniValue; reads go through the static method.
        /// </summary>
        private string _iniFile;

        public IniReader(string iniFile)
        {
            _iniFile = iniFile;
        }

        public void WriteIniValue(string section, string key, string value)
        {
            WriteIniValue(_iniFile, section, key, value);
        }

        public static string ReadIniValue(string iniFile, string section, string key)
        {
            if (!File.Exists(iniFile))
                return "";
            string[] lines = File.ReadAllLines(iniFile, Encoding.Default);
            int index = FindKey(lines, section, key);
            // An index equal to lines.Length, or pointing at the next section header, means the
            // key was not found. The '=' test rejects such a header. A missing file, section or
            // key all give "", just like an empty value.
            if (index < 0 || index >= lines.Length || lines[index].IndexOf('=') < 0)
                return "";
            // Everything after the first '=' is the value, trimmed: "a = b=c" gives "b=c".
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public static void WriteIniValue(string iniFile, string section, string key, string value)
        {
            List<string> lines = new List<string>();
            if (File.Exists(iniFile))
                lines.AddRange(File.ReadAllLines(iniFile, Encoding.Default));

            int index = FindKey(lines.ToArray(), section, key);
            if (index >= 0 && index < lines.Count && lines[index].IndexOf('=') >= 0)
            {
                // The line is rebuilt as key=value with the caller's spelling of the key, and its
                // old spacing is dropped.
                lines[index] = key + "=" + value;
            }
            else if (index >= 0)
            {
                // 节存在, 键不存在: 插在节的最后一个非空行后
                while (index > 0 && lines[index - 1].Trim() == "")
                    index--;
                // For lines "[A]","x=1","","[B]", FindKey(A, y) returns 3, and stepping back over
                // the blank line puts y at index 2, right after x=1.
                lines.Insert(index, key + "=" + value);
            }
            else
            {
                // A missing file or missing section gets a new section appended at the end.
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            File.WriteAllLines(iniFile, lines.ToArray(), Encoding.Default);
        }

        /// <summary>
        /// 返回键所在行; 节存在而键不存在时返回节结束处的行号(下一节或文件末尾); 节不存在时返回-1
        /// </summary>
        private static int FindKey(string[] lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (inSection)
                        return i;
                    // Once inside the matching section, the next header ends the search, so only
                    // the first section with that name is searched.
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && !line.StartsWith(";") && line.IndexOf('=') > 0
                    && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // Lines starting with ';' are skipped, and '=' must not be the first
                    // character, so "=v" never matches.
                    return i;
                }
            }
            // Length marks "section runs to end of file". ReadIniValue rejects it as out of range,
            // while WriteIniValue inserts there.
            return inSection ? lines.Length : -1;
        }
    }
}
