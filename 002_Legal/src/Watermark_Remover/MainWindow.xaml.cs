/*
 * Code-behind for the main window of an image watermark-removal tool: pictures come in by file
 * dialog, drag-drop or an elevated drop hook, then go into a list of PictureInfo items, one of
 * which is shown on a canvas at a time. On the canvas the user either pans the image, or draws
 * translucent mask rectangles that are stored on the selected PictureInfo. Transform turns those
 * masks into pixel rectangles in the image and hands them to Transformer on a background task.
 * Per-picture view state (offset, scale, masks) lives in PictureInfo, so switching pictures
 * rebuilds the canvas from it. Running a transform requires a VIP account or a one-time free use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using HandyControl.Tools.Extension;
using Torlavex.AppBase;
using TorlaVex.AnalysisReport;
using EasyPay;
using EasyPay.Tool;
using EasyPay.View;
using WatermarkRemover.ViewModels;
using Watermark_Remover;
using Watermark_Remover.Helpers;
using Settings = Watermark_Remover.Properties.Settings;

namespace Watermark_Remover
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The view model gets the window itself; the window size is then derived from the
            // primary screen's maximized size, e.g. 1920 wide gives a 960 start width that is also
            // the minimum.
            this.DataContext = new MainWindowViewModel(this);
            this.MaxWidth = System.Windows.SystemParameters.MaximizedPrimaryScreenWidth;
            this.MaxHeight = System.Windows.SystemParameters.MaximizedPrimaryScreenHeight;
            this.Width = this.MinWidth = this.MaxWidth/2;
            this.Height = this.MinHeight = this.MaxHeight/1.8;
            if (EnvironmentHelper.IsUWPEnvironment)
            {
                CustomServiceBtn.Visibility = Visibility.Collapsed;
            }


            var droper = new ElevatedFileDroper(); // 对接提权拖拽的接口
            // The hook needs a native window handle, which exists only after SourceInitialized, so
            // it is attached there and removed on Closing.
            SourceInitialized += (sender, e) =>
            {
                var win32 = new System.Windows.Interop.WindowInteropHelper(this);
                droper.HwndSource = System.Windows.Interop.HwndSource.FromHwnd(win32.Handle);
                droper.AddHook();
            };
            Closing += (sender, e) => droper.RemoveHook();
            // Paths from the hook go through the same filtering and de-duplication as dialog and
            // drop input.
            droper.DragDrop += (sender, e) => AddPicturesToList(droper.DropFilePaths);
        }

        public static string DesktopPath => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

        #region Window events

        /// <summary>
        /// Dragging anywhere on the title bar with the left button held moves the borderless
        /// window.
        /// </summary>
        private void Titlebar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// A double click on the title bar toggles maximize, the same as the maximize button.
        /// </summary>
        private void Titlebar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                BtnMax_Click(sender, e);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.Shadows.AddShadows(this);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState != WindowState.Maximized)
            {
                WindowState = WindowState.Maximized;
            }
            else
            {
                WindowState = WindowState.Normal;
            }
        }
        #endregion


        #region Settings events

        /// <summary>
        /// Opens the store review page; any failure to launch is swallowed so the button has no
        /// visible error path.
        /// </summary>
        private void Evaluate(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("ms-windows-store://review/?ProductId=YOUR_STORE_PRODUCT_ID");
            }
            catch
            {
                // ignored
            }
        }

        private void CustomDir(object sender, RoutedEventArgs e)
        {
            // The dialog opens at the path already in the text box, and the text box is only
            // updated on OK, so cancelling keeps the old directory.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = "Select custom dirctory";
                dialog.SelectedPath = txtDirPath.Text;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtDirPath.Text = dialog.SelectedPath;
                }
            }
        }
        #endregion

        #region Picture Selection

        /// <summary>
        /// A file counts as an image only if it exists and System.Drawing can load it; the decoded
        /// size is returned through width and height, which stay 0 on failure. Directories fail the
        /// File.Exists check, so they are rejected here.
        /// </summary>
        internal static bool IsImageFile(string filePath , out double width,out double height)
        {
            width = height = 0;
            if (!File.Exists(filePath))
                return false;
            try
            {
                using (var img = System.Drawing.Image.FromFile(filePath))
                {
                    width = img.Width;
                    height = img.Height;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds every decodable, not-yet-listed path as a new PictureInfo with an empty mask list
        /// and its pixel size; non-images and duplicates are skipped silently.
        /// </summary>
        void AddPicturesToList(string[] filePaths)
        {
            foreach (var filePath in filePaths)
            {
                if (IsImageFile(filePath,out double width,out double height))
                {
                    var included = false;
                    // Duplicates are found by exact string comparison with each listed FilePath,
                    // so the same file under a differently written path is added twice.
                    foreach (PictureInfo item in lstPics.Items)
                    {
                        if (filePath.Equals(item.FilePath))
                        {
                            included = true;
                            break;
                        }
                    }

                    if (!included)
                    {
                        var info = new PictureInfo
                        {
                            FilePath = filePath,
                            Rectangles = new List<Rectangle>(),
                            Width = width,
                            Height = height
                        };
                        lstPics.Items.Add(info);
                    }
                }
            }

            // When nothing is selected yet, the first list entry is selected so the canvas has a
            // picture to show.
            if (lstPics.SelectedIndex < 0)
            {
                lstPics.SelectedIndex = 0;
            }
        }

        private void SelectPictures(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.Title = "Select to add Pictures";
                dialog.Filter = "(Picture)|*.jpg;*.png;*.jpeg;*.bmp;*.gif";
                dialog.Multiselect = true;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    AddPicturesToList(dialog.FileNames);
                }
            }
            AnalysisReportHelper.Report_CustomEvent("select_pictures_click");
        }

        private void DropPictures(object sender, System.Windows.DragEventArgs e)
        {
            // 获取拖拽内容对象
            var data = e.Data.GetData(DataFormats.FileDrop);
            if (!(data is string[] filePaths))
            {
                return;
            }

            // A single dropped folder is expanded to the files directly inside it (not
            // subfolders); with several dropped items, any folders among them are skipped by
            // IsImageFile.
            if (filePaths.Length == 1 && Directory.Exists(filePaths[0]))
            {
                AddPicturesToList(Directory.GetFiles(filePaths[0]));
            }
            else
            {
                AddPicturesToList(filePaths);
            }
            AnalysisReportHelper.Report_CustomEvent("drop_pictures_click");
        }

        private void RemovePicture(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the PictureInfo of its row, which is the item
            // removed.
            FrameworkElement source = e.Source as FrameworkElement;
            lstPics.Items.Remove(source.DataContext);
        }

        private void CleanPictureList(object sender, RoutedEventArgs e)
        {
            lstPics.Items.Clear();
        }
        #endregion


        #region Canvas events

        /// <summary>
        /// Drag state shared by the canvas handlers: startPoint is where the press began, movePoint
        /// is the last point applied while panning, isDowned marks a press that started on the
        /// canvas, and maskRect is the rectangle being drawn in the current drag, or null.
        /// </summary>
        private PictureInfo CurrentInfo => lstPics.SelectedItem as PictureInfo;
        private System.Windows.Point startPoint, movePoint;
        private bool isDowned = false;
        private Rectangle maskRect;
        private bool isMoveMode = true;

        /// <summary>
        /// In select mode maskRect is reset so each new drag creates its own rectangle. Capturing
        /// the mouse keeps move and up events coming when the pointer leaves the canvas.
        /// </summary>
        private void Canvas_LeftButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
            isDowned = true;
            startPoint = movePoint = e.GetPosition(canvas);
            if (isMoveMode)
            {
                canvas.Cursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                maskRect = null;
            }

            canvas.CaptureMouse();
        }

        private void Canvas_LeftButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            isDowned = false;
            canvas.Cursor = System.Windows.Input.Cursors.Arrow;
            canvas.ReleaseMouseCapture();
            // After a pan the image's canvas offset is stored on the picture so ChangePicture can
            // restore it; masks keep their own positions on their Rectangle objects.
            if (isMoveMode)
            {
                if (CurrentInfo != null)
                {
                    CurrentInfo.Left = Canvas.GetLeft(img);
                    CurrentInfo.Top = Canvas.GetTop(img);
                }
            }
            else
            {
                maskRect = null;
            }

        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var current = e.GetPosition(canvas);
            // Events only act while a press that began on this canvas is still held, so hovering
            // or a drag entering from outside does nothing.
            if (isDowned && e.LeftButton == MouseButtonState.Pressed)
            {
                if (isMoveMode)
                {

                    // Every child is shifted, not just the image, so masks stay aligned with the
                    // picture; e.g. moving from (10,10) to (15,12) shifts each element by (5,2).
                    // movePoint then advances so the next delta is relative to this event.
                    foreach (var item in canvas.Children)
                    {
                        var left = Canvas.GetLeft((UIElement)item);
                        var top = Canvas.GetTop((UIElement)item);
                        Canvas.SetLeft((UIElement)item, left + current.X - movePoint.X);
                        Canvas.SetTop((UIElement)item, top + current.Y - movePoint.Y);
                    }

                    movePoint = current;
                }
                else
                {
                    // A rectangle is created lazily on the first movement away from the press
                    // point, so a click without dragging adds no mask; it is also registered on
                    // the picture at once so it survives picture switches.
                    if (current != startPoint && CurrentInfo != null)
                    {
                        if (maskRect == null)
                        {
                            maskRect = new Rectangle
                            {
                                Fill = new SolidColorBrush(Colors.SkyBlue),
                                Opacity = 0.25
                            };
                            canvas.Children.Add(maskRect);
                            CurrentInfo.Rectangles.Add(maskRect);
                        }

                        // Width, height and origin are derived from both corners, so dragging up
                        // or left works: start (50,40), current (20,70) gives left 20, top 40,
                        // size 30×30.
                        maskRect.Width = Math.Abs(current.X - startPoint.X);
                        maskRect.Height = Math.Abs(current.Y - startPoint.Y);

                        Canvas.SetLeft(maskRect, Math.Min(current.X, startPoint.X));
                        Canvas.SetTop(maskRect, Math.Min(current.Y, startPoint.Y));
                    }
                }
            }
        }

        private void Canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        private void ChangeMouseMode(object sender, RoutedEventArgs e)
        {
            // Captures the active and inactive brushes from the buttons as they are before the
            // switch, then gives the active brushes to the clicked button and the inactive ones to
            // the other. Clicking the already active button reassigns the same brushes, so nothing
            // changes. Any sender other than btnMove enters select mode.
            Button mode, notmode;
            if (isMoveMode)
            {
                mode = btnMove;
                notmode = btnSelect;
            }
            else
            {
                mode = btnSelect;
                notmode = btnMove;
            }

            var modeFC = mode.Foreground;
            var modeBC = mode.Background;
            var notFC = notmode.Foreground;
            var notBC = notmode.Background;

            mode = sender as Button;
            isMoveMode = mode == btnMove;
            notmode = isMoveMode ? btnSelect : btnMove;

            mode.Foreground = modeFC;
            mode.Background = modeBC;
            notmode.Foreground = notFC;
            notmode.Background = notBC;
        }

        private void ChangePicture(object sender, SelectionChangedEventArgs e)
        {
            if (lstPics.SelectedItem == null)
            {
                // A removed or cleared picture leaves the canvas with its masks.
                canvas.Children.Clear();
                return;
            }

            // The canvas is rebuilt from the selected picture: the image is added first so masks
            // drawn after it sit above it, then its scale, size and offset are restored and its
            // stored masks are re-added at their own positions.
            canvas.Children.Remove(img);
            canvas.Children.Clear();
            canvas.Children.Add(img);
            img.RenderTransform = new ScaleTransform(CurrentInfo.Scale, CurrentInfo.Scale);
            img.Width = CurrentInfo.Width;
            img.Height = CurrentInfo.Height;
            Canvas.SetLeft(img, CurrentInfo.Left);
            Canvas.SetTop(img, CurrentInfo.Top);
            CurrentInfo.Rectangles.ForEach(rect =>
            {
                canvas.Children.Add(rect);
            });
        }

        private void ZoomOut(object sender, RoutedEventArgs e)
        {
            if (CurrentInfo == null)
            {
                return;
            }
            // Only the render transform changes, so img.Width and Height stay at layout size.
            // Scale stops at 0.1, so the image never vanishes or mirrors.
            CurrentInfo.Scale = Math.Max(0.1, CurrentInfo.Scale - 0.1);
            // Width and Height are written back from img, so they keep the layout size set in
            // ChangePicture rather than a scaled size.
            img.RenderTransform = new ScaleTransform(CurrentInfo.Scale, CurrentInfo.Scale);
            CurrentInfo.Width = img.Width;
            CurrentInfo.Height = img.Height;
        }

        private void ZoomIn(object sender, RoutedEventArgs e)
        {
            if (CurrentInfo == null)
            {
                return;
            }
            // Unlike ZoomOut, zooming in has no upper bound here.
            CurrentInfo.Scale += 0.1;
            img.RenderTransform = new ScaleTransform(CurrentInfo.Scale, CurrentInfo.Scale);
            CurrentInfo.Width = img.Width;
            CurrentInfo.Height = img.Height;
        }

        private void UndoMask(object sender, RoutedEventArgs e)
        {
            if (CurrentInfo == null)
            {
                return;
            }
            // Masks are undone in drawing order, newest first, and removed from both the canvas
            // and the picture's list so the two stay in step.
            var count = CurrentInfo.Rectangles.Count;
            if (count > 0)
            {
                var lastMask = CurrentInfo.Rectangles[count - 1];
                canvas.Children.Remove(lastMask);
                CurrentInfo.Rectangles.Remove(lastMask);
            }
        }
        #endregion

        private void ShowSettingWindow(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the settings window closes; the event is reported only
            // afterwards.
            var settingWnd = new SettingWindow() { Owner = this };
            settingWnd.ShowDialog();
            AnalysisReportHelper.Report_CustomEvent("setting_page_click");
        }


        #region transform

        void Transform(object sender, RoutedEventArgs e)
        {
            var setting = Settings.Default;
            var freeUseTime = setting["FreeUseTime"].ToString();
            // Free use applies only on the listed publish platforms and only while the FreeUseTime
            // setting is empty; it is set after the first transform, so each install gets one free
            // run.
            var free = (UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.Microsoft
                   || UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.Qihu360
                   || UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.Lenovo
                   || UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.Hywk
                   || UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.YanDiXianFeng
                   || UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.Standalone)
                  && string.IsNullOrEmpty(freeUseTime);

            if (AppManager.Current.Account.User?.IsVip == true
                || free)
            {
                try
                {
                    if (CurrentInfo == null)
                    {
                        return;
                    }
                    gridProgress.Visibility = Visibility.Visible;
                    #region 初始化矩形信息：
                    // Canvas coordinates are divided by Scale so image and masks share one
                    // unscaled space in which the image spans its source size. Example: offset
                    // Left 100 at Scale 0.5 gives picLeft 200; a mask at canvas left 150 with
                    // width 50 maps to 300..400, i.e. pixels 100..200 of the image.
                    double picLeft = CurrentInfo.Left / CurrentInfo.Scale;
                    double picTop = CurrentInfo.Top / CurrentInfo.Scale;
                    double picRight = img.Source.Width + picLeft;
                    double picBottom = img.Source.Height + picTop;
                    var rects = new List<OpenCvSharp.Rect>();
                    foreach (var rect in CurrentInfo.Rectangles)
                    {
                        double left = Canvas.GetLeft(rect) / CurrentInfo.Scale;
                        double top = Canvas.GetTop(rect) / CurrentInfo.Scale;
                        double right = rect.Width / CurrentInfo.Scale + left;
                        double bottom = rect.Height / CurrentInfo.Scale + top;
                        // Each mask is clipped to the image bounds; a mask wholly outside the
                        // image ends with left > right or top > bottom and is dropped, while one
                        // touching an edge can yield zero width or height.
                        left = Math.Max(left, picLeft);
                        top = Math.Max(top, picTop);
                        right = Math.Min(right, picRight);
                        bottom = Math.Min(bottom, picBottom);
                        if (left> right || top> bottom)
                        {
                            continue;
                        }
                        // Values are truncated to whole pixels and made relative to the image's
                        // top-left corner before being passed on.
                        var rectangle = new OpenCvSharp.Rect
                        {
                            Left = (int) (left - picLeft),
                            Top = (int) (top - picTop),
                            Width = (int) (right - left),
                            Height = (int) (bottom - top)
                        };
                        rects.Add(rectangle);
                    }
                    #endregion

                    #region 执行
                    var originalFilePath = CurrentInfo.FilePath;
                    // Output goes to the custom directory when that option is checked, else to the
                    // picture's original directory; the chosen path is also stored on the picture.
                    var dirPath = CurrentInfo.TransformDirPath = rdoCustomDir.IsChecked.Value ? txtDirPath.Text : CurrentInfo.OriginalDirPath;
                    
                    // Path and rectangles are copied into locals so the background task does not
                    // read UI state; the progress overlay is hidden through the Dispatcher because
                    // the task runs off the UI thread.
                    Task.Run(() =>
                    {
                        Transformer.Transform(originalFilePath, dirPath, rects);
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            gridProgress.Visibility = Visibility.Collapsed;
                        }));
                    });
                    AnalysisReportHelper.Report_CustomEvent("transform_click");

                    #endregion

                    #region 免费次数

                    // The free use is marked as spent and saved straight after the task starts,
                    // without waiting for it to finish.
                    if(free)
                    {
                        setting["FreeUseTime"] = "1";
                        setting.Save();
                        if (UserAccountHelper.CurrentPlatform == Netpower.Models.App.PublishPlatform.Standalone)
                        {
                            var sure_wond = new EvaluationWindow();
                            sure_wond.Owner = this;
                            sure_wond.WindowStartupLocation=WindowStartupLocation.CenterOwner;
                            sure_wond.ShowDialog();
                        }
                    }

                    #endregion

                }
                catch (Exception ex)
                {
                    gridProgress.Visibility = Visibility.Collapsed;
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // Without VIP or a free use, a limit dialog is shown in the "MainWindow" dialog
                // host and its result is not awaited.
                HandyControl.Controls.Dialog.Show<LimitToastControl>("MainWindow").GetResultAsync<bool>();
            }
        }
        #endregion
    }
}
