/*
 * Keeps only the bool from MainWindow.IsImageFile and discards both out values.
 */
namespace WatermarkRemover.Classes
{
    public static class Utils
    {
        /// <summary>
        /// 文件能作为图片载入时为真；任何失败都为假，不抛出
        /// </summary>
        public static bool IsRealImage(string filePath)
        {
            return Watermark_Remover.MainWindow.IsImageFile(filePath, out _, out _);
        }
    }
}
