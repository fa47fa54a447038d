/*
 * Runs a single-window tool that opens a scanned picture, shows it next to a processed copy, and
 * clears the copy's gray background. Opening a file loads the picture into a PhotoInfo. Its Bytes
 * hold 3 bytes per pixel in blue, green, red order at y * Stride + x * 3. The same step feeds
 * every pixel to StatisticHelper and draws seven charts down the right-hand column. The three
 * first-stage buttons all call btnMagic_Click, which builds a grayscale result from photo.Bytes
 * and passes it to photo.Deposit. The dot, contrast and soften buttons then work on
 * photo.mirror_bytes, so they are enabled only after a first stage has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Legal.Image;

namespace WatermarkRemover
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        // 每副图的内存对象初始化
        PhotoInfo photo = null;

        // 图像位置与尺寸初始化
        private void Form1_Load(object sender, EventArgs e)
        {
            panel1.Dock = DockStyle.Top;
            panel2.Dock = DockStyle.Fill;
            panel6.Dock = DockStyle.Fill;
            panel3.Dock = DockStyle.Right;
            panel3.BackColor = System.Drawing.Color.White;
            panel4.Dock = DockStyle.Fill;
            panel4.BackColor = System.Drawing.Color.LightGray;
            picZoom.Height = picZoom.Width = 256;
            picOriginal.Height = picOriginal.Width = 256;
            picZoom.Visible = false;
            picOriginal.Visible = false;
            picSource.Visible = false;
            picGray.Visible = false;
            picGraph.Visible = false;
            picResult.Visible = false;
            webBrowser1.Visible = true;

            // Layout runs before Welcome, because Welcome sizes its sample pictures from panel1's
            // width.
            WindowResize();

            // Every processing button and Save read photo, which stays null until btnOpen_Click
            // loads a picture, so they all start disabled.
            btnMagic.Enabled = false;
            btnBlack.Enabled = false;
            btnCarefully.Enabled = false;
            btnScattdots.Enabled = false;
            btnEnhancement.Enabled = false;
            btnBeautyful.Enabled = false;
            btnSave.Enabled = false;
            progressBar1.Visible = false;

            Welcome();
        }

        /// <summary>
        /// Shows a fixed HTML help page in the browser control, which fills the picture area until
        /// the first picture is opened.
        /// </summary>
        private void Welcome()
        {
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.Visible = true;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\">");
            sb.AppendLine("</head>");
            sb.AppendLine("<style>");
            sb.AppendLine("body { font-size:17px; }");
            sb.AppendLine("</style>");
            sb.AppendLine("<body>");
            sb.AppendLine("<table width='100%'>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=top id='td1' style='display:'>");
            sb.AppendLine("<h1>《原本》专业级图片去灰底与增强软件</h1>");
            sb.AppendLine("<h2>Professional image gray-background remove & enhancement software.</h2>");
            sb.AppendLine("生活与工作中用扫描仪、相机拍摄的照片与图像往往有阴影、底灰及各类混淆图片的杂质，对于需要打印、长久保存的图片，");
            sb.AppendLine("这是无法接受的。而用Photoshop简单地调整对比度等，并不能很好地处理这些图片。市面上个别软件可以处理一些的图片，");
            sb.AppendLine("但处理效果并不理想。星河数码工作室推出的本软件《原本》：<br>");
            sb.AppendLine("（1）适用于扫描仪、数码相机、手机等获得的图像；<br>");
            sb.AppendLine("（2）特别适用于大型、中型扫描仪得到的图纸文件；<br>");
            sb.AppendLine("（3）特别适用于对图片质量要求较高的场景（如印刷、档案保存）；<br>");
            sb.AppendLine("（4）特别适用于有底纹、灰黄色地（老旧文档居多）的图片；<br>");
            sb.AppendLine("（5）特别适用于个人软件（如xx王）不能处理好的图片；<br>");
            sb.AppendLine("（6）个人软件与专业软件的图形处理算法不是一个量级。<br>");
            sb.AppendLine("（7）一些特殊扫描件的处理，可以定制本软件来解决。<br>");
            sb.AppendLine("<br>");
            sb.AppendLine("<h2>《原本》专业级图片去灰底与增强软件的使用方法</h2>");
            sb.AppendLine("（1.1）【见证神奇】可以快速地处理一般图片；<br>");
            sb.AppendLine("（1.2）【超黑底灰】专门处理一些底灰与透底严重的图片；<br>");
            sb.AppendLine("（1.3）【初心本色】处理需要保留彩色图案（如图章）的图片；<br>");
            sb.AppendLine("（2.1）【扫除麻点】少部分图片处理之后，尚有少量麻点，点击去除；<br>");
            sb.AppendLine("（2.2）【强化对比】增强对比度可以去除部分浅灰的点；<br>");
            sb.AppendLine("（2.3）【文档美颜】柔化图片以适应更好的打印效果；<br>");
            sb.AppendLine("<br>");
            sb.AppendLine("<h2>定制能自动化批量处理的专业级《原本》图片去灰底与增强软件</h2>");
            sb.AppendLine("图像千奇百怪各式各样，没有软件可以很好地处理全部图片。专门的、批量的图片处理需要专门定制的软件。");
            sb.AppendLine("星河数码工作室无与伦比的图形图像技术能尽全力帮助您完成繁杂的工作。需了解一下几点：<br>");
            sb.AppendLine("（1）按文件夹（含子文件夹）自动批量处理大量的图片。<br>");
            sb.AppendLine("（2）一些老旧的图片，格式与内容比较特殊，需定制。<br>");
            sb.AppendLine("（3）定制的价格差不多工程师的月薪，可以至少节省十个人工！<br>");
            sb.AppendLine("<br>");
            sb.AppendLine("星河数码工作室 ");
            sb.AppendLine("HTTP://WWW.VENDOR.EXAMPLE ");
            sb.AppendLine("<a href=\"http://www.vendor.example/\">联系我们</a><br>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td width=640  valign=top>");
            // Each sample picture is drawn at two fifths of panel1's width, e.g. 1500 gives 600.
            // The page's OK script switches between this width and the full page width, and hides
            // the text column while the pictures are enlarged.
            sb.AppendLine("<img id='m1' src='file:///" + Application.StartupPath.Replace("\\", "/") + "/效果/批注 2020-03-30 132431.png' width=" + panel1.Width * 2 / 5 + " style='cursor:pointer;' onclick='OK()' title='点击放大，再点恢复'>");
            sb.AppendLine("<img id='m2' src='file:///" + Application.StartupPath.Replace("\\", "/") + "/效果/批注 2020-03-30 132133.png' width=" + panel1.Width * 2 / 5 + " style='cursor:pointer;' onclick='OK()' title='点击放大，再点恢复'>");
            sb.AppendLine("<img id='m3' src='file:///" + Application.StartupPath.Replace("\\", "/") + "/效果/批注 2020-03-30 132225.png' width=" + panel1.Width * 2 / 5 + " style='cursor:pointer;' onclick='OK()' title='点击放大，再点恢复'>");
            sb.AppendLine("<img id='m4' src='file:///" + Application.StartupPath.Replace("\\", "/") + "/效果/批注 2020-03-30 132319.png' width=" + panel1.Width * 2 / 5 + " style='cursor:pointer;' onclick='OK()' title='点击放大，再点恢复'>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("<script language='javascript'>");
            sb.AppendLine("var g=0;");
            sb.AppendLine("function OK() {");
            sb.AppendLine("if(g==0) {");
            sb.AppendLine("document.getElementById('td1').style.display='none';");
            sb.AppendLine("document.getElementById('m1').style.width=document.body.clientWidth - 10;");
            sb.AppendLine("document.getElementById('m2').style.width=document.body.clientWidth - 10;");
            sb.AppendLine("document.getElementById('m3').style.width=document.body.clientWidth - 10;");
            sb.AppendLine("document.getElementById('m4').style.width=document.body.clientWidth - 10;");
            sb.AppendLine("g=1;");
            sb.AppendLine("}");
            sb.AppendLine("else {");
            sb.AppendLine("document.getElementById('td1').style.display='';");
            sb.AppendLine("document.getElementById('m1').style.width=" + panel1.Width * 2 / 5 + ";");
            sb.AppendLine("document.getElementById('m2').style.width=" + panel1.Width * 2 / 5 + ";");
            sb.AppendLine("document.getElementById('m3').style.width=" + panel1.Width * 2 / 5 + ";");
            sb.AppendLine("document.getElementById('m4').style.width=" + panel1.Width * 2 / 5 + ";");
            sb.AppendLine("g=0;");
            sb.AppendLine("}");
            sb.AppendLine("}");
            sb.AppendLine("</script>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            webBrowser1.DocumentText = sb.ToString();
            webBrowser1.AllowNavigation = true;
        }

        // 窗口尺寸变化
        private void WindowResize()
        {
            // Stacks the right-hand column from the top: two 256-pixel squares for the magnifier,
            // then pictureBox2 at 128 high, then pictureBox3 to pictureBox8 sharing the remaining
            // height. Each box sits 1 pixel below the one above it.
            int w = 256;
            int h = 128;
            picOriginal.Left = 1;
            picOriginal.Top = picOriginal.Left = 1;
            picOriginal.Height = picOriginal.Width = w;
            picZoom.Left = 1;
            picZoom.Top = picOriginal.Top + picOriginal.Height + 1;
            picZoom.Height = picZoom.Width = w;
            pictureBox2.Left = 1;
            pictureBox2.Top = picZoom.Top + picZoom.Height + 1;
            pictureBox2.Width = w;
            pictureBox2.Height = 128;
            // Splits what is left after the two squares and pictureBox2 among the six lower
            // charts, capped at 128. For example, a panel3 height of 900 gives (900 - 129 - 512) /
            // 6 = 43, minus 2 = 41 pixels each.
            h = Math.Min(128, (panel3.Height - (pictureBox2.Height + 1) - 2 * w) / 6) - 2;
            pictureBox3.Left = 1;
            pictureBox3.Top = pictureBox2.Top + pictureBox2.Height + 1;
            pictureBox3.Width = w;
            pictureBox3.Height = h;
            pictureBox4.Left = 1;
            pictureBox4.Top = pictureBox3.Top + pictureBox3.Height + 1;
            pictureBox4.Width = w;
            pictureBox4.Height = h;
            pictureBox5.Left = 1;
            pictureBox5.Top = pictureBox4.Top + pictureBox4.Height + 1;
            pictureBox5.Width = w;
            pictureBox5.Height = h;
            pictureBox6.Left = 1;
            pictureBox6.Top = pictureBox5.Top + pictureBox5.Height + 1;
            pictureBox6.Width = w;
            pictureBox6.Height = h;
            pictureBox7.Left = 1;
            pictureBox7.Top = pictureBox6.Top + pictureBox6.Height + 1;
            pictureBox7.Width = w;
            pictureBox7.Height = h;
            pictureBox8.Left = 1;
            pictureBox8.Top = pictureBox7.Top + pictureBox7.Height + 1;
            pictureBox8.Width = w;
            pictureBox8.Height = h;

            // The progress bar takes the rest of the toolbar to the right of Save, with a 3-pixel
            // gap.
            progressBar1.Width = panel1.Width - btnSave.Left - btnSave.Width - 5;
            progressBar1.Left = btnSave.Left + btnSave.Width + 3;
            progressBar1.Visible = false;
        }

        // 窗口尺寸变化事件，定位图形位置
        private void Form1_Resize(object sender, EventArgs e)
        {
            WindowResize();
            LocateImage();

            // The charts are redrawn once, when the 300 ms timer fires, instead of on every resize
            // event; timer1_Tick switches the timer off again.
            timer1.Interval = 300;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Holds the folder of the last opened picture; history.txt next to the executable keeps it
        /// between runs.
        /// </summary>
        private string oldPath = "";
        private void btnOpen_Click(object sender, EventArgs e)
        {
            string historyPath = Application.StartupPath + "/history.txt";
            if (File.Exists(historyPath))
            {
                oldPath = File.ReadAllText(historyPath, Encoding.UTF8);
                // A remembered folder that no longer exists is dropped, so the dialog falls back
                // to the startup folder.
                if (!Directory.Exists(oldPath)) oldPath = "";
            }

            if (oldPath.Length > 0)
            {
                openFileDialog1.InitialDirectory = oldPath;
            }
            else
            {
                openFileDialog1.InitialDirectory = Application.StartupPath;
            }
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string resultFile = openFileDialog1.FileName;

                FileInfo fileInfo = new FileInfo(resultFile);
                oldPath = fileInfo.Directory.FullName;
                File.WriteAllText(historyPath, oldPath, Encoding.UTF8);

                Cursor = Cursors.WaitCursor;

                // The old picture stays referenced until the new one has loaded, so a failed load
                // can restore it.
                PhotoInfo previousPhoto = photo;

                photo = new PhotoInfo(resultFile);

                LoadImage();
                // 图片未能装入：保留前一幅
                if (photo.Bytes == null) { photo = previousPhoto; LocateImage(); Cursor = Cursors.Default; return; }

                StatisticImage();

                // Only the first-stage buttons come on for a new picture; the later steps read
                // mirror_bytes, which a first stage must produce first.
                btnMagic.Enabled = true;
                btnBlack.Enabled = true;
                btnCarefully.Enabled = true;
                btnScattdots.Enabled = false;
                btnEnhancement.Enabled = false;
                btnBeautyful.Enabled = false;
                btnSave.Enabled = false;

                Cursor = Cursors.Default;

                // The old PhotoInfo is released only after the new picture is in place.
                if (previousPhoto != null) previousPhoto.Dispose();
                previousPhoto = null;
                webBrowser1.Visible = false;
                picSource.Visible = true;
                picResult.Visible = true;
            }
        }

        // 原始图片装入
        private void LoadImage()
        {
            try
            {
                // LocateImage switches picSource to StretchImage; the title shows the image's own
                // pixel dimensions.
                picSource.SizeMode = PictureBoxSizeMode.AutoSize;
                // Copies of the file's picture are shown, so the file is closed again and can be
                // saved over.
                using (var file = System.Drawing.Image.FromFile(photo.Filename))
                {
                    // Two separate Bitmap copies are made, so the source view and the result view
                    // never share one image.
                    picSource.Image = new Bitmap(file);

                    picResult.Image = new Bitmap(file);
                }

                // 图片规格显示
                this.Text = photo.Filename + "(" + picSource.Image.Width + "x" + picSource.Image.Height + ")";

                // LocateImage and StatisticImage read photo's size and bytes after this call, so
                // it must come first.
                photo.Bitmap2Array((Bitmap)picSource.Image);

                // 确定图形位置
                LocateImage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // 定位结果图
        private void LocateImage()
        {
            // Nothing is placed before a picture has been loaded.
            if (picSource.Image == null) return;
            double w1 = photo.Width;
            double h1 = photo.Height;

            // 装入原始图
            picSource.Left = 1;
            picSource.Top = 1;
            picSource.SizeMode = PictureBoxSizeMode.StretchImage;
            // Fits the source view to the panel height, and narrows it if two views side by side
            // would not fit. For example, a 1000x600 panel with a 3000x2000 picture gives 900 wide
            // at 600 high; 1800 exceeds 1000, so the width becomes 499 and the height 332.
            picSource.Height = panel4.Height;
            picSource.Width = (int)(picSource.Height * w1 / h1);
            if (picSource.Width * 2 > panel4.Width)
            {
                picSource.Width = (panel4.Width - 2) / 2;
                picSource.Height = (int)(picSource.Width * h1 / w1);
            }

            // 装入结果图
            picResult.Top = picSource.Top;
            // The result view sits directly right of the source view at the same size. This lets
            // ShowDrawRectangle map mouse positions from either view with the same scale.
            picResult.Left = picSource.Left + picSource.Width + 1;
            picResult.Width = picSource.Width;
            picResult.Height = picSource.Height;
            picResult.SizeMode = PictureBoxSizeMode.StretchImage;
            picResult.Visible = true;

            // 统计图
            picGraph.Top = 1;
            picGraph.Left = 1;
            // The chart boxes are sized to the picture's own width but stay hidden.
            picGraph.Width = photo.Width;
            picGraph.Height = 258;
            picGraph.Visible = false;

            // 灰度统计图
            picGray.Top = picGraph.Top + 260;
            picGray.Left = 1;
            picGray.Width = picGraph.Width;
            picGray.Height = picGraph.Height;
            picGray.Visible = false;

            picOriginal.Visible = true;
            picZoom.Visible = true;
        }

        // 柱状图建立
        private void StatisticImage()
        {
            try
            {
                // Resets the statistics for this picture's size before any pixel is added;
                // DrawAllCharts and Cloud read what is gathered here.
                StatisticHelper.Initialize(photo.Width, photo.Height);

                for (int y = 0; y < photo.Height; y++)
                {
                    for (int x = 0; x < photo.Width; x++)
                    {
                        // Each pixel is 3 bytes, so index p + 2 is red and p + 0 is blue.
                        int p = y * photo.Stride + x * 3;
                        byte r = photo.Bytes[p + 2];
                        byte g = photo.Bytes[p + 1];
                        byte b = photo.Bytes[p + 0];
                        // Every pixel is added twice, once with each flag value.
                        StatisticHelper.AppendGlobal(true, r, g, b);
                        StatisticHelper.AppendGlobal(false, r, g, b);
                    }
                }
                DrawAllCharts();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void DrawAllCharts()
        {
            // Called by the resize timer, which can fire before any picture is open.
            if (photo == null) return;

            // Items 0 to 6 are drawn into pictureBox2 to pictureBox8, each at that box's current
            // size.
            pictureBox2.Image = StatisticHelper.Items[0].Draw(pictureBox2.Width, pictureBox2.Height);

            pictureBox3.Image = StatisticHelper.Items[1].Draw(pictureBox3.Width, pictureBox3.Height);

            pictureBox4.Image = StatisticHelper.Items[2].Draw(pictureBox4.Width, pictureBox4.Height);

            pictureBox5.Image = StatisticHelper.Items[3].Draw(pictureBox5.Width, pictureBox5.Height);

            pictureBox6.Image = StatisticHelper.Items[4].Draw(pictureBox6.Width, pictureBox6.Height);

            pictureBox7.Image = StatisticHelper.Items[5].Draw(pictureBox7.Width, pictureBox7.Height);

            pictureBox8.Image = StatisticHelper.Items[6].Draw(pictureBox8.Width, pictureBox8.Height);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Proposes the source file's own name, so accepting it writes the result over the
            // original picture.
            saveFileDialog1.FileName = photo.Filename;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // A file is written only when its name ends in one of these suffixes, in either
                // case; any other name writes nothing.
                if (saveFileDialog1.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)) picResult.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                if (saveFileDialog1.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase)) picResult.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                if (saveFileDialog1.FileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) picResult.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Png);
                if (saveFileDialog1.FileName.EndsWith(".gif", StringComparison.OrdinalIgnoreCase)) picResult.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Gif);
                if (saveFileDialog1.FileName.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase)) picResult.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            DrawAllCharts();

            timer1.Enabled = false;
        }

        private void ShowDrawRectangle(int xx, int yy)
        {
            try
            {
                // Maps the mouse position from the stretched view to picture pixels. For example,
                // a 400-wide view of a 2000-pixel picture maps x = 100 to 500.
                int x = xx * photo.Width / picSource.Width;
                int y = yy * photo.Height / picSource.Height;

                // With 256-pixel magnifier boxes and zoom_scale 4, the sampled square is 64 pixels
                // wide, centered on the mouse. At x = 500 its left edge is 468. Only the top and
                // left edges are clamped at 0.
                int xx1 = x - picZoom.Width / zoom_scale / 2;
                if (xx1 < 0)
                {
                    xx1 = 0;
                }

                int yy1 = y - picZoom.Height / zoom_scale / 2;
                if (yy1 < 0)
                {
                    yy1 = 0;
                }
                Rectangle rectangle = new Rectangle(xx1, yy1, picZoom.Width / zoom_scale, picZoom.Height / zoom_scale);

                using (Graphics g = picOriginal.CreateGraphics())
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.Clear(System.Drawing.Color.White);
                    // The 64-pixel square of the source is stretched onto the whole 256-pixel box,
                    // which gives the fourfold enlargement.
                    g.DrawImage(picSource.Image, picOriginal.ClientRectangle, rectangle, GraphicsUnit.Pixel);

                    g.Flush();
                }
                using (Graphics g = picZoom.CreateGraphics())
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.Clear(System.Drawing.Color.White);
                    // The same square is taken from the result, so the two boxes show the same
                    // spot before and after processing.
                    g.DrawImage(picResult.Image, picZoom.ClientRectangle, rectangle, GraphicsUnit.Pixel);

                    g.Flush();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void picSource_MouseWheel(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Divisor of the magnifier box size: 4 turns a 256-pixel box into a 64-pixel sample.
        /// </summary>
        int zoom_scale = 4;
        Point mouse_at = new Point(0, 0);

        // 鼠标在图上移动，出现放大图像
        private void picSource_MouseMove(object sender, MouseEventArgs e)
        {
            if (photo == null) return;

            // Both views use this handler; a move to the position already drawn is skipped.
            if (mouse_at.X == e.X && mouse_at.Y == e.Y) return;

            ShowDrawRectangle(e.X, e.Y);

            mouse_at.X = e.X;
            mouse_at.Y = e.Y;
        }

        private void picSource_MouseLeave(object sender, EventArgs e)
        {
        }

        private void picSource_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void picSource_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void button4_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Treats a pixel as colored when any two channels differ by more than 32. For example,
        /// (200,150,150) counts because red minus green is 50, while (100,120,130) does not,
        /// because its largest difference is 30.
        /// </summary>
        bool IsColorPixel(byte r, byte g, byte b)
        {
            if (Math.Abs(r - g) > 32) return true;
            else if (Math.Abs(g - b) > 32) return true;
            else if (Math.Abs(b - r) > 32) return true;

            return false;
        }

        private void picSource_Click(object sender, EventArgs e)
        {
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        private void btnBeautyful_Click(object sender, EventArgs e)
        {
            // 图片柔化 
            ImageSoften(ref photo.mirror_bytes);
            // ImageSoften has changed mirror_bytes in place, so this rebuilds the view from those
            // bytes.
            picResult.Image = BitmapHelper.ToColorBitmap(photo.mirror_bytes, photo.Width, photo.Height);
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Removes the background line by line. From one row it finds the bright background level
        /// across the width, then lifts every pixel near that level toward white. The work runs on
        /// a copy, so photo.Bytes stays as loaded and another first stage can be run again from the
        /// original.
        /// </summary>
        private void btnMagic_Click(object sender, EventArgs e)
        {
            btnScattdots.Enabled = false;
            btnEnhancement.Enabled = false;
            btnBeautyful.Enabled = false;
            progressBar1.Visible = true;
            // The bar counts rows, so y is always below Maximum.
            progressBar1.Maximum = photo.Height;
            progressBar1.Value = 0;

            // Taller pictures share one background curve among more rows. For example, a height of
            // 2000 gives 8 rows per curve, and a height of 500 gives 1.
            int band = 16;
            if (photo.Height < 2400) band = 8;
            if (photo.Height < 1800) band = 4;
            if (photo.Height < 600) band = 1;

            Button btn_sender = (Button)sender;
            // band is set to 1 when the button's text equals this string.
            if (btn_sender.Text == "精雕细刻") band = 1;

            int delta = 16;
            // btnBlack, through its text, widens the range of pixels treated as background from 16
            // to 36 below the curve.
            if (btn_sender.Text == "超黑底灰") delta = 36;

            // 取一个副本进行处理
            byte[] data = (byte[])photo.Bytes.Clone();
            byte[] final;

            for (int y = 0; y < photo.Height; y += band)
            {
                progressBar1.Value = y;
                progressBar1.Refresh();

                // The curve is built from row y only, then applied to rows y to y + band - 1.
                List<PointF> gray_list = new List<PointF>();
                for (int x = 0; x < photo.Width; x++)
                {
                    int p = y * photo.Stride + x * 3;
                    gray_list.Add(new PointF(x, (float)ColorGrade.GrayFloat(photo.Bytes[p + 2], photo.Bytes[p + 1], photo.Bytes[p + 0])));
                }

                // 剥出云端点
                List<PointF> cloud_list = Cloud(gray_list);

                // 求出云端的平滑曲线
                List<PointF> cloud_smooth_list = PlainSmooth(64, cloud_list);

                // 以上述云端线为基础，重新剥离数据点
                List<PointF> cloud2_list = new List<PointF>();
                // Drops points more than 16 below the first smooth curve and keeps the rest for a
                // second, tighter fit.
                for (int i = 0; i < gray_list.Count; i++)
                {
                    PointF o = PixelAt(i, cloud_smooth_list);
                    if (gray_list[i].Y < o.Y - 16)
                    {
                        continue;
                    }
                    cloud2_list.Add(new PointF(gray_list[i].X, gray_list[i].Y));
                }

                // 再求出新云端的曲线
                List<PointF> cloud_smooth2_list = PlainSmooth(32, cloud2_list);

                // 再求出新云端的曲线
                List<PointF> cloud_smooth3_list = PlainSmooth(16, cloud_smooth2_list);

                // PixelAt fills in every column between the kept points, so the curve has one
                // value per x.
                List<PointF> cloud_eventual_list = new List<PointF>();
                for (int i = 0; i < photo.Width; i++)
                {
                    PointF o = PixelAt(i, cloud_smooth3_list);
                    cloud_eventual_list.Add(new PointF(i, o.Y));
                }

                // The last band can run past the picture's bottom; those rows are skipped.
                for (int j = 0; j < band; j++)
                {
                    if (j + y > photo.Height - 1)
                    {
                        break;
                    }
                    for (int i = 0; i < photo.Width; i++)
                    {
                        int p = (y + j) * photo.Stride + i * 3;
                        double gray = ColorGrade.GrayFloat(photo.Bytes[p + 2], photo.Bytes[p + 1], photo.Bytes[p + 0]);
                        // A pixel within delta below the curve is shifted up by the curve's gap to
                        // 255, and anything above 220 becomes pure white. For example, with the
                        // curve at 220 and delta 16, gray 200 stays 200. With delta 36 the same
                        // pixel becomes 200 + 35 = 235, which turns to 255. With the curve at 230,
                        // gray 195 becomes 220 and is kept.
                        if (gray >= cloud_eventual_list[i].Y - delta)
                        {
                            double o = gray + (255 - cloud_eventual_list[i].Y);
                            if (o > 220) o = 255;
                            data[p + 2] = data[p + 1] = data[p + 0] = (byte)o;
                        }
                        else
                        {
                            data[p + 2] = data[p + 1] = data[p + 0] = (byte)gray;
                        }
                    }
                }
            }

            // 特殊处理
            final = null;
            // For this button's text, colored pixels of the original, such as a stamp, get their
            // original colors back over the gray result.
            if (btn_sender.Text == "初心本色")
            {
                final = (byte[])data.Clone();
                for (int y=0;y<photo.Height;y++)
                {
                    for (int x=0;x<photo.Width;x++)
                    {
                        int p = y * photo.Stride + x * 3;
                        // The color test uses the loaded bytes, not the processed ones, because
                        // the processed copy is already gray.
                        if (IsColorPixel(photo.Bytes[p + 2], photo.Bytes[p + 1], photo.Bytes[p + 0]))
                        {
                            data[p + 2] = photo.Bytes[p + 2];
                            data[p + 1] = photo.Bytes[p + 1];
                            data[p + 0] = photo.Bytes[p + 0];
                        }
                        else
                        {
                            // The processed copy has equal channels, so its blue byte decides
                            // whether the pixel is white.
                            if (final[p]==255)
                            {
                                data[p + 2] = 255;
                                data[p + 1] = 255;
                                data[p + 0] = 255;
                            }
                            else
                            {
                                data[p + 2] = final[p + 2];
                                data[p + 1] = final[p + 1];
                                data[p + 0] = final[p + 0];
                            }
                        }
                    }
                }
            }

            // Later steps read photo.mirror_bytes, so the result is deposited before those buttons
            // are enabled.
            photo.Deposit(data);

            // 最终做出一个显示用的位图
            picResult.Left = picSource.Left + picSource.Width + 1;
            picResult.Top = picSource.Top;
            picResult.Width = picSource.Width;
            picResult.Height = picSource.Height;
            var previous = picResult.Image;
            picResult.Image = BitmapHelper.ToColorBitmap(data, photo.Width, photo.Height);
            // Disposes the replaced bitmap only when the result view really holds a new image.
            if (previous != picResult.Image) previous?.Dispose();
            picResult.SizeMode = PictureBoxSizeMode.StretchImage;
            picResult.Visible = true;

            // 收场
            progressBar1.Value = 0;
            progressBar1.Visible = false;

            label3.Visible = true;
            btnSave.Enabled = true;
            btnScattdots.Enabled = true;
            btnEnhancement.Enabled = true;
            btnBeautyful.Enabled = true;
        }

        // 消除图像中的麻点
        private void btnScattdots_Click(object sender, EventArgs e)
        {
            progressBar1.Visible = true;
            progressBar1.Maximum = photo.Height;
            progressBar1.Value = 0;

            // Windows are 9 pixels square; ClearScatteredDots takes their center as index 4.
            int band = 9;

            // 预处理，柔化后的数据用作消除脏点的依据
            byte[] src = (byte[])photo.mirror_bytes.Clone();
            // 取一个副本进行处理
            byte[] final = (byte[])src.Clone();
            // Windows start only where a full 9x9 square fits, so the last 9 rows and columns
            // never start one.
            for (int y = 0; y < photo.Height - band; y++)
            {
                progressBar1.Value = y;
                progressBar1.Refresh();

                for (int x = 0; x < photo.Width - band; x++)
                {
                    // Reads src, which this loop never changes, and writes final. Whitening one
                    // window therefore cannot change what the next window counts.
                    ClearScatteredDots(ref final, src, x, y, band);
                }
            }
            photo.Deposit(final);

            picResult.Image = BitmapHelper.ToColorBitmap(final, photo.Width, photo.Height);

            progressBar1.Value = 0;
            progressBar1.Visible = false;
        }

        /// <summary>
        /// Whitens the 3x3 center of a size-by-size window when the window holds at most 5 dark
        /// pixels and exactly one of them lies in the center three columns, counting every row.
        /// </summary>
        private void ClearScatteredDots(ref byte[] final, byte[] data, int x, int y, int size)
        {
            int all_black_count = 0;
            int center_belt_count = 0;
            // For size 9 the center is 4, so the center columns are 3, 4 and 5.
            int center = (size - 1) / 2;
            for (int j = 0; j < size; j++)
            {
                for (int i = 0; i < size; i++)
                {
                    if (y + j > photo.Height - 1)
                    {
                        continue;
                    }
                    if (x + i > photo.Width - 1)
                    {
                        continue;
                    }
                    int p1 = (y + j) * photo.Stride + (x + i) * 3;

                    // A pixel counts as dark when its red byte is 128 or less.
                    if (data[p1 + 2] > 128)
                    {
                        continue;
                    }
                    if (i >= (center - 1) && i <= (center + 1)) center_belt_count++;
                    all_black_count++;
                }
            }

            // For example, a single dark speck in column 4 plus up to 4 other dark pixels outside
            // columns 3 to 5 is cleared. A stroke crossing the window adds more than 5 dark pixels
            // and is kept.
            if (all_black_count <= 5 && center_belt_count == 1)
            {
                for (int j = center - 1; j <= center + 1; j++)
                {
                    for (int i = center - 1; i <= center + 1; i++)
                    {
                        if (y + j > photo.Height - 1)
                        {
                            continue;
                        }
                        if (x + i > photo.Width - 1)
                        {
                            continue;
                        }
                        int p = (y + j) * photo.Stride + (x + i) * 3;
                        final[p + 2] = final[p + 1] = final[p + 0] = 255;
                    }
                }
            }
        }

        private void DrawLines(Graphics g, Color color, List<PointF> list)
        {
            Pen p = new Pen(color, 1);
            for (int i = 0; i < list.Count - 1; i++)
            {
                // Y is measured up from the bottom of picGray, so larger values are drawn higher.
                g.DrawLine(p, new PointF(list[i].X, picGray.Height - list[i].Y), new PointF(list[i + 1].X, picGray.Height - list[i + 1].Y));
            }
        }

        // 云层湮没梯度轨迹计算
        private List<PointF> Cloud(List<PointF> list)
        {
            // Collects the bright peaks of one row's gray values, which are taken as background.
            // The threshold starts at the peak index of the first statistic and later follows the
            // recent peaks.
            double ground = StatisticHelper.Items[0].MaxIndexOf;        // 假定的底透明轨迹
            double total_2 = 0;     // 总水量

            List<PointF> cloud_list = new List<PointF>();
            // 扫描整个图像寻找峰点
            for (int i = 0; i < list.Count; i++)
            {
                // Values below 32 are never taken as background.
                if (list[i].Y < 32) continue;
                // A point more than 64 below either neighbor lies in a dip, such as a dark stroke,
                // and is skipped.
                if (i < list.Count - 1 && list[i].Y < list[i + 1].Y - 64) continue;
                if (i > 0 && list[i].Y < list[i - 1].Y - 64) continue;

                // From the eighth accepted peak on, the threshold becomes the mean of the last 32
                // accepted peaks, so it follows slow shading across the row.
                if (cloud_list.Count >= 8) ground = NearTrend(32, cloud_list);
                if (list[i].Y < ground - 32) continue;

                // 一个峰点
                cloud_list.Add(new PointF(list[i].X, list[i].Y));

                total_2 += list[i].Y;
            }

            return cloud_list;
        }

        // 寻找临近的趋势
        private double NearTrend(int number, List<PointF> list)
        {
            // Returns the mean Y of the last number entries, or of all entries when there are
            // fewer. An empty list gives 0 / 0.
            int count = 0;
            double altitude = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (i < list.Count - number) break;
                altitude += list[i].Y;
                count++;
            }
            return altitude / count;

        }

        // 平滑成型的轨迹
        private List<PointF> PlainSmooth(int radius, List<PointF> list)
        {
            // Moving average over list positions, not over X distance, so sparse points are
            // averaged with the same number of neighbors as dense ones. Each X is kept. For
            // example, radius 1 over Y values 10, 20, 60 gives 15, 30, 40.
            List<PointF> new_list = new List<PointF>();
            for (int i = 0; i < list.Count; i++)
            {
                double altitude = 0;
                double weight = 0;
                for (int x = i - radius; x <= i + radius; x++)
                {
                    if (x < 0) continue;
                    if (x >= list.Count) break;
                    altitude += list[x].Y;
                    weight++;
                }
                new_list.Add(new PointF(list[i].X, (float)(altitude / weight)));
            }
            return new_list;
        }

        // 高度优化的点序列
        private List<PointF> AltitudeSmooth(int radius, int direction, List<PointF> list)
        {
            // The starting level is the mean of the whole list; it is then changed inside the
            // loop, so each weight depends on the points visited before it.
            double ground = NearTrend(list.Count, list);     // 底透明轨迹
            List<PointF> new_list = new List<PointF>();
            for (int i = 0; i < list.Count; i++)
            {
                double altitude = 0;
                double weight = 0;
                for (int x = i - radius; x <= i + radius; x++)
                {
                    if (x < 0) continue;
                    if (x >= list.Count) break;
                    double o = 1;
                    if (direction > 0)
                    {
                        // 找最大衰减
                        if (ground < list[x].Y - 1)
                        {
                            ground = list[x].Y - ground;
                            o = Math.Pow(ground, 0.5);
                        }
                    }
                    if (direction < 0)
                    {
                        // 找最大衰减
                        if (ground > list[x].Y + 1)
                        {
                            ground -= list[x].Y ;
                            o = Math.Pow(ground, 0.5);
                        }
                    }
                    altitude += list[x].Y * o;
                    weight += o;
                }
                new_list.Add(new PointF(list[i].X, (float)(altitude / weight)));
            }
            return new_list;
        }

        // 一个点
        private PointF PixelAt(double x, List<PointF> list)
        {
            // An empty list gives 0 at every x; a single point gives its own Y everywhere.
            if (list.Count < 1) return new PointF((float)x, 0);
            for (int i = 0; i < list.Count - 1; i++)
            {
                // Interpolates on the first segment whose right end is not left of x. Values left
                // of the first point extend the first segment's slope. For example, between
                // (10,200) and (20,220), x = 15 gives 210.
                if (list[i + 1].X < x) continue;
                // 计算此点的值
                double y = list[i].Y + (x - list[i].X) * (list[i + 1].Y - list[i].Y) / (list[i + 1].X - list[i].X);
                return new PointF((float)x, (float)y);
            }
            // 最后一点之右沿用其值
            return new PointF((float)x, list[list.Count - 1].Y);
        }

        // 求标准差
        private double StandardDeviation(List<PointF> list)
        {
            // Population deviation, dividing by the count. For example, Y values 2,4,4,4,5,5,7,9
            // have mean 5 and deviation 2.
            if (list.Count < 1) return 0;
            double average = 0;
            foreach (PointF p in list)
            {
                average += p.Y;
            }
            average /= list.Count;

            double o = 0;
            foreach (PointF p in list)
            {
                o += (p.Y - average) * (p.Y - average);
            }
            return Math.Sqrt(o / list.Count);
        }

        // 求标准差
        private double StandardDeviation(int s, int e, List<PointF> list)
        {
            // Same calculation over positions s up to but not including e; s equal to e divides by
            // zero.
            if (list.Count < 1) return 0;
            double average = 0;
            for (int i = s; i < e; i++)
            {
                average += list[i].Y;
            }
            average /= (e - s);

            double o = 0;
            for (int i = s; i < e; i++)
            {
                o += (list[i].Y - average) * (list[i].Y - average);
            }
            return Math.Sqrt(o / (e-s));
        }

        /// <summary>
        /// Changes data in place. Channels below 128 shrink and the rest grow by degree percent,
        /// clamped to 0 to 255. With degree 10, 100 becomes 90, 200 becomes 220, and 240 becomes
        /// 255.
        /// </summary>
        private void ImageContrast(ref byte[] data, int degree)
        {
            for (int y = 0; y < photo.Height; y++)
            {
                for (int x = 0; x < photo.Width; x++)
                {
                    int p = y * photo.Stride + x * 3;
                    for (int i = 0; i < 3; i++)
                    {
                        double pixel = data[p + i];
                        if (pixel < 128) pixel = pixel * (100 - degree) / 100;
                        else pixel = pixel * (100 + degree) / 100;

                        pixel = Math.Max(0, Math.Min(255, pixel));
                        data[p + i] = (byte)pixel;
                    }
                }
            }
        }

        // 增强对比度
        private void btnEnhancement_Click(object sender, EventArgs e)
        {
            // Each click works on the already enhanced bytes, so the effect adds up: 200 becomes
            // 220, then 242.
            ImageContrast(ref photo.mirror_bytes, 10);
            picResult.Image = BitmapHelper.ToColorBitmap(photo.mirror_bytes, photo.Width, photo.Height);
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Blunts hard black-and-white edges in place by setting one side of each such pair to 220.
        /// Only the blue byte is compared, which is enough for the gray results of the first stage.
        /// The outermost rows and columns are never centers.
        /// </summary>
        private void ImageSoften(ref byte[] data)
        {
            int soften_count = 0;
            for (int y = 1; y < photo.Height - 1; y++)
            {
                for (int x = 1; x < photo.Width - 1; x++)
                {
                    int p1 = y * photo.Stride + x * 3;
                    // b1 is read once per center, so a center changed by this loop is still
                    // compared with its earlier value for the rest of its neighbors.
                    byte b1 = data[p1];
                    for (int j = -1; j <= 1; j++)
                    {
                        for (int i = -1; i <= 1; i++)
                        {
                            if (i == 0 && j == 0) continue;
                            int p2 = (y + j) * photo.Stride + (x + i) * 3;
                            byte b2 = data[p2];
                            // A white center next to a black neighbor is dimmed, and a white
                            // neighbor of a black center is dimmed. Because data is changed in
                            // place, later centers see these 220 values.
                            if (b1 > 250 && b2 < 32)
                            {
                                data[p1 + 2] = data[p1 + 1] = data[p1 + 0] = 220;
                                soften_count++;
                            }
                            else if (b1 < 32 && b2 > 250)
                            {
                                data[p2 + 2] = data[p2 + 1] = data[p2 + 0] = 220;
                                soften_count++;
                            }
                        }
                    }
                }
            }

            // 统计是否已经软化光滑
            if (soften_count == 0)
            {
                // No pixel pair qualified, so the picture was left unchanged.
                MessageBox.Show("无需多次柔化!");
            }
        }


        private void button1_Click(object sender, EventArgs e)
        {
        }
    }
}
