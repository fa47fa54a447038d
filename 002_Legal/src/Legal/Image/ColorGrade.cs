/*
 * Colour classification and gray conversion shared by the histogram code. FindIndex sorts a pixel
 * into one of six hue slots, and bar gives each of the slots 0 to 6 a channel mask for drawing.
 */
using System.Drawing;

namespace Legal.Image
{
    public static class ColorGrade
    {
        public static int LimitMin = 32;
        public static int LimitMax = 224;
        public static int LimitGray = 16;
        /// <summary>
        /// Margin by which a channel must beat the others in FindIndex.
        /// </summary>
        public static int STEP = 8;
        /// <summary>
        /// One row per slot: 0 white/gray, 1 red, 2 green, 3 blue, 4 red+green, 5 green+blue, 6
        /// blue+red. These match FindIndex's return values.
        /// </summary>
        private static int[,] bar = new int[7, 3] { { 1, 1, 1 }, { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 }, { 1, 1, 0 }, { 0, 1, 1 }, { 1, 0, 1 } };
        /// <summary>
        /// BT.601 luma weights, which sum to 1; the cast truncates toward zero.
        /// </summary>
        public static byte GrayOf(byte r, byte g, byte b) { return (byte)(r * 0.299 + g * 0.587 + b * 0.114); }
        public static double GrayFloat(byte r, byte g, byte b) { return r * 0.299 + g * 0.587 + b * 0.114; }
        /// <summary>
        /// Returns 1–3 when one channel exceeds both others by more than STEP, and 4–6 when two
        /// channels each exceed the third. Near-gray pixels give -1, and 0 is never returned.
        /// Example: (200, 200, 50) fails the single-channel tests and gives 4.
        /// </summary>
        public static int FindIndex(byte r, byte g, byte b)
        {
            if (r - STEP > g && r - STEP > b)
            {
                return 1;
            }
            else if (g - STEP > b && g - STEP > r)
            {
                return 2;
            }
            else if (b - STEP > r && b - STEP > g)
            {
                return 3;
            }
            else if (r - STEP > b && g - STEP > b)
            {
                return 4;
            }
            else if (g - STEP > r && b - STEP > r)
            {
                return 5;
            }
            else if (b - STEP > g && r - STEP > g)
            {
                return 6;
            }
            else
                return -1;
        }
        /// <summary>
        /// Builds 256 colours running from black to the slot's full hue; entry i has the value i in
        /// each masked channel.
        /// </summary>
        public static Color[] BarColors(int index)
        {
            index %= 7;
            Color[] c = new Color[256];
            for (int i = 0; i < 256; i++)
            {
                c[i] = Color.FromArgb(bar[index, 0] * i, bar[index, 1] * i, bar[index, 2] * i);
            }
            return c;
        }
    }
}
