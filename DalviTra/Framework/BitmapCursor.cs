/*
 * Builds a WPF cursor from a PNG resource by wrapping the PNG bytes in an in-memory .cur file
 * whose hotspot is the bottom-left pixel.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace DalviTra
{
    /// <summary>
    /// 由png图片生成光标，热点在图片左下角（笔尖）
    /// </summary>
    public static class BitmapCursor
    {
        public static Cursor CreateBmpCursor(string uri)
        {
            byte[] png;
            using (var stream = Application.GetResourceStream(new Uri(uri)).Stream)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                png = memory.ToArray();
            }
            // png的IHDR中宽高为大端整数
            int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];

            // .cur文件：文件头 + 一个图像目录项 + png数据
            var cur = new MemoryStream();
            var writer = new BinaryWriter(cur);
            writer.Write((short)0);
            writer.Write((short)2);
            writer.Write((short)1);
            // The directory entry stores each size in one byte, where 0 means 256.
            writer.Write((byte)(width >= 256 ? 0 : width));
            writer.Write((byte)(height >= 256 ? 0 : height));
            // The colour count and reserved byte come first, then hotspot X = 0 and hotspot Y =
            // height - 1; for example, 31 for an image 32 pixels high.
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((short)(height - 1));
            writer.Write(png.Length);
            // The image data starts after the 6-byte header and the one 16-byte directory entry.
            writer.Write(22);
            writer.Write(png);
            cur.Position = 0;
            return new Cursor(cur);
        }
    }
}
