/*
 * Small helpers: shortening display text, deep-copying an object through fastJSON, and popping a
 * stack without throwing when it is empty.
 */
using System.Collections.Generic;

namespace DalviTra
{
    public static class StringHelper
    {
        /// <summary>
        /// 超过 maxLength 个字符时截断并加"..."
        /// </summary>
        public static string GetSubString(string s, int maxLength)
        {
            // Null passes through unchanged; e.g. "abcdef" with maxLength 4 gives "abcd...", so
            // the result can be three characters longer than maxLength.
            return s == null || s.Length <= maxLength ? s : s.Substring(0, maxLength) + "...";
        }
    }

    public static class CommonUtils
    {
        /// <summary>
        /// 深拷贝(JSON往返)
        /// </summary>
        public static T Clone<T>(T obj)
        {
            return fastJSON.JSON.DeepCopy(obj);
        }

        public static bool StackTryPop<T>(Stack<T> stack, out T item)
        {
            item = default(T);
            if (stack == null || stack.Count == 0)
                return false;
            item = stack.Pop();
            return true;
        }
    }
}
