/*
 * Converts images into WPF BitmapImage objects by encoding each one into an in-memory stream and
 * decoding that stream again. A WPF BitmapSource goes through JPEG and a GDI+ Bitmap through PNG.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;


namespace EasyPay.Tool
{
    public static class BitmapTool
    {
        public static BitmapImage BitmapSource2BitmapImage(BitmapSource bitmapSource)
        {
            // JPEG is lossy and has no alpha channel, so sharp edges and transparent areas change
            // in the result.
            System.Windows.Media.Imaging.JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();

            MemoryStream memoryStream = new MemoryStream();

            BitmapImage bitmapImage = new BitmapImage();

            bitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));

            bitmapEncoder.Save(memoryStream);
            // Save leaves the stream positioned at its end, so it is rewound before the
            // BitmapImage reads from it.
            memoryStream.Position = 0;
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memoryStream;
            bitmapImage.EndInit();
            return bitmapImage;
        }
        public static BitmapImage ToBitmapImage(this System.Drawing.Bitmap bmp)
        {
            MemoryStream ms = new MemoryStream();
            // PNG keeps every pixel exactly, unlike the JPEG path above.
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ms;
            image.EndInit();
            return image;
        }

    }
}
