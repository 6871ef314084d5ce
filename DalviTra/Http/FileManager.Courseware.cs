/*
 * Opens file dialogs limited to courseware files and returns the chosen path or paths, or null on
 * cancel.
 */
using Microsoft.Win32;

namespace DalviTra
{
    public static partial class FileManager
    {
        /// <summary>
        /// 本地文件类型
        /// </summary>
        public enum LocalFileType
        {
            选择课件
        }

        /// <summary>
        /// Dialog filter syntax: a label, a bar, then patterns separated by semicolons.
        /// </summary>
        private const string CoursewareFilter = "课件|*.ppt;*.pptx;*.qj";

        /// <summary>
        /// 选择多个文件, 取消时为 null
        /// </summary>
        public static string[] ImportMulitiFileByType(LocalFileType type)
        {
            var dialog = new OpenFileDialog { Filter = CoursewareFilter, Multiselect = true };
            // ShowDialog returns bool?, so comparing with true treats both false and null as
            // cancel.
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }

        /// <summary>
        /// 选择一个文件, 取消时为 null
        /// </summary>
        public static string ImportFileByType(LocalFileType type, bool restoreDirectory)
        {
            var dialog = new OpenFileDialog { Filter = CoursewareFilter, RestoreDirectory = restoreDirectory };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
