/*
 * Holds one clip limit per image side, found from a single point, for use as the corners passed to
 * RemoverKernal.OperationClip. A value of -1 marks a side as unset. Find clears all four sides and
 * then sets at most one of them, depending on where the point lies.
 */
using System.Drawing;

namespace Legal.Image
{
    public static class ClipRegion
    {
        private static int limit_left = -1;
        public static int Left
        {
            get { return limit_left; }
            set { limit_left = value; }
        }
        private static int limit_right = -1;
        public static int Right
        {
            get { return limit_right; }
            set { limit_right = value; }
        }
        private static int limit_top = -1;
        public static int Top
        {
            get { return limit_top; }
            set { limit_top = value; }
        }
        private static int limit_bottom = -1;
        public static int Bottom
        {
            get { return limit_bottom; }
            set { limit_bottom = value; }
        }
        public static Point LeftTop { get { return new Point(limit_left, limit_top); } }
        public static Point RightBottom { get { return new Point(limit_right, limit_bottom); } }
        /// <summary>
        /// True when any side is set, since the four unset values sum to exactly -4.
        /// </summary>
        public static bool InRegion { get { return limit_left + limit_right + limit_top + limit_bottom != -4; } }
        private static void Reset()
        {
            int limit = -1;
            limit_bottom = limit;
            limit_top = limit;
            limit_right = limit;
            limit_left = limit;
        }
        /// <summary>
        /// A point in the left or right fifth of the width, with y strictly inside the middle three
        /// fifths, becomes that side's limit. A point in the top or bottom fifth, with x in the
        /// middle band, becomes the top or bottom limit. Corner points and central points set
        /// nothing. Example: w=500, h=400, point (50, 200): 50 &lt; 100 and 80 &lt; 200 &lt; 320,
        /// so Left becomes 50.
        /// </summary>
        public static void Find(int w, int h, int x, int y)
        {
            Reset();
            if (x < w / 5 || x > w * 4 / 5)
            {
                if (y > h / 5 && y < h * 4 / 5)
                {
                    if (x < w / 5)
                        limit_left = x;
                    else
                        limit_right = x;
                }
            }
            if (y < h / 5 || y > h * 4 / 5)
            {
                if (x > w / 5 && x < w * 4 / 5)
                {
                    if (y < h / 5)
                        limit_top = y;
                    else
                        limit_bottom = y;
                }
            }
        }
    }
}
