/*
 * Removes marked regions from an image by inpainting and writes the result to a new file. For each
 * rectangle it thresholds a grayscale copy inside that rectangle, dilates the result into a mask
 * the size of the whole image, and inpaints the color image in place, so later rectangles work on
 * pixels already repaired. The output goes to dirPath under a random GUID name with the source
 * extension and is then opened. The outcome is reported as an analytics event, and any failure
 * shows its message in a box.
 */
using TorlaVex.AnalysisReport;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace Watermark_Remover.Helpers
{
    class Transformer
    {
        public static void Transform(string filePath, string dirPath, List<OpenCvSharp.Rect> rects)
        {
            try
            {

                using var mat = new Mat(filePath, ImreadModes.Color);
                // The grayscale copy is rebuilt from the current mat on every pass, so earlier
                // repairs feed into later rectangles. A rectangle reaching past the image edges
                // makes the Mat constructor throw, which ends in the outer catch.
                foreach (var rect in rects)
                {
                    using Mat gray = new Mat();
                    Cv2.CvtColor(mat, gray, ColorConversionCodes.BGRA2GRAY);
                    //选中区域
                    using Mat roi = new Mat(gray, rect);
                    Cv2.Threshold(roi, roi, 0, 255, ThresholdTypes.Otsu);    //检测出文本轮廓
                    using Mat element = Cv2.GetStructuringElement(MorphShapes.Ellipse, new OpenCvSharp.Size(9, 9));    // 1. 指定结构化椭圆核心
                    Cv2.MorphologyEx(roi, roi, MorphTypes.Dilate, element, iterations: 1);                    //2. 二值图像执行膨胀操作
                    using Mat mask = new Mat(mat.Height, mat.Width, gray.Type(), Scalar.All(0));                                     // 3. 创建与原图像同样大小的Mask 表示要修复的区域
                    using Mat maskROI = mask[rect.Y, rect.Y + rect.Height, rect.X, rect.X + rect.Width];       // 截取文本范围
                    using Mat add = new Mat();
                    Cv2.Add(roi, maskROI, add);       // 两个文本范围区域做加操作。
                    mask[rect.Y, rect.Y + rect.Height, rect.X, rect.X + rect.Width] = add;                  // 添加到Mark上
                    // With a radius of 30, each repaired pixel draws on neighbours up to 30 pixels
                    // away, using the Navier-Stokes method.
                    Cv2.Inpaint(mat, mask, mat, 30, InpaintTypes.NS);     // 4. 执行修复
                }
                var newFilePath = System.IO.Path.Combine(dirPath, Guid.NewGuid().ToString() + System.IO.Path.GetExtension(filePath));
                mat.SaveImage(newFilePath);
                try
                {
                    Process.Start(newFilePath);
                }
                catch
                {
                    Process.Start("explorer.exe", "/select,\"" + newFilePath + "\"");
                    MessageBox.Show("图片已保存，但未能自动打开。已为你定位到图片文件。");
                }
                var paramList = new List<KeyValuePair<string, object>>();
                paramList.Add(new KeyValuePair<string, object>("isSucess", true));
                AnalysisReportHelper.Report_CustomEvent("transform_sucess_click", paramList);
            }
            catch (System.Exception e)
            {
                var paramList = new List<KeyValuePair<string, object>>();
                paramList.Add(new KeyValuePair<string, object>("isSucess", false));
                AnalysisReportHelper.Report_CustomEvent("transform_sucess_click", paramList);
                MessageBox.Show(e.Message);
            }
        }
    }
}
