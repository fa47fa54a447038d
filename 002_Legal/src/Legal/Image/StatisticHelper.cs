/*
 * Shared histograms for one image. Items holds seven whole-image StatisticInfo slots. Matrix holds
 * seven slots per GridSize cell, row by row, so cell m occupies Matrix[m*7] to Matrix[m*7+6].
 * Initialize must run with the image size before AppendGlobal or AppendGrid receives pixels, since
 * it rebuilds both lists and sets Area. Slot 0 collects gray values; slots 1 to 6 collect pixels
 * sorted by ColorGrade.FindIndex, together with how far their main channel stands out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Legal.Image
{
    public static class StatisticHelper
    {
        public static List<StatisticInfo> Items = new List<StatisticInfo>();
        /// <summary>
        /// Cell edge length in pixels. Matrix is sized from it in Initialize, so changing it
        /// afterwards puts Matrix out of step with AppendGrid and RemoverKernal.Execute.
        /// </summary>
        public static int GridSize = 128;
        public static List<StatisticInfo> Matrix = new List<StatisticInfo>();
        // Pixel count of the whole image, the scale of the sums in Items.
        private static int Area = 0;
        public static void Initialize(int width, int height)
        {
            Area = width * height;
            Items.Clear();
            for (int i = 0; i < 7; i++)
            {
                Items.Add(new StatisticInfo());
                Items[i].Index = i;
            }
            CreateGrids(width, height);
        }
        private static void CreateGrids(int width, int height)
        {
            // Partial cells at the right and bottom count as whole ones. Example: 300×200 with
            // GridSize 128 gives 3×2 cells and 42 entries.
            int gridColumns = (int)Math.Ceiling((float)width / GridSize);
            int gridRows = (int)Math.Ceiling((float)height / GridSize);
            Matrix.Clear();
            for (int i = 0; i < gridColumns * gridRows * 7; i++)
            {
                StatisticInfo s = new StatisticInfo();
                s.Index = i;
                Matrix.Add(s);
            }
        }
        /// <summary>
        /// With all set, every pixel goes to the gray slot. Otherwise, pixels that FindIndex calls
        /// near-gray (-1) are dropped. The second value passed to Append is the largest gap between
        /// channels, which StatisticInfo.Append records only when it is above 16.
        /// </summary>
        public static void AppendGlobal(bool all, byte r, byte g, byte b)
        {
            int index = ColorGrade.FindIndex(r, g, b);
            if (all)
                index = 0; // gray
            if (index == 0)
            {
                Items[0].Append(ColorGrade.GrayOf(r, g, b), (byte)Math.Max(Math.Max(Math.Abs(r - g), Math.Abs(r - b)), Math.Abs(g - b)));
            }
            if (index == 1)
            {
                Items[1].Append(r, (byte)Math.Max(Math.Abs(r - g), Math.Abs(r - b)));
            }
            if (index == 2)
            {
                Items[2].Append(g, (byte)Math.Max(Math.Abs(g - b), Math.Abs(g - r)));
            }
            if (index == 3)
            {
                Items[3].Append(b, (byte)Math.Max(Math.Abs(b - r), Math.Abs(b - g)));
            }
            if (index == 4)
            {
                Items[4].Append((byte)((r + g) / 2), (byte)Math.Max(Math.Abs(r - b), Math.Abs(g - b)));
            }
            if (index == 5)
            {
                Items[5].Append((byte)((g + b) / 2), (byte)Math.Max(Math.Abs(g - r), Math.Abs(b - r)));
            }
            if (index == 6)
            {
                Items[6].Append((byte)((b + r) / 2), (byte)Math.Max(Math.Abs(b - g), Math.Abs(r - g)));
            }
        }

        /// <summary>
        /// Adds one pixel at (x, y) to its cell's slots. The channel differences need no Math.Abs,
        /// because FindIndex picks a slot only when those channels lead by more than STEP, so they
        /// are positive. The gray slot always gets offset 0, so its Offset histogram stays empty.
        /// </summary>
        public static void AppendGrid(int w, int h, int x, int y, bool all, byte r, byte g, byte b)
        {
            int gridColumns = (int)Math.Ceiling((float)w / GridSize);
            int gridCol = (int)Math.Floor((float)x / GridSize);
            int gridRow = (int)Math.Floor((float)y / GridSize);
            // Example: w=300 and point (200, 130) give 3 columns, column 1 and row 1, so m = (3 +
            // 1) × 7 = 28.
            int m = (gridColumns * gridRow + gridCol) * 7;
            int index = ColorGrade.FindIndex(r, g, b);
            if (all)
                index = 0; // gray
            if (index == 0)
            {
                Matrix[m].Append(ColorGrade.GrayOf(r, g, b), 0);
            }
            if (index == 1)
            {
                Matrix[m + 1].Append(r, (byte)Math.Max(r - g, r - b));
            }
            if (index == 2)
            {
                Matrix[m + 2].Append(g, (byte)Math.Max(g - b, g - r));
            }
            if (index == 3)
            {
                Matrix[m + 3].Append(b, (byte)Math.Max(b - r, b - g));
            }
            if (index == 4)
            {
                Matrix[m + 4].Append((byte)((r + g) / 2), (byte)Math.Max(r - b, g - b));
            }
            if (index == 5)
            {
                Matrix[m + 5].Append((byte)((g + b) / 2), (byte)Math.Max(g - r, b - r));
            }
            if (index == 6)
            {
                Matrix[m + 6].Append((byte)((b + r) / 2), (byte)Math.Max(b - g, r - g));
            }
        }

        /// <summary>
        /// Uses the same cell arithmetic as AppendGrid and returns the index of the cell's gray
        /// slot; h plays no part.
        /// </summary>
        public static int GridIndex(int w, int h, int x, int y)
        {
            int gridColumns = (int)Math.Ceiling((float)w / GridSize);
            int gridCol = (int)Math.Floor((float)x / GridSize);
            int gridRow = (int)Math.Floor((float)y / GridSize);
            int m = gridColumns * gridRow + gridCol;
            return m * 7;
        }

        /// <summary>
        /// Returns the first hue slot (1–6) whose offset count lies between Area/200 and Area/20,
        /// or -1 if none does. Example: a 1000×100 image accepts sums from 500 to 5000.
        /// </summary>
        public static int GridColorClip
        {
            get
            {
                // Items hold the whole image, so the window is the image's area, as in
                // GoodOffset.
                for (int i = 1; i < Items.Count; i++)
                {
                    int offsetSum = Items[i].SumOffset;
                    if (offsetSum < Area / 200 || offsetSum > Area / 20)
                    {

                    }
                    else
                        return i;
                }
                return -1;
            }
        }

        /// <summary>
        /// Applies the same test against w × h, but reports only whether some hue slot passes.
        /// </summary>
        public static bool GoodOffset(int w, int h)
        {
            int area = w * h;
            for (int i = 1; i < Items.Count; i++)
            {
                int offsetSum = Items[i].SumOffset;
                if (offsetSum < area / 200 || offsetSum > area / 20)
                {

                }
                else
                    return true;
            }
            return false;
        }
    }
}
