/*
 * Tests the image helpers end to end. Bitmap2Array flattens a page into rows of three bytes per
 * pixel and sets the static BitmapHelper.Stride, which the kernel calls then take along with the
 * array. ClipRegion keeps its sides in static fields between Find calls. StatisticHelper's global
 * Items and per-tile Matrix are rebuilt by Initialize and filled by AppendGlobal or AppendGrid.
 * Each test reads Stride only after Bitmap2Array, and appends only after Initialize, because those
 * calls reset the shared state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Legal.Image;
using Xunit;

namespace Legal.Tests
{
    public class ImageTests
    {
        /// <summary>
        /// Disposes the Graphics before returning the bitmap so the painting is complete; the
        /// caller owns and disposes the bitmap.
        /// </summary>
        private static Bitmap Page(int width, int height, Action<Graphics> paint)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(bmp)) paint(g);
            return bmp;
        }

        /// <summary>
        /// Reads the first of a pixel's three bytes, which is blue in GDI+ 24-bit data. For
        /// example, stride 300, x 10, y 50 gives index 15030. The tests only use it where the three
        /// bytes are equal or only blue matters.
        /// </summary>
        private static byte At(byte[] bytes, int stride, int x, int y)
        {
            return bytes[y * stride + x * 3];
        }

        [Fact]
        public void BitmapArray_RoundTripKeepsEveryPixelAtOddWidth()
        {
            var colours = new[] { Color.Red, Color.Lime, Color.Blue, Color.White, Color.FromArgb(10, 20, 30) };
            // Five pixels at three bytes each make 15 bytes, so this odd width forces row padding.
            using (var bmp = new Bitmap(5, 3, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < 3; y++)
                    for (int x = 0; x < 5; x++)
                        bmp.SetPixel(x, y, colours[(x + y) % 5]);
                byte[] bytes = BitmapHelper.Bitmap2Array(bmp);
                // 15 bytes rounded up to a multiple of four gives a stride of 16, so three rows
                // take 48 bytes. All colours are opaque, so nothing is lost through the 24-bit
                // array.
                Assert.Equal(16, BitmapHelper.Stride);
                Assert.Equal(16 * 3, bytes.Length);
                Bitmap back = BitmapHelper.ToColorBitmap(bytes, 5, 3);
                for (int y = 0; y < 3; y++)
                    for (int x = 0; x < 5; x++)
                        Assert.Equal(colours[(x + y) % 5].ToArgb(), back.GetPixel(x, y).ToArgb());
            }
        }

        [Fact]
        public void Rotations_TurnTheImageAndSizeTheCanvas()
        {
            // The only black is a 10x10 square at the top-left, so where it lands shows how each
            // rotation turned the page.
            using (var bmp = Page(100, 50, g => { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 0, 0, 10, 10); }))
            {
                Bitmap r = BitmapTransform.RotateImg(bmp, 90);
                // The swapped size may be off by one pixel either way, so the test checks a range
                // and not an exact size.
                Assert.InRange(r.Width, 49, 51);
                Assert.InRange(r.Height, 99, 101);
                // The black corner turns from top-left to top-right.
                Assert.Equal(Color.Black.ToArgb(), r.GetPixel(r.Width - 5, 5).ToArgb());

                // A half turn keeps the 100x50 canvas, and the black square moves to the
                // bottom-right at (95, 45).
                Bitmap r2 = BitmapTransform.RotateImg2(bmp, 180);
                Assert.Equal(new Size(100, 50), r2.Size);
                Assert.Equal(Color.Black.ToArgb(), r2.GetPixel(95, 45).ToArgb());
                // A quarter turn back about the image's own centre fills the 50x100 box, whose
                // top half the result keeps.
                r2 = BitmapTransform.RotateImg2(bmp, 90);
                // (45, 25) is covered by the white page, while (55, 25) is left with alpha 0.
                Assert.Equal(Color.White.ToArgb(), r2.GetPixel(45, 25).ToArgb());
                Assert.Equal(0, r2.GetPixel(55, 25).A);

                // With a fill colour, the canvas is two pixels larger in each direction than
                // RotateImg's range, and the black corner sits one pixel further in.
                Bitmap r3 = BitmapTransform.Rotate(bmp, 90, Color.Red);
                Assert.InRange(r3.Width, 51, 53);
                Assert.InRange(r3.Height, 101, 103);
                Assert.Equal(Color.Black.ToArgb(), r3.GetPixel(r3.Width - 6, 6).ToArgb());
            }
            // An indexed source is turned on a 32-bit canvas.
            using (var indexed = new Bitmap(20, 10, PixelFormat.Format8bppIndexed))
            {
                // A Graphics cannot draw on an indexed bitmap, and this result is a 32-bit ARGB
                // bitmap whose uncovered corner carries the fill colour.
                Bitmap r4 = BitmapTransform.Rotate(indexed, 90, Color.Red);
                Assert.Equal(PixelFormat.Format32bppArgb, r4.PixelFormat);
                Assert.Equal(Color.Red.ToArgb(), r4.GetPixel(0, 0).ToArgb());
            }
        }

        [Fact]
        public void ClipRegion_ClickInTheLeftFifthWhitensThatSide()
        {
            // The arguments are a 100x100 page clicked at (10, 50). 10 is below a fifth of the
            // width, so only Left takes the click's x, and the other sides stay -1.
            ClipRegion.Find(100, 100, 10, 50);
            Assert.Equal(10, ClipRegion.Left);
            Assert.Equal(-1, ClipRegion.Right);
            Assert.Equal(-1, ClipRegion.Top);
            Assert.Equal(-1, ClipRegion.Bottom);
            Assert.True(ClipRegion.InRegion);
            using (var bmp = Page(100, 100, g => g.Clear(Color.Black)))
            {
                byte[] bytes = BitmapHelper.Bitmap2Array(bmp);
                // Stride 300 is 100 * 3, which is already a multiple of four.
                byte[] clipped = RemoverKernal.OperationClip(bytes, 300, 100, 100, ClipRegion.LeftTop, ClipRegion.RightBottom);
                // Column 10 is whitened but column 11 stays black. The source array stays black,
                // so the result is a separate array.
                Assert.Equal(255, At(clipped, 300, 10, 50));
                Assert.Equal(0, At(clipped, 300, 11, 50));
                Assert.Equal(0, At(bytes, 300, 10, 50));
            }
            // A click in the top fifth sets only Top; a click in the middle sets nothing.
            ClipRegion.Find(100, 100, 50, 5);
            // A y of 5 is in the top fifth, so only Top is set, and Left returns to -1 from the
            // previous call.
            Assert.Equal(5, ClipRegion.Top);
            Assert.Equal(-1, ClipRegion.Left);
            ClipRegion.Find(100, 100, 50, 50);
            Assert.False(ClipRegion.InRegion);
        }

        [Fact]
        public void Kernels_CrossEraserAndGrids()
        {
            // 7 * 3 = 21 bytes, padded to a stride of 24.
            using (var bmp = Page(7, 5, g => g.Clear(Color.White)))
            {
                byte[] bytes = BitmapHelper.Bitmap2Array(bmp);
                int stride = BitmapHelper.Stride;
                byte[] cross = RemoverKernal.OperationCross(bytes, stride, 7, 5, 2, 3);
                // The cross is at column 2 and row 3. Row 3 is red (bytes 0, 0, 255 in BGR order)
                // out to the last column. Column 2 has a zero blue byte at the top, while column 3
                // stays white.
                Assert.Equal(new byte[] { 0, 0, 255 }, new[] { cross[3 * stride + 6 * 3], cross[3 * stride + 6 * 3 + 1], cross[3 * stride + 6 * 3 + 2] });
                Assert.Equal(0, At(cross, stride, 2, 0));
                Assert.Equal(255, At(cross, stride, 3, 0));

                // This uses the returned array as an all-black input of the same layout. Zeroing
                // it leaves bytes white, and the grid checks below rely on that.
                byte[] dark = RemoverKernal.OperationCross(bytes, stride, 7, 5, -1, -1);
                for (int i = 0; i < dark.Length; i++) dark[i] = 0;
                // Erasing at (3, 2) with size 1 whitens the pixels straight above and to the right
                // of it, but not the diagonal (4, 3).
                byte[] erased = RemoverKernal.OperationEraser(dark, stride, 7, 5, 3, 2, 1);
                Assert.Equal(255, At(erased, stride, 3, 1));
                Assert.Equal(255, At(erased, stride, 4, 2));
                Assert.Equal(0, At(erased, stride, 4, 3));

                // Row 3 and column 5 turn black, while the pixel where they cross stays white, and
                // a second call gives the input back. The lines toggle pixels, so the crossing is
                // flipped twice.
                byte[] grid = RemoverKernal.DrawGrids(bytes, stride, 7, 5);
                Assert.Equal(0, At(grid, stride, 0, 3));
                Assert.Equal(0, At(grid, stride, 5, 0));
                Assert.Equal(255, At(grid, stride, 5, 3));
                Assert.Equal(bytes, RemoverKernal.DrawGrids(grid, stride, 7, 5));
            }
        }

        // Builds the tile statistics of a page the way a caller does before Execute.
        private static byte[] Tiles(Bitmap bmp, out int stride)
        {
            byte[] bytes = BitmapHelper.Bitmap2Array(bmp);
            stride = BitmapHelper.Stride;
            StatisticHelper.Initialize(bmp.Width, bmp.Height);
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    int p = y * stride + x * 3;
                    // Passes the bytes in reverse storage order, red then green then blue.
                    StatisticHelper.AppendGrid(bmp.Width, bmp.Height, x, y, true, bytes[p + 2], bytes[p + 1], bytes[p]);
                }
            return bytes;
        }

        [Fact]
        public void Execute_WhitensPixelsLighterThanTheTileCutOffAndKeepsDarkOnes()
        {
            // 130 pixels wide: one whole tile and a 2-pixel edge tile.
            using (var bmp = Page(130, 40, g =>
            {
                // The background is gray 200 and a band of gray 30 lies inside the first tile, so
                // one cut-off must lie between them.
                g.Clear(Color.FromArgb(200, 200, 200));
                g.FillRectangle(new SolidBrush(Color.FromArgb(30, 30, 30)), 10, 10, 100, 5);
            }))
            {
                int stride;
                byte[] bytes = Tiles(bmp, out stride);
                // Two tiles across and one down, with 7 statistics per tile (one grey and six
                // colour classes), give 14 entries.
                Assert.Equal(2 * 7, StatisticHelper.Matrix.Count);
                // The last pixel falls in the second tile, whose statistics start at 1 * 7 = 7.
                Assert.Equal(7, StatisticHelper.GridIndex(130, 40, 129, 39));
                int cut = StatisticHelper.Matrix[0].ClipGray;
                // A cut-off from 31 to 199 whitens the 200 background and keeps the 30 band.
                Assert.InRange(cut, 31, 199);
                byte[] result = RemoverKernal.Execute(bytes, stride, 130, 40);
                Assert.Equal(255, At(result, stride, 0, 0));
                Assert.Equal(255, At(result, stride, 129, 39));
                Assert.Equal(30, At(result, stride, 50, 12));
                // Edge tiles learn their real size.
                Assert.Equal(2, StatisticHelper.Matrix[7].Width);
                Assert.Equal(40, StatisticHelper.Matrix[7].Height);
                Assert.Equal(40, StatisticHelper.Matrix[0].Height);
            }
        }

        [Fact]
        public void ClipGray_FindsTheFootOfThePeakOrFallsBack()
        {
            var peak = new StatisticInfo();
            for (int i = 0; i < 1000; i++) peak.Append(200, 0);
            for (int i = 0; i < 100; i++) peak.Append(50, 0);
            // The cut-off is one level below the lone peak at 200.
            Assert.Equal(199, peak.ClipGray);

            // A flat histogram has no foot: a sparse tile gives LimitMin, a full one the negative
            // level of its darkest 5%.
            var sparse = new StatisticInfo();
            for (int v = 32; v <= 224; v++) sparse.Append((byte)v, 0);
            Assert.Equal(ColorGrade.LimitMin, sparse.ClipGray);
            var full = new StatisticInfo();
            for (int v = 32; v <= 224; v++)
                for (int i = 0; i < 100; i++) full.Append((byte)v, 0);
            // 193 levels of 100 each give 19300 pixels, and 5% of that is 965. The running count
            // first passes 965 after the ten levels 32..41, giving -41.
            Assert.Equal(-41, full.ClipGray);
        }

        [Fact]
        public void Statistics_GlobalHistogramsAndTheirMeasures()
        {
            // Tiles of up to 128 pixels need 3 across 300 and 2 down 200, so there are 6 tiles
            // with 7 entries each.
            StatisticHelper.Initialize(300, 200);
            Assert.Equal(7, StatisticHelper.Items.Count);
            Assert.Equal(3 * 2 * 7, StatisticHelper.Matrix.Count);
            for (int i = 0; i < 900; i++) StatisticHelper.AppendGlobal(true, 200, 200, 200);
            for (int i = 0; i < 100; i++) StatisticHelper.AppendGlobal(true, 20, 20, 20);
            // Calls with false go to the colour class of the pixel (red here) and not to the grey
            // histogram.
            for (int i = 0; i < 100; i++) StatisticHelper.AppendGlobal(false, 220, 30, 30);
            StatisticInfo gray = StatisticHelper.Items[0];
            // The most frequent level is 200. Left and Right are the lowest and highest levels
            // that are used.
            Assert.Equal(200, gray.MaxIndexOf);
            Assert.Equal(1000, gray.SumCount);
            Assert.Equal(20, gray.Left);
            Assert.Equal(200, gray.Right);
            StatisticInfo red = StatisticHelper.Items[1];
            Assert.Equal(100, red.SumCount);
            Assert.Equal(100, red.SumOffset);
            Assert.Equal(0, StatisticHelper.Items[2].SumCount);

            // 100 coloured pixels lie within 0.5% to 5% of a 100x100 image but not of this one.
            Assert.Equal(-1, StatisticHelper.GridColorClip);
            // 100 coloured pixels are about 0.17% of 60000, under 0.5%, but 1% of 10000.
            Assert.False(StatisticHelper.GoodOffset(300, 200));
            Assert.True(StatisticHelper.GoodOffset(100, 100));

            // Level 100 is empty and gives 1, while the peak level 200 and the out-of-range level
            // 256 give -1.
            Assert.Equal(1, gray.IsGoodPoint(100));
            Assert.Equal(-1, gray.IsGoodPoint(200));
            Assert.Equal(-1, gray.IsGoodPoint(256));

            int firstGray;
            List<Point> tops = gray.TopPoints(out firstGray);
            // The peaks are reported at 16 and 208, not at the exact levels 20 and 200.
            Assert.Equal(new[] { 16, 208 }, tops.ConvertAll(p => p.X));
            // No valley between the peaks: 16 below the first peak.
            Assert.Equal(0, firstGray);

            using (Bitmap chart = gray.Draw(256, 60))
            {
                // Column 0 is black at mid-height, and column 200 near the bottom takes that grey
                // level as its colour. A width of 11 gives no chart.
                Assert.Equal(Color.Black.ToArgb(), chart.GetPixel(0, 30).ToArgb());
                Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), chart.GetPixel(200, 55).ToArgb());
            }
            Assert.Null(gray.Draw(11, 60));

            StatisticHelper.Initialize(100, 100);
            for (int i = 0; i < 100; i++) StatisticHelper.AppendGlobal(false, 220, 30, 30);
            // After a fresh Initialize, the same 100 red pixels now fall within the band.
            Assert.Equal(1, StatisticHelper.GridColorClip);
        }

        [Fact]
        public void TopPoints_FirstGrayIsTheValleyNearestTheFirstPeak()
        {
            // Levels and their counts: peaks of 60 at 128 and 70 at 160 pass the size check,
            // and the valleys lie at 32, 64 and 144.
            var levels = new[] { 16, 32, 48, 64, 80, 96, 112, 128, 144, 160 };
            var counts = new[] { 10, 4, 12, 3, 20, 36, 50, 60, 8, 70 };
            var info = new StatisticInfo();
            for (int k = 0; k < levels.Length; k++)
                for (int i = 0; i < counts[k]; i++) info.Append((byte)levels[k], 0);
            int firstGray;
            Assert.Equal(new[] { 128, 160 }, info.TopPoints(out firstGray).ConvertAll(p => p.X));
            Assert.Equal(144, firstGray);
        }

        [Fact]
        public void ColorGrade_NamesEachColourClass()
        {
            // Classes 1 to 6 are red, green, blue, yellow, cyan and magenta, and a near-grey pixel
            // gives -1.
            Assert.Equal(1, ColorGrade.FindIndex(200, 10, 10));
            Assert.Equal(2, ColorGrade.FindIndex(10, 200, 10));
            Assert.Equal(3, ColorGrade.FindIndex(10, 10, 200));
            Assert.Equal(4, ColorGrade.FindIndex(200, 200, 10));
            Assert.Equal(5, ColorGrade.FindIndex(10, 200, 200));
            Assert.Equal(6, ColorGrade.FindIndex(200, 10, 200));
            Assert.Equal(-1, ColorGrade.FindIndex(100, 104, 96));
            Assert.Equal(255, ColorGrade.GrayOf(255, 255, 255));
            // 0.299 * 255 = 76.245, which is returned as the whole number 76. GrayFloat keeps the
            // fraction.
            Assert.Equal(76, ColorGrade.GrayOf(255, 0, 0));
            Assert.Equal(0.299 * 255 + 0.587 * 100, ColorGrade.GrayFloat(255, 100, 0), 9);
            // The argument 7 + 4 pairs with class 4, yellow, and entry 100 holds yellow at level
            // 100.
            Color[] bar = ColorGrade.BarColors(7 + 4);
            Assert.Equal(Color.FromArgb(100, 100, 0).ToArgb(), bar[100].ToArgb());
        }
    }
}
