/*
 * Pixel operations on 24bpp arrays from BitmapHelper.Bitmap2Array. Each returns an edited copy and
 * leaves its input untouched. Each pixel is stored as blue, green, red, and each row ends with
 * stride padding. The scanning operations walk pixel by pixel and skip that padding, while Execute
 * addresses pixels as row × stride. Execute and DrawGrids read StatisticHelper's grid size and
 * cell statistics, so StatisticHelper must already be initialised and filled for the same image
 * size.
 */
using System;
using System.Drawing;

namespace Legal.Image
{
    public static class RemoverKernal
    {
        /// <summary>
        /// Paints column x and row y red (blue 0, green 0, red 255), forming a cross through the
        /// point. If a coordinate lies outside the image, only the line that falls inside is
        /// painted, or nothing.
        /// </summary>
        public static byte[] OperationCross(byte[] array, int stride, int width, int height, int x, int y)
        {
            byte[] buffer = (byte[])array.Clone();
            // Padding bytes after each row's last pixel. Example: 10 pixels in a 32-byte stride
            // leave 2.
            int delta = stride - width * 3;
            int index = 0;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    if (x == col || y == row)
                    {
                        buffer[index] = 0;
                        buffer[index + 1] = 0;
                        buffer[index + 2] = 255;
                    }
                    index += 3;
                }
                if (delta > 0)
                {
                    index += delta;
                }
            }
            return buffer;
        }

        /// <summary>
        /// Whitens every pixel within radius of (x, y), including pixels exactly on the edge.
        /// </summary>
        public static byte[] OperationEraser(byte[] array, int stride, int width, int height, int x, int y, int radius)
        {
            byte[] buffer = (byte[])array.Clone();
            int delta = stride - width * 3;
            int index = 0;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    // Euclidean distance from (x, y); with radius 10 the cleared disc is about 21
                    // pixels across.
                    double d = Math.Sqrt((col - x) * (col - x) + (row - y) * (row - y));
                    if (d <= radius)
                    {
                        buffer[index] = 255;
                        buffer[index + 1] = 255;
                        buffer[index + 2] = 255;
                    }
                    index += 3;
                }
                if (delta > 0)
                {
                    index += delta;
                }
            }
            return buffer;
        }

        /// <summary>
        /// Whitens the margins outside the given limits: columns at or left of left_top.X, rows at
        /// or above left_top.Y, columns at or right of right_bottom.X, and rows at or below
        /// right_bottom.Y. A coordinate of zero or less disables that side, so ClipRegion's -1
        /// leaves it untouched. Example: left_top (40, -1) whitens columns 0 to 40 on every row.
        /// </summary>
        public static byte[] OperationClip(byte[] array, int stride, int width, int height, Point left_top, Point right_bottom)
        {
            byte[] buffer = (byte[])array.Clone();
            int delta = stride - width * 3;
            int index = 0;
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    bool b = false;
                    if (left_top.X > 0 && col <= left_top.X)
                    {
                        b = true;
                    }
                    if (left_top.Y > 0 && row <= left_top.Y)
                    {
                        b = true;
                    }
                    if (right_bottom.X > 0 && col >= right_bottom.X)
                    {
                        b = true;
                    }
                    if (right_bottom.Y > 0 && row >= right_bottom.Y)
                    {
                        b = true;
                    }
                    if (b)
                    {
                        buffer[index] = 255;
                        buffer[index + 1] = 255;
                        buffer[index + 2] = 255;
                    }
                    index += 3;
                }
                if (delta > 0)
                {
                    index += delta;
                }
            }
            return buffer;
        }

        /// <summary>
        /// In each GridSize cell, whitens every pixel whose gray value is above the absolute
        /// ClipGray of that cell's gray slot, which sits at Matrix[cell × 7].
        /// </summary>
        public static byte[] Execute(byte[] array, int stride, int w, int h)
        {
            byte[] buffer = (byte[])array.Clone();
            int gridColumns = (int)Math.Ceiling((float)w / StatisticHelper.GridSize);
            int gridRows = (int)Math.Ceiling((float)h / StatisticHelper.GridSize);
            for (int grid_y = 0; grid_y < gridRows; grid_y++)
            {
                for (int grid_x = 0; grid_x < gridColumns; grid_x++)
                {
                    int index = (grid_y * gridColumns + grid_x) * 7;
                    // Math.Abs turns ClipGray's negative results back into a gray level.
                    int clipGray = Math.Abs(StatisticHelper.Matrix[index].ClipGray);
                    for (int prow = 0; prow < StatisticHelper.GridSize; prow++)
                    {
                        for (int pcol = 0; pcol < StatisticHelper.GridSize; pcol++)
                        {
                            int row = grid_y * StatisticHelper.GridSize + prow;
                            // Cells in the bottom row can extend past the image; the first row
                            // offset that runs out is stored as the cell's real height.
                            if (row > h - 1)
                            {
                                if (StatisticHelper.Matrix[index].Height == StatisticHelper.GridSize)
                                {
                                    StatisticHelper.Matrix[index].Height = prow;
                                }
                                continue;
                            }
                            int col = grid_x * StatisticHelper.GridSize + pcol;
                            // Cells in the right column are trimmed the same way. Example: w=300
                            // gives 3 columns, and the last one starts at 256, so col passes 299
                            // at pcol 44 and Width becomes 44.
                            if (col > w - 1)
                            {
                                if (StatisticHelper.Matrix[index].Width == StatisticHelper.GridSize)
                                {
                                    StatisticHelper.Matrix[index].Width = pcol;
                                }
                                continue;
                            }
                            int i = row * stride + col * 3;
                            byte red = array[i + 2];
                            byte green = array[i + 1];
                            byte blue = array[i];
                            if (ColorGrade.GrayOf(red, green, blue) > clipGray)
                            {
                                buffer[i + 2] = 255;
                                buffer[i + 1] = 255;
                                buffer[i] = 255;
                            }
                        }
                    }
                }
            }
            return buffer;
        }

        /// <summary>
        /// Inverts every pixel on rows and columns that are multiples of GridSize, drawing the cell
        /// borders used by Execute and the grid statistics. Inverting keeps the lines visible on
        /// both light and dark areas.
        /// </summary>
        public static byte[] DrawGrids(byte[] array, int stride, int width, int height)
        {
            byte[] buffer = (byte[])array.Clone();
            int delta = stride - width * 3;
            int index = 0;
            for (int pos_y = 0; pos_y < height; pos_y++)
            {
                for (int pos_x = 0; pos_x < width; pos_x++)
                {
                    if (pos_x % StatisticHelper.GridSize == 0 || pos_y % StatisticHelper.GridSize == 0)
                    {
                        buffer[index] = (byte)(255 - buffer[index]);
                        buffer[index + 1] = (byte)(255 - buffer[index + 1]);
                        buffer[index + 2] = (byte)(255 - buffer[index + 2]);
                    }
                    index += 3;
                }
                if (delta > 0)
                {
                    index += delta;
                }
            }
            return buffer;
        }
    }
}
