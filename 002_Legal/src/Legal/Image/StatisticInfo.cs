/*
 * One histogram slot. Count tallies how often each value 0–255 was appended, and Offset tallies
 * the channel gaps above 16; the properties derive levels and peaks from these. Index % 7 is the
 * colour slot, which decides bar colours, the curves drawn, and whether MaxOf ignores bins from
 * LimitMax up. Index / 7 is the cell number when the slot sits in StatisticHelper.Matrix. Width
 * and Height start at GridSize, RemoverKernal.Execute trims them to a cell's real size, and
 * ClipGray and TopPoints scale by them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Legal.Image
{
    public class StatisticInfo
    {
        public int Index = 0;
        /// <summary>
        /// Read from StatisticHelper.GridSize when the object is created.
        /// </summary>
        public int Width = StatisticHelper.GridSize;
        public int Height = StatisticHelper.GridSize;
        private int[] Count = new int[256];
        private int[] Offset = new int[256];
        public int ClipGrayValue = 0;

        public StatisticInfo()
        {
            Initialize();
        }
        private void Initialize()
        {
            for (int i = 0; i < 256; i++)
            {
                Count[i] = 0;
                Offset[i] = 0;
            }
        }
        /// <summary>
        /// For gray slots the scan stops at LimitMax - 1, so a large near-white bin does not set
        /// the scale. Returns 0 for an empty histogram.
        /// </summary>
        private int MaxOf(int[] array)
        {
            int max = 0;
            for (int i = 0; i < (Index % 7 == 0 ? ColorGrade.LimitMax : 256); i++)
            {
                if (array[i] > max)
                {
                    max = array[i];
                }
            }
            return max;
        }
        /// <summary>
        /// The lowest level with the highest count; 0 when the histogram is empty.
        /// </summary>
        public int MaxIndexOf
        {
            get
            {
                int max = 0, index = 0;
                for (int i = 0; i < 256; i++)
                {
                    if (Count[i] > max)
                    {
                        max = Count[i];
                        index = i;
                    }
                }
                return index;
            }
        }
        private int MinOf(int[] array)
        {
            int min = int.MaxValue;
            for (int i = 0; i < 256; i++)
            {
                if (array[i] < min)
                {
                    min = array[i];
                }
            }
            return min;
        }
        public int MaxCount { get { return MaxOf(Count); } }
        public int SumCount
        {
            get
            {
                int sum = 0;
                for (int i = 0; i < 256; i++)
                {
                    sum += Count[i];
                }
                return sum;
            }
        }

        public int MaxOffset { get { return MaxOf(Offset); } }
        public int SumOffset
        {
            get
            {
                int sum = 0;
                for (int i = 0; i < 256; i++)
                {
                    sum += Offset[i];
                }
                return sum;
            }
        }
        /// <summary>
        /// v selects the Count bin. f goes into Offset only when it is above 16, so small channel
        /// gaps leave no trace there.
        /// </summary>
        public void Append(byte v, byte f)
        {
            Count[v]++;
            if (f > 16)
                Offset[f]++;
        }
        /// <summary>
        /// Returns the first level from 1 upward whose running count passes 1% of all counts. Level
        /// 0 is never counted, and 0 is returned if level 127 is passed without reaching the share.
        /// Example: 10000 counts give a threshold of 100.
        /// </summary>
        public byte Left
        {
            get
            {
                int sum = SumCount;
                int c = 0;
                for (int i = 1; i < 128; i++)
                {
                    c += Count[i];
                    if (c > sum * 0.01)
                        return (byte)i;
                }
                return 0;
            }
        }
        /// <summary>
        /// Mirror of Left, scanning from 255 down to 129 and returning 255 if the 1% share is never
        /// reached.
        /// </summary>
        public byte Right
        {
            get
            {
                int sum = SumCount;
                int c = 0;
                for (int i = 255; i > 128; i--)
                {
                    c += Count[i];
                    if (c > sum * 0.01)
                        return (byte)i;
                }
                return 255;
            }
        }
        /// <summary>
        /// Gray threshold above which RemoverKernal.Execute whitens pixels. It finds the highest
        /// bin between LimitMax and LimitMin, then accumulates downward from it. It returns the
        /// first level where at least 80% of that range is covered and the bin has fallen below
        /// 1/20 of the peak. Failing that, a slot holding under 10% of Width × Height returns
        /// LimitMin. Otherwise it returns the negated level at which the running count from
        /// LimitMin reaches 1/20 of all counts.
        /// </summary>
        public int ClipGray
        {
            get
            {
                int max = 0;
                int peak = ColorGrade.LimitMax;
                // Starts at 1 so the ratio below never divides by zero.
                double overall = 1;
                for (int i = ColorGrade.LimitMax; i >= ColorGrade.LimitMin; i--)
                {
                    overall += Count[i];
                    // The comparison is strict and the scan runs downward, so ties keep the
                    // brighter level.
                    if (Count[i] > max)
                    {
                        max = Count[i];
                        peak = i;
                    }
                }
                double overp = 0;
                // Bins just above the peak count toward the share while they stay at 1/20 of the
                // peak or more. Example: a peak of 1000 sets the cut-off at 50.
                for (int i = peak + 1; i < ColorGrade.LimitMax; i++)
                {
                    if (Count[i] < max / 20)
                        break;
                    overp += Count[i];
                }
                for (int i = peak; i >= ColorGrade.LimitMin; i--)
                {
                    overp += Count[i];
                    if ((overp / overall) >= 0.8)
                    {
                        if (Count[i] < max / 20)
                        {
                            return i;
                        }
                    }
                }
                // An empty slot reaches this point with overp at 0 and returns LimitMin.
                if ((overp / (Width * Height)) < 0.1)
                {
                    return ColorGrade.LimitMin;
                }
                else
                {
                    int sum = 0;
                    for (int i = ColorGrade.LimitMin; i < ColorGrade.LimitMax; i++)
                    {
                        sum += Count[i];
                        if (!(sum < SumCount / 20))
                        {
                            // The sign marks this branch; Execute drops it with Math.Abs.
                            return 0 - i;
                        }
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// Grades level x by its count within the span from the smallest to the largest count.
        /// Under 5% gives 1, under 20% gives 2, and under 40% gives 3; 40% or more, or x outside
        /// 0–255, gives -1. Example with min 0 and max 1000: a count of 40 gives 1, 150 gives 2,
        /// 300 gives 3, and 400 gives -1.
        /// </summary>
        public int IsGoodPoint(int x)
        {
            if (x < 0 || x > 255)
                return -1;
            int min = MinOf(Count);
            int max = MaxOf(Count);
            if (Count[x] < min + (max - min) / 20)
                return 1;

            if (Count[x] > min + (max - min) * 4 / 10)
                return -1;
            if (Count[x] < min + (max - min) * 2 / 10)
                return 2;
            if (Count[x] < min + (max - min) * 4 / 10)
                return 3;
            return -1;
        }
        /// <summary>
        /// Maps each bin to a polyline point with x = level + 1. y runs from height - 12 for a zero
        /// count up to 1 at the maximum, leaving the bottom 12 pixels for the colour bar. Example:
        /// height 112, max 500 and count 250 give y = 100 - 50 + 1 = 51.
        /// </summary>
        private Point[] PointsCount(int height)
        {
            Point[] pt = new Point[256];
            int max = MaxOf(Count);
            for (int i = 0; i < 256; i++)
            {

                int y = max == 0 ? height - 12 : height - 12 - (height - 12) * Count[i] / max + 1;
                pt[i] = new Point(i + 1, y);
            }
            return pt;
        }

        /// <summary>
        /// Finds up to two histogram peaks among 16-level bins, plus a gray level next to the first
        /// of them. A peak is a bin strictly higher than both neighbours, reported as (centre
        /// level, bin total). Peaks are sorted by ascending total, and a peak is kept only if the
        /// 16 levels around its centre hold at least Width × Height / 512 counts and at least 16.
        /// first_gray stays 128 when no peak passes.
        /// </summary>
        public List<Point> TopPoints(out int first_gray)
        {
            int step = 16;
            // 17 bins of 16 levels, each centred on i*16 and kept at bins[i + 1], with a zero guard
            // at each end so that a peak can be found at either edge.
            int[] bins = new int[256 / step + 3];
            int max = MaxOf(Count);
            bins[0] = 0;
            for (int i = 0; i <= 256 / step; i++)
            {
                int c = 0;
                for (int j = 0; j < step; j++)
                {
                    int ix = i * step + j - step / 2;
                    if (ix < 0 || ix > 255)
                        continue;
                    c += Count[ix];
                }
                bins[i + 1] = c;
            }
            bins[bins.Length - 1] = 0;
            List<Point> peaks = new List<Point>();
            for (int i = 1; i < (bins.Length - 1); i++)
            {
                if (bins[i - 1] < bins[i] && bins[i] > bins[i + 1])
                {
                    Point pt = new Point((i - 1) * step, bins[i]);
                    peaks.Add(pt);
                }
            }
            peaks.Sort((a, b) => { return (a.Y - b.Y); });
            List<Point> result = new List<Point>();
            for (int i = 0; i < peaks.Count && result.Count < 2; i++)
            {
                Point t = peaks[i];
                int s = SegmentSum(t.X);
                // Example: a full 128×128 cell needs at least 32 counts.
                if (s < Width * Height / 512 || s < 16)
                    continue;
                result.Add(peaks[i]);
            }
            first_gray = 128;
            if (result.Count > 0)
            {
                List<Point> valleys = new List<Point>();
                for (int i = 1; i < (bins.Length - 1); i++)
                {
                    if (bins[i - 1] > bins[i] && bins[i] < bins[i + 1])
                    {
                        Point pt = new Point((i - 1) * step, bins[i]);
                        valleys.Add(pt);
                    }
                }
                // Valleys are sorted by their distance from the first peak; first_gray takes the
                // nearest one, or 16 below the first peak when there are no valleys.
                valleys.Sort((a, b) => { return Math.Abs(a.X - result[0].X) - Math.Abs(b.X - result[0].X); });
                if (valleys.Count > 0)
                {
                    first_gray = valleys[0].X;
                }
                else
                {
                    first_gray = result[0].X - 16;
                }
            }
            return result;
        }

        /// <summary>
        /// Sum of the 16 levels from index - 8 to index + 7, clipped to the range 0–255.
        /// </summary>
        private int SegmentSum(int index)
        {
            int sum = 0;
            for (int i = index - 8; i < index + 8; i++)
            {
                if (i < 0) continue;
                if (i > 255) break;
                sum += Count[i];
            }
            return sum;
        }
        /// <summary>
        /// Uses the same 17 bins as TopPoints, each averaged over its 16 levels and placed at its
        /// centre + 1. The bins are scaled like PointsCount to give a smoothed curve.
        /// </summary>
        private Point[] PointsBigCount(int height)
        {
            int step = 16;
            Point[] pt = new Point[256 / step + 1];
            int max = MaxOf(Count);
            for (int i = 0; i <= 256 / step; i++)
            {
                int c = 0;
                for (int j = 0; j < step; j++)
                {
                    int ix = i * step + j - step / 2;
                    if (ix < 0 || ix > 255)
                        continue;
                    c += Count[ix];
                }
                c /= step;
                int y = max == 0 ? height - 12 : height - 12 - (height - 12) * c / max + 1;
                pt[i] = new Point(i * step + 1, y);
            }
            return pt;
        }
        /// <summary>
        /// Scales the Offset histogram to its own maximum, with the same layout as PointsCount.
        /// </summary>
        private Point[] PointsOffset(int height)
        {
            int max = MaxOf(Offset);
            Point[] pt = new Point[256];
            for (int i = 0; i < 256; i++)
            {
                int y = max == 0 ? height - 12 : height - 12 - (height - 12) * Offset[i] / max + 1;
                pt[i] = new Point(i + 1, y);
            }
            return pt;
        }
        /// <summary>
        /// Draws the slot's histograms into a new width × height bitmap owned by the caller, or
        /// returns null if either side is under 12 pixels. Gray slots show the raw curve in black
        /// and the 16-level average in red; hue slots show the raw curve and the Offset curve in
        /// gray. The bottom 10 rows carry the slot's colour ramp. The first label shows Index / 7,
        /// the maximum and the total, and a second line shows the cell size.
        /// </summary>
        public Bitmap Draw(int width, int height)
        {
            if (width < 12 || height < 12)
                return null;
            Bitmap bitmap = new Bitmap(width, height);
            using Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, width, height));
            graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, width - 1, height - 1));
            if (Index % 7 == 0)
            {
                graphics.DrawLines(Pens.Black, PointsCount(height));
                graphics.DrawLines(Pens.Red, PointsBigCount(height));
            }
            if (Index % 7 > 0)
            { 
                graphics.DrawLines(Pens.Black, PointsCount(height));    
                graphics.DrawLines(Pens.Gray, PointsOffset(height));
            }
            Color[] cs = ColorGrade.BarColors(Index % 7);
            for (int i = 0; i < 256; i++)
            {
                using (Pen pen = new Pen(cs[i], 1))
                    graphics.DrawLine(pen, new Point(i, height - 10), new Point(i, height - 1));
            }

            using Font font = new Font("Arial", 11);
            int max = MaxOf(Count);
            SizeF s = graphics.MeasureString((Index / 7) + ":" + max + "/" + SumCount, font);
            graphics.DrawString((Index / 7) + ":" + max + "/" + SumCount, font, Brushes.Black, new PointF(width / 2 - s.Width / 2, 6));
            // Centred using the first label's width, so both lines start at the same x.
            graphics.DrawString(Width + "x" + Height, font, Brushes.Black, new PointF(width / 2 - s.Width / 2, 26));

            return bitmap;
        }
    }
}
