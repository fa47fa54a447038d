/*
 * Converts between System.Drawing bitmaps and raw 24-bit byte arrays for the pixel operations in
 * this namespace. Bitmap2Array first converts any other pixel format to 24bpp. It then copies
 * every locked row, padding included, into a managed array and records the row length in Stride.
 * ToColorBitmap writes such an array back into one cached bitmap, which is rebuilt only when the
 * size changes. Code that edits the array must address pixels with the Stride from the last
 * Bitmap2Array call.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace Legal.Image
{
    public static class BitmapHelper
    {
        private static string _err = "";
        /// <summary>
        /// Size of the cached bitmap. Both start at zero, so the first ToColorBitmap call always
        /// allocates.
        /// </summary>
        private static int oldPicWidth = 0;
        private static int oldPicHeight = 0;
        public static string Error { get { return _err; } }

        /// <summary>
        /// One bitmap shared across calls. Every ToColorBitmap returns this same instance, so a
        /// caller that keeps the result sees it overwritten by the next call.
        /// </summary>
        private static Bitmap m_currBitmap = null;
        private static Rectangle m_rect = new Rectangle(0, 0, 1, 1);
        private static BitmapData m_bitmapData = null;
        /// <summary>
        /// Row length in bytes, padding included, of the last bitmap read by Bitmap2Array; the
        /// Stride property exposes it.
        /// </summary>
        private static int source_stride = 0;
        public static Bitmap ToColorBitmap(byte[] rawValues, int width, int height)
        {
            try
            {
                // A new bitmap is made only when width or height differs from the previous call;
                // otherwise the old pixels are simply overwritten.
                if (width != oldPicWidth || height != oldPicHeight)
                {
                    if (m_currBitmap != null)
                        m_currBitmap = null;
                    m_currBitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                    m_rect = new Rectangle(0, 0, width, height);
                }
                // The whole bitmap is locked for writing as 24bpp, so rawValues must hold at least
                // Stride × height bytes in blue, green, red order.
                m_bitmapData = m_currBitmap.LockBits(m_rect, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                IntPtr pNative = m_bitmapData.Scan0;
                // The array carries the row padding of Bitmap2Array, so whole strides are copied.
                Marshal.Copy(rawValues, 0, pNative, m_bitmapData.Stride * height);
                m_currBitmap.UnlockBits(m_bitmapData);
                if (width != oldPicWidth || height != oldPicHeight)
                {
                    oldPicWidth = width;
                    oldPicHeight = height;
                }
                return m_currBitmap;
            }
            catch (Exception e)
            {
                // Any failure, including an array that is too short, is rethrown as a plain
                // Exception that keeps only the message text.
                throw new Exception("Error at bytes to image: " + e.Message);
            }
        }

        public static byte[] Bitmap2Array(Bitmap bitmap)
        {
            try
            {
                // Images in any other format go through ConvertTo24 first. That temporary copy is
                // disposed at the end; the caller's bitmap is not.
                bool converted = bitmap.PixelFormat != PixelFormat.Format24bppRgb;
                if (converted)
                {
                    bitmap = ConvertTo24(bitmap);
                }
                Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                IntPtr pNative = bitmapData.Scan0;
                // GDI+ pads each row to a multiple of 4 bytes. A 10-pixel row takes 30 bytes and
                // is padded to 32, so the array is 32 × height long.
                source_stride = bitmapData.Stride;
                int size = bitmapData.Stride * bitmap.Height;
                byte[] managedArray = new byte[size];
                Marshal.Copy(pNative, managedArray, 0, size);
                bitmap.UnlockBits(bitmapData);
                if (converted) bitmap.Dispose();
                return managedArray;
            }
            catch (Exception e)
            {
                throw new Exception("Error at image to bytes: " + e.Message);
            }
        }

        public static int Stride { get { return source_stride; } }

        /// <summary>
        /// Redraws a file's image onto a new 24bpp bitmap of the same size and saves it as BMP.
        /// </summary>
        static void ConvertTo24(string inputFileName, string outputFileName)
        {
            Bitmap bmp = (Bitmap)System.Drawing.Image.FromFile(inputFileName);

            using (Bitmap tmp = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics gr = Graphics.FromImage(tmp))
                {
                    gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                    gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    gr.PageUnit = GraphicsUnit.Pixel;
                    gr.DrawImageUnscaled(bmp, 0, 0);
                }

                tmp.Save(outputFileName, System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Draws the source unscaled at the origin onto a new 24bpp bitmap of the same size.
        /// Nearest-neighbour and high-speed settings copy the pixels rather than resample them. The
        /// caller owns the result and must dispose it.
        /// </summary>
        static Bitmap ConvertTo24(Bitmap bmpIn)
        {
            try
            {
                Bitmap tmp = new Bitmap(bmpIn.Width, bmpIn.Height, PixelFormat.Format24bppRgb);
                using (Graphics gr = Graphics.FromImage(tmp))
                {
                    gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                    gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    gr.PageUnit = GraphicsUnit.Pixel;
                    gr.DrawImageUnscaled(bmpIn, 0, 0);
                }
                return tmp;
            }
            catch (Exception e)
            {
                throw new Exception("Error at image converting: " + e.Message);
            }
        }
    }
}
