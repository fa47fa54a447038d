/*
 * UI tests that drive the WinForms Form1 through reflection. Open draws a test page, saves it as
 * PNG and shows a new form. It puts a PhotoInfo for that file into the form's photo field, runs
 * LoadImage and StatisticImage, and enables the three main-pass buttons. Tests then click buttons
 * and read the outcome from photo.mirror_bytes, the displayed bitmaps or the screen. AcceptDialogs
 * answers any dialog that opens. Each test works in its own temporary folder, removed on Dispose
 * after the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WatermarkRemover;
using Xunit;

// Form1 and the Legal.Image helpers keep static state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Legal.Tests
{
    // Drives the 《原本》 window itself; the README's test command gives it a display (Xvfb).
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named folder for each test, since xUnit creates a new instance of the class
        /// for every test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "form1tests-" + Guid.NewGuid().ToString("N"));
        private Form1 form;

        public Form1Tests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// The form is disposed first, then the folder is deleted with everything in it.
        /// </summary>
        public void Dispose()
        {
            if (form != null) form.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads a private instance field of the current form by name; a misspelt name yields a
        /// null FieldInfo and a NullReferenceException.
        /// </summary>
        private T Field<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Invokes a private instance method; an exception thrown inside it arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        private void Call(string name, params object[] args)
        {
            typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        /// <summary>
        /// Re-read on every use, so it always gives the photo of the current form.
        /// </summary>
        private PhotoInfo Photo { get { return Field<PhotoInfo>("photo"); } }

        // Draws a page with the given paint, saves it as PNG and opens it the way btnOpen_Click
        // does once its dialog has returned the file.
        private void Open(int width, int height, Action<Graphics> paint)
        {
            // The same name on every call, so a second Open in one test overwrites the first page.
            string file = Path.Combine(dir, "page.png");
            // 24 bits per pixel, the three-byte layout that the offsets in Result assume.
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bmp)) paint(g);
                bmp.Save(file, ImageFormat.Png);
            }
            form = new Form1();
            // Show and DoEvents let the form create its handle and lay itself out before an image
            // is loaded.
            form.Show();
            Application.DoEvents();
            // The open dialog is skipped by writing the photo field directly with the saved file.
            typeof(Form1).GetField("photo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new PhotoInfo(file));
            Call("LoadImage");
            Call("StatisticImage");
            // These buttons start disabled, as the start test shows, so they are enabled here for
            // the tests to click.
            Field<Button>("btnMagic").Enabled = true;
            Field<Button>("btnBlack").Enabled = true;
            Field<Button>("btnCarefully").Enabled = true;
        }

        private void Click(string button)
        {
            // PerformClick raises Click only on a visible, enabled button; the handler finishes
            // before it returns, so results are ready afterwards.
            Field<Button>(button).PerformClick();
        }

        // Runs the action while every dialog that opens is answered with its accept button;
        // returns the dialogs' types with their texts.
        private List<string> AcceptDialogs(Action action)
        {
            var seen = new List<string>();
            // A WinForms timer ticks through the UI message loop, which keeps running under a
            // modal dialog, so it reaches dialogs that the action opens and waits on.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Copied into an ArrayList first, because closing a form changes OpenForms while
                // the loop runs.
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    if (f == form) continue;
                    // Every open form other than the one under test is recorded by its type name
                    // and private string fields, which hold its texts. It is then accepted, or
                    // closed when it has no AcceptButton.
                    var texts = f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f));
                    seen.Add(f.GetType().Name + ":" + string.Join("|", texts));
                    if (f.AcceptButton != null) f.AcceptButton.PerformClick(); else f.Close();
                }
            };
            timer.Start();
            // Stopped in finally, so a failing action leaves no timer ticking into the next test.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        private Color Result(int x, int y)
        {
            PhotoInfo p = Photo;
            // The form's layout is rows of Stride bytes with three bytes per pixel, and the byte
            // at i+2 is taken as red.
            int i = y * p.Stride + x * 3;
            return Color.FromArgb(p.mirror_bytes[i + 2], p.mirror_bytes[i + 1], p.mirror_bytes[i]);
        }

        private static void GreyPageWithText(Graphics g)
        {
            // Paper of grey 200 with a black T. The bar is 20×3 at (20, 20). The stem covers x
            // 28–30 and y 20–39, so (29, 30) and (25, 21) are both black.
            g.Clear(Color.FromArgb(200, 200, 200));
            g.FillRectangle(Brushes.Black, 20, 20, 20, 3);
            g.FillRectangle(Brushes.Black, 28, 20, 3, 20);
        }

        [Fact]
        public void Start_OpensWithToolbarAndOnlyOpenEnabled()
        {
            // A form with no image loaded: of the buttons checked, only Open can be clicked.
            form = new Form1();
            form.Show();
            Application.DoEvents();
            Assert.Equal(DockStyle.Top, Field<Panel>("panel1").Dock);
            Assert.True(Field<WebBrowser>("webBrowser1").Visible);
            Assert.True(Field<Button>("btnOpen").Enabled);
            Assert.False(Field<Button>("btnMagic").Enabled);
            Assert.False(Field<Button>("btnSave").Enabled);
        }

        [Fact]
        public void Open_ShowsImageSizeAndDrawsTheSevenCharts()
        {
            Open(61, 40, GreyPageWithText);
            // The title ends with the file name and its size, 61 by 40.
            Assert.EndsWith("page.png(61x40)", form.Text);
            Assert.Equal(61, Photo.Width);
            // 61 pixels × 3 bytes is 183, which rounds up to the next multiple of 4, 184; an odd
            // width therefore leaves one padding byte per row.
            Assert.Equal(184, Photo.Stride);
            // pictureBox2 through pictureBox8, the seven charts.
            for (int i = 2; i <= 8; i++)
                Assert.NotNull(Field<PictureBox>("pictureBox" + i).Image);
            Assert.True(Field<PictureBox>("picResult").Visible);
        }

        [Fact]
        public void Magic_LiftsGreyPaperToWhiteAndKeepsTextDark_OnOddWidth()
        {
            Open(61, 40, GreyPageWithText);
            Click("btnMagic");
            // Paper at (5, 5) and the far corner (60, 39) turn pure white, while the stem pixel
            // (29, 30) stays black.
            Assert.Equal(Color.FromArgb(255, 255, 255), Result(5, 5));
            Assert.Equal(Color.FromArgb(255, 255, 255), Result(60, 39));
            Assert.Equal(Color.FromArgb(0, 0, 0), Result(29, 30));
            // The shown result is the same picture, row for row, at an odd width.
            var shown = (Bitmap)Field<PictureBox>("picResult").Image;
            // GetPixel includes alpha, hence the leading 255.
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), shown.GetPixel(29, 30));
            Assert.Equal(Color.FromArgb(255, 255, 255, 255), shown.GetPixel(60, 39));
            // A finished main pass enables the scatter-dot pass and saving.
            Assert.True(Field<Button>("btnScattdots").Enabled);
            Assert.True(Field<Button>("btnSave").Enabled);
        }

        [Fact]
        public void Black_LiftsADarkerGreyThanMagic()
        {
            Action<Graphics> page = g =>
            {
                GreyPageWithText(g);
                // A strip of grey 175, two pixels wide, at x 50–51 and y 5–34, darker than the
                // paper.
                g.FillRectangle(new SolidBrush(Color.FromArgb(175, 175, 175)), 50, 5, 2, 30);
            };
            Open(61, 40, page);
            Click("btnMagic");
            // Magic leaves the strip near 175; after a fresh open, Black lifts it to 255 and still
            // keeps the text at 0.
            Assert.InRange(Result(50, 10).R, 170, 180);
            // The first form is disposed so the second pass starts on a new form and a freshly
            // saved page.
            form.Dispose();
            Open(61, 40, page);
            Click("btnBlack");
            Assert.Equal(255, Result(50, 10).R);
            Assert.Equal(0, Result(29, 30).R);
        }

        [Fact]
        public void Carefully_KeepsARedStampWhileMagicTurnsItGrey()
        {
            Action<Graphics> page = g =>
            {
                GreyPageWithText(g);
                // A 6×6 red square at (45, 10), so (47, 12) lies inside it.
                g.FillRectangle(new SolidBrush(Color.FromArgb(220, 30, 30)), 45, 10, 6, 6);
            };
            Open(61, 40, page);
            Click("btnCarefully");
            // Carefully keeps the stamp's exact colour while whitening the paper; Magic on the
            // same page turns it into a grey with equal R, G and B.
            Assert.Equal(Color.FromArgb(220, 30, 30), Result(47, 12));
            Assert.Equal(Color.FromArgb(255, 255, 255), Result(5, 5));
            form.Dispose();
            Open(61, 40, page);
            Click("btnMagic");
            Color c = Result(47, 12);
            Assert.True(c.R == c.G && c.G == c.B);
        }

        [Fact]
        public void Scattdots_AfterAMainPassRemovesAnIsolatedSpeckButKeepsText()
        {
            Open(61, 40, g =>
            {
                GreyPageWithText(g);
                // A lone black pixel at (50, 10), away from the T.
                g.FillRectangle(Brushes.Black, 50, 10, 1, 1);
            });
            Click("btnMagic");
            // Magic alone keeps the speck black; Scattdots then whitens it, while both strokes of
            // the T stay black.
            Assert.Equal(0, Result(50, 10).R);
            Click("btnScattdots");
            Assert.Equal(255, Result(50, 10).R);
            Assert.Equal(0, Result(29, 30).R);
            Assert.Equal(0, Result(25, 21).R);
        }

        [Fact]
        public void Enhancement_DarkensBelow128AndLightensTheRestByTenPercent()
        {
            // An even width of 60 gives a stride of exactly 180, with no row padding.
            Open(60, 40, g =>
            {
                g.Clear(Color.White);
                g.FillRectangle(new SolidBrush(Color.FromArgb(100, 100, 100)), 10, 10, 10, 10);
                g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 30, 10, 10, 10);
            });
            Click("btnMagic");
            // Magic leaves both squares unchanged on a white page. Each enhancement then scales
            // values below 128 by 0.9 and the rest by 1.1: 100 becomes 90, then 81, and 200
            // becomes 220.
            Assert.Equal(100, Result(15, 15).R);
            Assert.Equal(200, Result(35, 15).R);
            Click("btnEnhancement");
            Assert.Equal(90, Result(15, 15).R);
            Assert.Equal(220, Result(35, 15).R);
            Click("btnEnhancement");
            Assert.Equal(81, Result(15, 15).R);
            // The displayed bitmap still matches mirror_bytes after the second enhancement.
            Assert.Equal(Color.FromArgb(255, 81, 81, 81), ((Bitmap)Field<PictureBox>("picResult").Image).GetPixel(15, 15));
        }

        [Fact]
        public void Beautyful_SoftensHardEdgesThenSaysNothingIsLeft()
        {
            Open(61, 40, g =>
            {
                g.Clear(Color.White);
                // A black 10×10 square over x 20–29 and y 10–19; (19, 15) is the white pixel just
                // left of its edge.
                g.FillRectangle(Brushes.Black, 20, 10, 10, 10);
            });
            Click("btnMagic");
            Assert.Equal(255, Result(19, 15).R);
            // The first pass drops the edge neighbour from 255 to 220, keeps the inside at 0 and
            // opens no dialog.
            List<string> first = AcceptDialogs(() => Click("btnBeautyful"));
            Assert.Equal(220, Result(19, 15).R);
            Assert.Equal(0, Result(25, 15).R);
            Assert.Empty(first);
            // A second pass opens a dialog whose text says that repeated softening is not needed.
            List<string> second = AcceptDialogs(() => Click("btnBeautyful"));
            Assert.Contains(second, s => s.Contains("无需多次柔化!"));
        }

        [Fact]
        public void Save_WritesTheResultInTheFormatOfTheExtension()
        {
            Open(61, 40, GreyPageWithText);
            Click("btnMagic");
            // The save dialog proposes the opened file's name; it is moved away so that no
            // overwrite question comes up.
            File.Delete(Photo.Filename);
            // AcceptDialogs accepts the save dialog; the written file is then read back to check
            // its format and pixels.
            AcceptDialogs(() => Click("btnSave"));
            using (var saved = new Bitmap(Photo.Filename))
            {
                Assert.Equal(ImageFormat.Png, saved.RawFormat);
                Assert.Equal(Color.FromArgb(255, 0, 0, 0), saved.GetPixel(29, 30));
                Assert.Equal(Color.FromArgb(255, 255, 255, 255), saved.GetPixel(5, 5));
            }
            // A name with an upper-case extension, as a camera gives it, is written too.
            Photo.Filename = Path.Combine(dir, "PAGE.PNG");
            // The same accepted save, now to a name with an upper-case extension, must still come
            // out as PNG.
            AcceptDialogs(() => Click("btnSave"));
            using (var saved = new Bitmap(Photo.Filename))
                Assert.Equal(ImageFormat.Png, saved.RawFormat);
        }

        [Fact]
        public void MouseMove_MagnifiesTheSameSpotOfSourceAndResult()
        {
            Open(61, 40, GreyPageWithText);
            Click("btnMagic");
            var source = Field<PictureBox>("picSource");
            var original = Field<PictureBox>("picOriginal");
            var zoom = Field<PictureBox>("picZoom");
            Application.DoEvents();
            // The spot under (5, 5) of the picture: grey paper in the source, white in the result.
            Call("picSource_MouseMove", source, new MouseEventArgs(MouseButtons.None, 0, 5 * source.Width / 61, 5 * source.Height / 40, 0));
            // Point (128, 20) of each magnifier shows that spot: grey 200 from the source and
            // white 255 from the result.
            Assert.Equal(Color.FromArgb(200, 200, 200), ScreenPixel(original, 128, 20));
            Assert.Equal(Color.FromArgb(255, 255, 255), ScreenPixel(zoom, 128, 20));
        }

        /// <summary>
        /// Reads what is actually drawn on screen at a control point, not the control's Image, and
        /// drops alpha so the result compares with FromArgb(r, g, b).
        /// </summary>
        private static Color ScreenPixel(Control control, int x, int y)
        {
            using (var bmp = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                Color c = bmp.GetPixel(0, 0);
                return Color.FromArgb(c.R, c.G, c.B);
            }
        }

        [Fact]
        public void Resize_LaysOutAgainAndRedrawsTheChartsOnceByTheTimer()
        {
            Open(61, 40, GreyPageWithText);
            var chart = Field<PictureBox>("pictureBox2");
            System.Drawing.Image before = chart.Image;
            // The window is set to Normal so that the new Size applies to it as shown.
            form.WindowState = FormWindowState.Normal;
            form.Size = new Size(900, 700);
            Application.DoEvents();
            var timer = Field<Timer>("timer1");
            // The resize starts timer1 instead of redrawing the charts at once.
            Assert.True(timer.Enabled);
            var source = Field<PictureBox>("picSource");
            // The layout puts picResult one pixel to the right of picSource.
            Assert.Equal(source.Left + source.Width + 1, Field<PictureBox>("picResult").Left);
            // Pumps messages until the timer has stopped itself, for at most five seconds; the
            // chart must then hold a new Image object.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (timer.Enabled && DateTime.Now < end) Application.DoEvents();
            Assert.False(timer.Enabled);
            Assert.NotSame(before, chart.Image);
        }

        [Theory]
        // 599 rows give one-row bands; 601 rows give four-row bands, whose last band starts on
        // the last row and stops at the bottom edge.
        [InlineData(599, 255)]
        [InlineData(601, 150)]
        public void Magic_BandHeightFollowsImageHeight(int height, int expectedRow1)
        {
            // Every fourth row is light paper (200); the rows between are darker (150), so a row
            // is only lifted when its own band curve is computed from it.
            Open(20, height, g =>
            {
                g.Clear(Color.FromArgb(150, 150, 150));
                // Rows 0, 4, 8 and so on are 200, and all others are 150, so row 1 starts at 150.
                for (int y = 0; y < height; y += 4) g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 0, y, 20, 1);
            });
            Click("btnMagic");
            // Row 1 shows the band height: with 599 rows it is lifted to 255, and with 601 rows it
            // stays at 150. The top and bottom rows are lifted in both cases.
            Assert.Equal(expectedRow1, Result(10, 1).R);
            Assert.Equal(255, Result(10, 0).R);
            Assert.Equal(255, Result(10, height - 1).R);
        }
    }
}
