/*
 * Wraps a StreamReader in the system default encoding and turns a failed open into a null reader,
 * so callers check OpenSuccess instead of catching. After a failed open or after Close, ReadLine
 * returns null, the same as end of file.
 */
using System;
using System.IO;
using System.Text;

namespace Module.Faits.Model
{
    /// <summary>
    /// 按行读文本文件(系统默认编码)
    /// </summary>
    public class TxtReader
    {
        private StreamReader _reader;

        public TxtReader(string path)
        {
            try
            {
                _reader = new StreamReader(path, Encoding.Default);
            }
            catch
            {
                // Any exception from opening, such as a missing path or denied access, leaves the
                // reader null.
                _reader = null;
            }
        }

        public bool OpenSuccess
        {
            get { return _reader != null; }
        }

        /// <summary>
        /// 读一行, 文件结束时返回null
        /// </summary>
        public string ReadLine()
        {
            return _reader == null ? null : _reader.ReadLine();
        }

        public void Close()
        {
            if (_reader != null)
                _reader.Close();
            _reader = null;
        }
    }
}
