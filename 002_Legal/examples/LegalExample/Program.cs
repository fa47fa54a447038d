/*
 * Console demo that feeds the Legal library data it builds itself and prints each result. It
 * evaluates a B-spline curve through three points and a B-spline surface over a 3×3 height grid.
 * It projects one point to the screen and lights it with a single light. Last, it draws a grey
 * page with a black bar, gathers grey-level statistics from every pixel, and runs the remover
 * kernel over the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Legal.Geometry;
using Legal.Image;

namespace LegalExample
{
    // Calls the Legal library on input it makes itself and prints what it computes.
    static class Program
    {
        static void Main()
        {
            var points = new List<Point3D> { new Point3D(0, 0, 0), new Point3D(1, 2, 0), new Point3D(3, 1, 0) };
            List<Point3D> curve = new BSpline().Execute(points, 4);
            Console.WriteLine("curve: {0} points, at u=0.5 of the first span ({1:F3}, {2:F3})", curve.Count, curve[2].X, curve[2].Y);

            var grid = new List<Point3D>();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    grid.Add(new Point3D(i, j, i * j));
            var surface = new BSplineSurface();
            surface.Execute(grid, 3, 3, 4);
            Point3D g = surface.GetGrid(2, 2);
            Console.WriteLine("surface grid point (2,2): ({0:F3}, {1:F3}, {2:F3})", g.X, g.Y, g.Z);

            // Eye and Lights are static, so they stay set for every later Coordination call in
            // this process.
            Coordination.Eye = new Point3D(10, 10, 10);
            Coordination.Lights.Add(new Light { Location = new Point3D(0, 0, 20) });
            Point3D screen = Coordination.World2Sceen(new Point3D(2, 0, 1));
            double[] colour = Coordination.LightModel(new Material { OriginalColor = Color.SteelBlue }, new Point3D(2, 0, 1), new Point3D(0, 0, 1));
            Console.WriteLine("(2,0,1) on screen: ({0:F3}, {1:F3}), lit colour ({2:F0}, {3:F0}, {4:F0})", screen.X, screen.Y, colour[0], colour[1], colour[2]);

            using (var page = new Bitmap(200, 100))
            {
                using (Graphics gr = Graphics.FromImage(page))
                {
                    gr.Clear(Color.FromArgb(190, 185, 180));
                    gr.FillRectangle(Brushes.Black, 20, 40, 160, 8);
                }
                byte[] bytes = BitmapHelper.Bitmap2Array(page);
                // Stride is read right after Bitmap2Array, the same order PhotoInfo uses.
                int stride = BitmapHelper.Stride;
                // Initialize with the page size comes before any per-pixel Append call.
                StatisticHelper.Initialize(page.Width, page.Height);
                for (int y = 0; y < page.Height; y++)
                    for (int x = 0; x < page.Width; x++)
                    {
                        // Three bytes per pixel after a row offset of y·stride, e.g. pixel (30,
                        // 44) starts at 44·stride + 90; the Append calls take those bytes
                        // last-to-first.
                        int p = y * stride + x * 3;
                        StatisticHelper.AppendGlobal(true, bytes[p + 2], bytes[p + 1], bytes[p]);
                        StatisticHelper.AppendGrid(page.Width, page.Height, x, y, true, bytes[p + 2], bytes[p + 1], bytes[p]);
                    }
                StatisticInfo gray = StatisticHelper.Items[0];
                Console.WriteLine("grey statistics: peak {0}, left {1}, right {2}, tile cut-off {3}", gray.MaxIndexOf, gray.Left, gray.Right, StatisticHelper.Matrix[0].ClipGray);
                byte[] clean = RemoverKernal.Execute(bytes, stride, page.Width, page.Height);
                // bytes[0] is a channel of the paper corner; 44·stride + 90 is pixel (30, 44),
                // inside the bar drawn over x 20–179 and y 40–47.
                Console.WriteLine("paper pixel {0} -> {1}, text pixel {2} -> {3}", bytes[0], clean[0], bytes[44 * stride + 30 * 3], clean[44 * stride + 30 * 3]);
            }
        }
    }
}
