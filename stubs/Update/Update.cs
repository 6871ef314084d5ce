// Stands in for Update.exe, the outside updater that ModuleSetting's "版本更新" starts
// (parent._appPath + "Update.exe", arguments: appPath oldVersion newVersion ip lib user password).
// It updates nothing: it writes the arguments it was given, one per line, to Update.log beside itself.
using System;
using System.IO;

namespace Update
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Under Mono the path it was started by may hold Windows backslash separators.
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
            File.WriteAllLines(Path.Combine(dir, "Update.log"), args);
        }
    }
}
