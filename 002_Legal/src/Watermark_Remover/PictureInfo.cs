/*
 * One entry in the picture list: its file path, overlay rectangles, pixel size, offset and zoom,
 * plus the folder paths for output and for the original.
 */
using System.Collections.Generic;
using System.Windows.Shapes;

namespace Watermark_Remover
{
    /// <summary>
    /// 列表中的一张图片：路径、遮罩、像素尺寸、平移与缩放
    /// </summary>
    public class PictureInfo
    {
        public string FilePath { get; set; }
        public List<Rectangle> Rectangles { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Scale { get; set; } = 1;
        public string TransformDirPath { get; set; }
        /// <summary>
        /// Recomputed from FilePath on every read, so it follows any change to the path.
        /// </summary>
        public string OriginalDirPath => System.IO.Path.GetDirectoryName(FilePath);
    }
}
