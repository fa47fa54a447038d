/*
 * Holds one opened photo in memory. Bitmap2Array copies the bitmap's pixel bytes together with its
 * stride and size. Deposit stores each processing result as mirror_bytes, which the next step
 * builds on. Dispose only drops the two arrays.
 */
using System;
using System.Drawing;
using Legal.Image;

namespace WatermarkRemover
{
    // 每副图的内存对象：原始像素与处理结果
    public class PhotoInfo : IDisposable
    {
        public string Filename;
        public int Width;
        public int Height;
        public int Stride;
        public byte[] Bytes;
        // 最近一次处理的结果，后续步骤在其上继续
        public byte[] mirror_bytes;

        public PhotoInfo(string filename)
        {
            Filename = filename;
        }

        public void Bitmap2Array(Bitmap bitmap)
        {
            Bytes = BitmapHelper.Bitmap2Array(bitmap);
            // Taken from the helper straight after the conversion, so it describes this bitmap's
            // rows.
            Stride = BitmapHelper.Stride;
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public void Deposit(byte[] data)
        {
            mirror_bytes = data;
        }

        public void Dispose()
        {
            Bytes = null;
            mirror_bytes = null;
        }
    }
}
