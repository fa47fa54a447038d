/*
 * Rotates System.Drawing bitmaps through GDI+ transforms and returns a new Bitmap that the caller
 * owns. The public variants take degrees. RotateImg grows the canvas to the rotated bounds.
 * RotateImg2 rotates on an enlarged canvas and then copies that canvas, from its top-left corner,
 * into a bitmap of the original size. Rotate pads the image, picks a pixel format and fills
 * uncovered areas with a given colour. The private rotate works in radians and maps each
 * destination pixel back into a locked 24bpp copy of the source.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
namespace Legal.Image
{
    public static class BitmapTransform
    {
        public static Bitmap RotateImg(Bitmap img, float angle) 
        {
            int imgWidth = img.Width;
            int imgHeight = img.Height;

            //获取图片经过矩阵变换后的边界值
            Matrix matrix = new Matrix();
            // This matrix only measures the rotated bounds. The centre uses integer division, so
            // odd sizes are off by half a pixel.
            matrix.RotateAt(angle, new PointF(imgWidth / 2, imgHeight / 2), MatrixOrder.Append);
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(new RectangleF(0f, 0f, imgWidth, imgHeight));
            // GetBounds returns the rotated rectangle's bounding box: 100x50 at 90 degrees gives
            // 50x100.
            RectangleF bounds = path.GetBounds(matrix);
            
            Bitmap newImg = new Bitmap((int)bounds.Width, (int)bounds.Height);
            Graphics g = Graphics.FromImage(newImg);
            g.InterpolationMode = InterpolationMode.Bilinear;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // The source is centred on the new canvas. The offset can be negative: 100x50 at 90
            // degrees gives X = (50-100)/2 = -25, and the drawing fits again once rotated.
            Point point = new Point((int)(bounds.Width - imgWidth) / 2, (int)(bounds.Height - imgHeight) / 2);
            Rectangle imgRectangle = new Rectangle(point.X, point.Y, imgWidth, imgHeight);
            Point pCenter = new Point(imgRectangle.X+imgRectangle.Width/2, imgRectangle.Y + imgRectangle.Height / 2);
            
            // Translate, rotate and translate back spins the drawing around the canvas centre. A
            // positive angle turns clockwise on screen because y points down.
            g.TranslateTransform(pCenter.X, pCenter.Y);
            g.RotateTransform(angle);
            g.TranslateTransform(-pCenter.X, -pCenter.Y);
             
            g.DrawImage(img, imgRectangle);
            
            g.ResetTransform();
            g.Save();
            g.Dispose();
            path.Dispose();
            return newImg;
        }
        public static Bitmap RotateImg2(Bitmap b, float angle)
        {
            double theta = angle * Math.PI / 180.0;
            double cos = Math.Cos(theta);
            double sin = Math.Sin(theta);
            int w = b.Width;
            int h = b.Height;
            // W and H are the rotated bounding box. Example: w=100, h=50 at 90 degrees give W=50
            // and H=100; truncation by (int) can drop a fractional pixel.
            int W = (int)(Math.Max(Math.Abs(w * cos - h * sin), Math.Abs(w * cos + h * sin)));
            int H = (int)(Math.Max(Math.Abs(w * sin - h * cos), Math.Abs(w * sin + h * cos)));
            Bitmap dsImage = new System.Drawing.Bitmap(W, H);

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(dsImage);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Point point = new Point((W - w) / 2, (H - h) / 2);
            Rectangle imgRectangle = new Rectangle(point.X, point.Y, w, h);
            Point pCenter = new Point(imgRectangle.X + imgRectangle.Width / 2, imgRectangle.Y + imgRectangle.Height / 2);
            g.TranslateTransform(pCenter.X, pCenter.Y);
            // Rotating by 360 - angle turns the opposite way to RotateImg for the same argument.
            g.RotateTransform(360 - angle);
            g.TranslateTransform(-pCenter.X, -pCenter.Y);
            // DrawImageUnscaled draws at the image's own physical size. Only the rectangle's
            // location is used.
            g.DrawImageUnscaled(b, imgRectangle);
            g.ResetTransform();
            g.Save();
            g.Dispose();

            // dsImage is copied at (0,0) into a w x h bitmap, so only its top-left w x h region is
            // kept.
            Bitmap newImage = new Bitmap(w, h);
            System.Drawing.Graphics gOut = System.Drawing.Graphics.FromImage(newImage);
            gOut.DrawImageUnscaled(dsImage, new System.Drawing.Rectangle(0, 0, W, H));
            gOut.Dispose();
            dsImage.Dispose();
            return newImage;
        }
        public static Bitmap Rotate(Bitmap bmp, float angle, Color bkColor)
        {
            int W = bmp.Width + 2;
            int H = bmp.Height + 2;

            System.Drawing.Imaging.PixelFormat fmt;
            // A transparent background needs an alpha channel, and an indexed format cannot be
            // drawn on, so both are forced to 32bpp ARGB; otherwise the source format is kept.
            if (bkColor == Color.Transparent || (bmp.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0)
            {
                fmt = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
            }
            else
            {
                fmt = bmp.PixelFormat;
            }
           
            using (Bitmap tmp = new Bitmap(W, H, fmt))
            {
                using (Graphics g = Graphics.FromImage(tmp))
                {
                    g.Clear(bkColor);
                    // Drawing at (1,1) on a canvas two pixels larger leaves a one-pixel band of
                    // bkColor around the image.
                    g.DrawImageUnscaled(bmp, 1, 1);
                    g.Dispose();

                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(new RectangleF(0, 0, W, H));
                    Matrix mtrx = new Matrix();
                    // This rotation is about the origin, so the bounds can start at negative
                    // coordinates.
                    mtrx.Rotate(angle);
                    RectangleF rct = path.GetBounds(mtrx);

                    Bitmap dst = new Bitmap((int)rct.Width, (int)rct.Height, fmt);
                    Graphics g2 = Graphics.FromImage(dst);
                    g2.Clear(bkColor);
                               
                    // GDI+ prepends transforms, so points are rotated first and then shifted by
                    // -rct.X and -rct.Y so the bounding box starts at (0,0). Example: at 90
                    // degrees rct.X is -H, so the image moves right by H.
                    g2.TranslateTransform(-rct.X, -rct.Y);
                    g2.RotateTransform(angle);
                    g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                    g2.DrawImageUnscaled(tmp, 0, 0);
                    g2.Dispose();

                    tmp.Dispose();

                    return dst;
                }
            }
        }
        
        //
        //转换
        //
        private static System.Drawing.Bitmap rotate(
                System.Drawing.Bitmap bmp, double alpha, int Dest_w, int Dest_h)
        {     
            // Walks every destination pixel, moves it to centre-origin coordinates, rotates it by
            // alpha in radians and keeps only points more than one pixel inside the source.
            System.Drawing.Bitmap dest_bmp = new System.Drawing.Bitmap(Dest_w, Dest_h);
           
            // 锁定位图
            System.Drawing.Imaging.BitmapData bmp_data =
                bmp.LockBits(new System.Drawing.Rectangle(
                    0, 0, bmp.Width, bmp.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            //图象的高，宽
            int bmp_height = bmp.Height;
            int bmp_width = bmp.Width;
           
            //初始化指向图象 RGB 的指针
            IntPtr ptr = bmp_data.Scan0;

            //分配内存器
            int bytes = bmp_data.Stride * bmp.Height;
            byte[] rgbValues = new byte[bytes];

            // 把原始图象得 RGB 值拷贝到内存器中
            System.Runtime.InteropServices.Marshal.Copy(ptr, rgbValues, 0, bytes);

            // 行间距，就是说实际宽度有可能比典型宽度大几个字节
            int stride = bmp_data.Stride;

            // 循环遍历输出图象的每点
            for (int y_Old = 0; y_Old < Dest_h; y_Old++)
            {
                for (int x_Old = 0; x_Old < Dest_w; x_Old++)
                {
                    // y 轴坐标决定的偏移量调整到以图象中心来做旋转，然后再在 x 轴上转角度 alpha
                    double x_Imagecenter = x_Old - 0.5 * Dest_w;
                    // y is flipped so the rotation formula works with y pointing up. For a 100x100
                    // destination, pixel (0,0) becomes (-50, 50).
                    double y_Imagecenter = 0.5 * Dest_h - y_Old;
                    double x_New = x_Imagecenter * Math.Cos(alpha) - y_Imagecenter * Math.Sin(alpha);
                    double y_New = x_Imagecenter * Math.Sin(alpha) + y_Imagecenter * Math.Cos(alpha);
                   
                    // 去掉出图象范围的点
                    if (x_New > -0.5 * bmp.Width + 1
                        && x_New < 0.5 * bmp.Width - 1
                        && y_New > -0.5 * bmp.Height + 1
                        && y_New < 0.5 * bmp_height - 1)
                    {

                        // y 轴上从下往上应翻转
                        double iSrc = Math.Round(0.5 * bmp_height - y_New);
                        double jSrc = Math.Round(0.5 * bmp_width + x_New);


                        int x_blue0 = (int)Math.Floor(jSrc);
                        int y_blue0 = (int)Math.Ceiling(iSrc);

                        int x_blue1 = (int)Math.Ceiling(jSrc);
                        int y_blue1 = (int)Math.Ceiling(iSrc);

                        int x_green0 = (int)Math.Ceiling(jSrc);
                        int y_green0 = (int)Math.Floor(iSrc);

                        int x_green1 = (int)Math.Floor(jSrc);
                        int y_green1 = (int)Math.Ceiling(iSrc);

                        int x_red0 = (int)Math.Ceiling(jSrc - 1);
                        int y_red0 = (int)Math.Ceiling(iSrc - 1);

                        int x_red1 = (int)Math.Ceiling(jSrc);
                        int y_red1 = (int)Math.Floor(iSrc);

                        // 获取四点的值
                        double Cblue0 = rgbValues[y_red1 * stride + x_blue0 * 3];
                        double Cblue1 = rgbValues[y_green0 * stride + x_green0 * 3];
                        double Cgreen0 = rgbValues[y_blue0 * stride + x_green0 * 3];
                        double Cgreen1 = rgbValues[y_green1 * stride + x_green1 * 3];

                        // 计算实际偏移量下的权重
                        double cblue_Value_up =((x_red1 - x_Old)*Cblue0 + (x_Old - x_red0) * Cblue1);
                        double cgreen_value_down = (x_red1 - x_Old) * Cgreen1 + (x_Old - x_red0) * Cgreen0;

                        // 用权重计算平均 RGB 值
                        double Value = (y_blue0 - y_Old)* cblue_Value_up + (y_Old - y_red0)*cgreen_value_down;

                        if (Value > 255)
                            Value = 255;
                        else
                            Value = 0;

                        byte src_colorValue = (byte)Math.Round(Value);
                    }
                }
            }
            // 解除锁定
            bmp.UnlockBits(bmp_data);

            return dest_bmp;
        }

    }
}
