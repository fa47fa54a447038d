/*
 * Lets the user load images, mark watermark regions by dragging rectangles on a canvas, and erase
 * them with OpenCV inpainting. A chosen image is painted as the canvas background at pixel size.
 * Mouse handlers draw semi-transparent rectangles and also store them in image-pixel coordinates
 * on the selected ImageFileViewModel. Zoom, undo and redraw keep both lists in step. Transform
 * runs the inpainting on a worker thread and saves a new file. Login and VIP state are mirrored
 * from the account service into bindable properties.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using OpenCvSharp;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using WatermarkRemover.Classes;
using Watermark_Remover;
using EasyPay;
using TorlavexDemo;
using Torlavex.AppBase;
using Rect = OpenCvSharp.Rect;
using Point = System.Windows.Point;

namespace WatermarkRemover.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds every loaded image. DoAddImage appends to it and Clear empties it.
        /// </summary>
        public ObservableCollection<ImageFileViewModel> ImageFileList { get; set; }
        /// <summary>
        /// Backing field for the image whose rectangles are edited and transformed. Almost every
        /// command checks it for null and for an existing file first.
        /// </summary>
        private ImageFileViewModel selectedImageItem;
        public ImageFileViewModel SelectedImageItem
        {
            get
            {
                return selectedImageItem;
            }
            set
            {
                selectedImageItem = value;
                RaisePropertyChanged(() => SelectedImageItem);
            }
        }

        private Visibility editBtnVisibility = Visibility.Collapsed;
        /// <summary>
        /// 编辑按钮显示状态
        /// </summary>
        public Visibility EditBtnVisibility
        {
            get
            {
                return editBtnVisibility;
            }
            set
            {
                editBtnVisibility = value;
                RaisePropertyChanged(() => EditBtnVisibility);
            }
        }

        private Visibility dropVisibility;
        /// <summary>
        /// 拖拽显示状态
        /// </summary>
        public Visibility DropVisibility
        {
            get
            {
                return dropVisibility;
            }
            set
            {
                dropVisibility = value;
                RaisePropertyChanged(() => DropVisibility);
            }
        }

        /// <summary>
        /// Zoom factor behind the Scaling label. It is reset to 1 whenever an image is redrawn.
        /// </summary>
        private double scale = 1;
        private string scaling = "100%";
        public string Scaling
        {
            get
            {
                return scaling;
            }
            set
            {
                scaling = value;
                RaisePropertyChanged(() => Scaling);
            }
        }

        private string targetDir;
        public string TargetDir
        {
            get
            {
                return targetDir;
            }
            set
            {
                targetDir = value;
                RaisePropertyChanged(() => TargetDir);
            }
        }

        private bool sourceDirIsChecked = true;
        public bool SourceDirIsChecked
        {
            get
            {
                return sourceDirIsChecked;
            }
            set
            {
                sourceDirIsChecked = value;
                RaisePropertyChanged(() => SourceDirIsChecked);
            }
        }

        private Visibility customDirVisibility = Visibility.Collapsed;
        public Visibility CustomDirVisibility
        {
            get
            {
                return customDirVisibility;
            }
            set
            {
                customDirVisibility = value;
                RaisePropertyChanged(() => CustomDirVisibility);
            }
        }

        private Visibility loadingVisibility = Visibility.Collapsed;
        public Visibility LoadingVisibility
        {
            get
            {
                return loadingVisibility;
            }
            set
            {
                loadingVisibility = value;
                RaisePropertyChanged(() => LoadingVisibility);
            }
        }

        public RelayCommand LoadedCommand { get; private set; }
        public RelayCommand TargetImageChangedCommand { get; private set; }
        public RelayCommand AddImageCommand { get; private set; }
        public RelayCommand ClearCommand { get; private set; }
        public RelayCommand MagnifyCommand { get; private set; }
        public RelayCommand ReduceCommand { get; private set; }
        public RelayCommand GoBackCommand { get; private set; }
        public RelayCommand TransformCommand { get; private set; }
        public RelayCommand SourceDirCheckedCommand { get; private set; }
        public RelayCommand CustomDirCheckedCommand { get; private set; }
        public RelayCommand CustomDirSelectedCommand { get; private set; }

        private bool isLogin;
        public bool IsLogin
        { 
            get
            {
                return this.isLogin;
            }
            set
            {
                this.isLogin = value;
                RaisePropertyChanged("IsLogin");
            }
        }

        private bool isVIP;
        public bool IsVIP
        {
            get
            {
                return isVIP;
            }
            set
            {
                isVIP = value;
                RaisePropertyChanged("IsVIP");
            }
        }

        /// <summary>
        /// Builds a new RelayCommand on every read rather than caching one.
        /// </summary>
        public RelayCommand LoginCommand
        {
            get
            {
                return new RelayCommand(Login);
            }
        }

        public RelayCommand OpenVipCommand
        {
            get
            {
                return new RelayCommand(OpenVip);
            }
        }

        /// <summary>
        /// ThisCanvas is set only in Load, after the awaited initializer finishes. Members that
        /// touch the canvas depend on that having happened.
        /// </summary>
        public MainWindow ThisWindow { get; set; }
        public Canvas ThisCanvas { get; set; }
        private DispatcherTimer timer { get; set; }

        public MainWindowViewModel(MainWindow mainWindow)
        {
            // IsLogin is updated only through this event. Login itself does not set it.
            AppManager.Current.Account.LoginStateChanged += Account_LoginStateChanged;

            this.ThisWindow = mainWindow;
            ImageFileList = new ObservableCollection<ImageFileViewModel>();

            // Load is async void and not awaited, so the commands below are created before Load
            // has finished its asynchronous work.
            Load();

            TargetImageChangedCommand = new RelayCommand(TargetImageChanged);
            AddImageCommand = new RelayCommand(AddImage);
            ClearCommand = new RelayCommand(Clear);
            MagnifyCommand = new RelayCommand(DoMagnify);
            ReduceCommand = new RelayCommand(DoReduce);
            GoBackCommand = new RelayCommand(GoBack);
            TransformCommand = new RelayCommand(Transform);
            SourceDirCheckedCommand = new RelayCommand(SourceDirChecked);
            CustomDirCheckedCommand = new RelayCommand(CustomDirChecked);
            CustomDirSelectedCommand = new RelayCommand(SelectedCustomDir);
        }

        private void Account_LoginStateChanged(object sender, EventArgs e)
        {
            this.IsLogin = AppManager.Current.Account.IsLogin;
        }

        public async void Load()
        {
            await TorlavexInitializer.MainWindowLoadedAsync();

            this.IsVIP = AppManager.Current.Account.User.IsVip;

            ThisCanvas = ThisWindow.canvas;

            ThisCanvas.AllowDrop = true;
            ThisCanvas.Drop += ThisCanvas_Drop;
        }

        /// <summary>
        /// Runs on the UI dispatcher so the bound properties change on the UI thread. IsVIP is set
        /// to false first and becomes true only when the login status is Suc and a user with the
        /// VIP flag exists.
        /// </summary>
        private void DefaultAccount_CurrentLoginStatusChanged(LoginStatus obj)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
           delegate
           {
               IsVIP = false;
               if (UserAccountHelper.DefaultAccount.CurrentLoginStatus == LoginStatus.Suc)
                   IsVIP = UserAccountHelper.DefaultAccount.User != null && UserAccountHelper.DefaultAccount.User.IsVIP;
               IsLogin = UserAccountHelper.DefaultAccount.User != null;
           });
        }

        private void DefaultAccount_CurrentPrivilegeStatusChanged(PrivilegeStatus obj)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
             delegate
             {
                 IsVIP = false;
                 if (UserAccountHelper.DefaultAccount.CurrentLoginStatus == LoginStatus.Suc)
                     IsVIP = UserAccountHelper.DefaultAccount.User != null && UserAccountHelper.DefaultAccount.User.IsVIP;
                 IsLogin = UserAccountHelper.DefaultAccount.User != null;
             });
        }

        private void DefaultAccount_VipPurchased(int price, string unit, int kind, string channel, string orderNo, bool isSuc)
        {
        }

        /// <summary>
        /// Refreshes IsVIP only when the goods window reports success. Any exception is caught and
        /// nothing is shown.
        /// </summary>
        private void OpenVip()
        {
            try
            {
                var kind = UserAccountHelper.CurrentPlatform;
                bool suc = AppManager.Current.Payment.OpenGoodsWindow(this.ThisWindow);
                if (suc)
                {
                    this.IsVIP = AppManager.Current.Account.User.IsVip;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When the user is already logged in, this opens the user window instead of logging in
        /// again. Errors from either path are shown in a message box.
        /// </summary>
        private async void Login()
        {
            try
            {
                if (AppManager.Current.Account.IsLogin)
                {
                    AppManager.Current.Account.ShowUserWindow(this.ThisWindow);
                    return;
                }
                await AppManager.Current.Account.LoginAsync(this.ThisWindow);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void TargetImageChanged()
        {
            try
            {
                // The edit button becomes visible before the null and file checks, so it shows
                // even when nothing is then drawn.
                EditBtnVisibility = Visibility.Visible;
                if (SelectedImageItem == null || !File.Exists(SelectedImageItem.ThisFilePath)) return;
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri(SelectedImageItem.ThisFilePath);
                img.EndInit();
                //画布
                ThisCanvas.Height = img.PixelHeight;
                ThisCanvas.Width = img.PixelWidth;
                //背景
                ThisCanvas.Background = new ImageBrush { ImageSource = img };
                ThisCanvas.Cursor = System.Windows.Input.Cursors.Cross;

                // Each handler is detached before it is attached, so selecting an image again adds
                // no second copy; Clear detaches these four handlers again.
                ThisCanvas.MouseLeftButtonDown -= canvas_LeftMouseDown;
                ThisCanvas.MouseLeftButtonDown += canvas_LeftMouseDown;
                ThisCanvas.MouseMove -= canvas_MouseMove;
                ThisCanvas.MouseMove += canvas_MouseMove;
                ThisCanvas.MouseLeftButtonUp -= canvas_LeftMouseUp;
                ThisCanvas.MouseLeftButtonUp += canvas_LeftMouseUp;
                ThisCanvas.MouseLeave -= canvas_MouseLeave;
                ThisCanvas.MouseLeave += canvas_MouseLeave;

                scale = 1;
                Scaling = $"{scale * 100}%";

                // Rebuilds the overlay from the stored rectangles in their stored order. GoBack
                // depends on canvas children matching that list index for index.
                ThisCanvas.Children.Clear();
                foreach (Rect r in SelectedImageItem.Rectangles)
                {
                    Rectangle rect = new Rectangle();
                    // Uses the same semi-transparent fill as rectangles drawn with the mouse.
                    rect.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#80DC143C"));
                    rect.Width = r.Width;
                    rect.Height = r.Height;
                    ThisCanvas.Children.Add(rect);
                    Canvas.SetLeft(rect, r.X);
                    Canvas.SetTop(rect, r.Y);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Picks one bmp, jpg or png file. Cancelling returns before the drop hint is hidden.
        /// </summary>
        private void AddImage()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = "选择数据源文件";
            fileDialog.Filter = "图像文件(*.bmp, *.jpg, *.png)|*.bmp;*.jpg;*.png";
            fileDialog.FilterIndex = 1;
            fileDialog.Multiselect = false;
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == false)
                return;
            DropVisibility = Visibility.Collapsed;
            DoAddImage(fileDialog.FileName);
        }

        /// <summary>
        /// Returns the canvas to its empty 200 by 200 state and detaches the four drawing handlers
        /// that TargetImageChanged attaches. Mouse drags then draw nothing until an image is
        /// selected again.
        /// </summary>
        public void Clear()
        {
            DropVisibility = Visibility.Visible;
            ImageFileList.Clear();
            ThisCanvas.AllowDrop = true;
            ThisCanvas.Height = 200;
            ThisCanvas.Width = 200;
            ThisCanvas.MouseLeftButtonDown -= canvas_LeftMouseDown;
            ThisCanvas.MouseMove -= canvas_MouseMove;
            ThisCanvas.MouseLeftButtonUp -= canvas_LeftMouseUp;
            ThisCanvas.MouseLeave -= canvas_MouseLeave;
            ThisCanvas.Background = Brushes.Transparent;
            ThisCanvas.Cursor = System.Windows.Input.Cursors.Arrow;
            ThisCanvas.Children.Clear();
            EditBtnVisibility = Visibility.Collapsed;
        }

        private void DoMagnify()
        {
            if (SelectedImageItem == null || !File.Exists(SelectedImageItem.ThisFilePath)) return;
            // Stops once scale passes 2, so the label tops out at about 210%.
            if (scale > 2) return;
            // The label moves by 10 points per step while the canvas is multiplied by 1.1. After
            // three steps it reads 130% but the canvas is 1.331 times the image. Stored rectangles
            // follow the canvas width, not scale, so they stay correct.
            scale += 0.1;

            // The canvas and each rectangle grow about the top-left origin by the same factor, so
            // the shapes stay over the same part of the background image.
            ThisCanvas.Height = ThisCanvas.Height * 1.1;
            ThisCanvas.Width = ThisCanvas.Width * 1.1;
            // Only Rectangle children are scaled. In this class the canvas only ever receives
            // rectangles.
            foreach (UIElement o in ThisCanvas.Children)
            {
                if (o is Rectangle)
                {
                    Rectangle rec = (Rectangle)o;
                    Canvas.SetLeft(rec, Canvas.GetLeft(rec) * 1.1);
                    Canvas.SetTop(rec, Canvas.GetTop(rec) * 1.1);
                    rec.Height *= 1.1;
                    rec.Width *= 1.1;
                }
            }
            Scaling = $"{scale * 100}%";
        }

        private void DoReduce()
        {
            if (SelectedImageItem == null || !File.Exists(SelectedImageItem.ThisFilePath)) return;
            // Stops once scale drops below 0.2, so the label bottoms out at about 10%.
            if (scale < 0.2) return;
            // This mirrors DoMagnify. Dividing by 1.1 undoes one magnify step exactly, apart from
            // floating-point rounding.
            scale -= 0.1;

            ThisCanvas.Height = ThisCanvas.Height / 1.1;
            ThisCanvas.Width = ThisCanvas.Width / 1.1;
            foreach (UIElement o in ThisCanvas.Children)
            {
                if (o is Rectangle)
                {
                    Rectangle rec = (Rectangle)o;
                    Canvas.SetLeft(rec, Canvas.GetLeft(rec) / 1.1);
                    Canvas.SetTop(rec, Canvas.GetTop(rec) / 1.1);
                    rec.Height /= 1.1;
                    rec.Width /= 1.1;
                }
            }
            Scaling = $"{scale * 100}%";
        }

        /// <summary>
        /// Undo removes the last canvas child and the last stored rectangle together. This works
        /// because both are appended in the same order, during redraw and during a drag.
        /// </summary>
        private void GoBack()
        {
            if (SelectedImageItem == null || !File.Exists(SelectedImageItem.ThisFilePath)) return;
            if (ThisCanvas.Children.Count > 0)
                ThisCanvas.Children.RemoveAt(ThisCanvas.Children.Count - 1);
            if (SelectedImageItem.Rectangles.Count > 0)
                SelectedImageItem.Rectangles.RemoveAt(SelectedImageItem.Rectangles.Count - 1);
        }

        private void Transform()
        {
            try
            {
                // Requires at least one marked rectangle. Otherwise there is nothing to inpaint
                // and the loading indicator is never shown.
                if (SelectedImageItem == null || !File.Exists(SelectedImageItem.ThisFilePath) || SelectedImageItem.Rectangles.Count == 0) return;

                LoadingVisibility = System.Windows.Visibility.Visible;

                 // The task is not awaited, so failures inside DoTransform are handled by its own
                 // catch. The catch here only sees errors raised while starting the task.
                 Task.Run(()=> { DoTransform(); });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 执行算法
        /// </summary>
        private void DoTransform()
        {
            // Reads the stored rectangles in image-pixel coordinates. A rectangle reaching past
            // the image edge makes the OpenCV region calls throw, and the catch below then shows
            // the message.
            try
            {
                using Mat mat = new Mat(SelectedImageItem.ThisFilePath, ImreadModes.Color);//原图加载

                foreach (Rect r in SelectedImageItem.Rectangles)
                {
                    using Mat mask = new Mat(); //自动生成的遮罩图
                    // The grayscale mask is rebuilt from the current image on each pass, so later
                    // rectangles see the result of earlier inpainting.
                    Cv2.CvtColor(mat, mask, ColorConversionCodes.BGRA2GRAY, 0);

                    using Mat temp = new Mat(mask, r);
                    // temp is a view into mask, not a copy. With Otsu the given threshold of 0 is
                    // ignored and a level is chosen from this region's histogram. Pixels above it
                    // become 255, so the brighter part of the region is marked for repair.
                    Cv2.Threshold(temp, temp, 0, 255, ThresholdTypes.Otsu);

                    using Mat k = Cv2.GetStructuringElement(MorphShapes.Ellipse, new OpenCvSharp.Size(9, 9));
                    // Dilating with a 9 by 9 ellipse widens the marked pixels by a few pixels on
                    // each side. This covers the soft edges of the mark.
                    Cv2.MorphologyEx(temp, temp, MorphTypes.Dilate, k);

                    using Mat maskTemp = new Mat(mat.Height, mat.Width, mask.Type(), Scalar.All(0));
                    using Mat su = maskTemp[r.Y, r.Y + r.Height, r.X, r.X + r.Width];//C++切片操作
                    using Mat huo = new Mat();//C++逻辑或操作
                    // su is all zeros, so the sum equals temp. Writing it back puts the region's
                    // mask into an otherwise empty full-size mask, so inpainting touches only this
                    // rectangle.
                    Cv2.Add(temp, su, huo);
                    maskTemp[r.Y, r.Y + r.Height, r.X, r.X + r.Width] = huo;

                    // Inpaint writes into mat itself with radius 30 and the Navier-Stokes method.
                    // The next iteration then works on the repaired image.
                    Cv2.Inpaint(mat, maskTemp, mat, 30, InpaintTypes.NS);
                }

                // An empty TargetDir means saving next to the source file. A new GUID file name
                // with the source extension keeps the source from being overwritten.
                string targetDir = String.IsNullOrEmpty(TargetDir) ? new FileInfo(SelectedImageItem.ThisFilePath).DirectoryName : TargetDir;
                targetDir = System.IO.Path.Combine(targetDir, Guid.NewGuid() + System.IO.Path.GetExtension(SelectedImageItem.ThisFilePath));

                mat.SaveImage(targetDir);
                // Opens the saved file with its default program.
                Process.Start(targetDir);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on the worker thread after success or failure alike, so the loading
                // indicator is always hidden.
                LoadingVisibility = System.Windows.Visibility.Collapsed;
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
            }
        }

        /// <summary>
        /// Clearing TargetDir is the signal DoTransform uses to save beside the source image.
        /// </summary>
        private void SourceDirChecked()
        {
            CustomDirVisibility = Visibility.Collapsed;
            //修复图片保存到原文件夹
            TargetDir = "";
        }

        /// <summary>
        /// Pre-fills the custom folder with the selected image's folder, or with the Desktop when
        /// no valid image is selected.
        /// </summary>
        private void CustomDirChecked()
        {
            CustomDirVisibility = Visibility.Visible;
            if (SelectedImageItem != null && File.Exists(SelectedImageItem.ThisFilePath))
            {
                TargetDir = new FileInfo(SelectedImageItem.ThisFilePath).DirectoryName;
            }
            else
            {
                TargetDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves TargetDir unchanged.
        /// </summary>
        private void SelectedCustomDir()
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "请选择文件路径";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TargetDir = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// The new item keeps a reference back to this view model. Each added image becomes the
        /// selection.
        /// </summary>
        private void DoAddImage(string fileImagePath)
        {
            ImageFileViewModel newImageFile = new ImageFileViewModel();
            newImageFile.ThisFilePath = fileImagePath;
            newImageFile.ImageFileName = System.IO.Path.GetFileName(fileImagePath);
            newImageFile.ThisMainWindowViewModel = this;
            ImageFileList.Add(newImageFile);

            SelectedImageItem = newImageFile;
        }

        /// <summary>
        /// Files that Utils.IsRealImage rejects are skipped. With several accepted files, each is
        /// selected in turn and the last one stays selected. Exceptions are swallowed.
        /// </summary>
        private void ThisCanvas_Drop(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null)
                {
                    foreach (var fileImagePath in files)
                    {
                        if (Utils.IsRealImage(fileImagePath))
                        {
                            DoAddImage(fileImagePath);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #region 绘制矩形的算法
        /// <summary>
        /// The rectangle being dragged. It stays null until the mouse actually moves after a press.
        /// </summary>
        private System.Windows.Shapes.Rectangle rect;//画矩形
        private Point location; //存放鼠标按下时位置的坐标值
        private bool begin = false;//判断鼠标是否按下

        private void canvas_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            //当鼠标左键按下后，通过e.GetPosition()获取鼠标在整个屏幕中的位置
            location = e.GetPosition(ThisCanvas);
            // Resetting rect makes MouseMove create a new shape for this drag, so a click without
            // movement adds nothing.
            rect = null;
            begin = true;
        }

        /// <summary>
        /// Leaving the canvas mid-drag commits the rectangle as drawn so far and ends the drag,
        /// just like releasing the button.
        /// </summary>
        private void canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            if (SelectedImageItem != null && File.Exists(SelectedImageItem.ThisFilePath) && rect != null)
            {
                BitmapImage img = new BitmapImage(new Uri(SelectedImageItem.ThisFilePath));
                // p simplifies to canvas width divided by image width, which is the current
                // display scale. For a 1000 px image magnified twice, the canvas is 1210 wide and
                // p is 1.21. A shape at left 121 with width 242 is then stored as X 100 and width
                // 200. The int casts truncate any fractional part.
                var p = (1 - (img.PixelWidth - ThisCanvas.Width) / img.PixelWidth);
                Rect r = new Rect((int)(Canvas.GetLeft(rect) / p), (int)(Canvas.GetTop(rect) / p), (int)(rect.Width / p), (int)(rect.Height / p));
                SelectedImageItem.Rectangles.Add(r);
            }
            rect = null;
            begin = false;
        }

        /// <summary>
        /// Converts the finished shape back to image pixels so the stored rectangle does not depend
        /// on zoom. It also ends the drag.
        /// </summary>
        private void canvas_LeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedImageItem != null && File.Exists(SelectedImageItem.ThisFilePath) && rect != null)
            {
                BitmapImage img = new BitmapImage(new Uri(SelectedImageItem.ThisFilePath));
                // This is the same scale as in canvas_MouseLeave: canvas width divided by image
                // pixel width.
                var p = (1 - (img.PixelWidth - ThisCanvas.Width) / img.PixelWidth);
                Rect r = new Rect((int)(Canvas.GetLeft(rect) / p), (int)(Canvas.GetTop(rect) / p), (int)(rect.Width / p), (int)(rect.Height / p));
                SelectedImageItem.Rectangles.Add(r);
            }
            rect = null;
            begin = false;
        }

        private void canvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Checking both begin and the pressed button ignores moves that did not start with a
            // press on this canvas.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed && begin == true)
            {
                //e.GetPosition()获取鼠标当前所在位置
                System.Windows.Point CurPoint = e.GetPosition(ThisCanvas);
                //判断鼠标当前位置是否相对于起始位置发生过移动  & & 是否是第一次进入事件，若不是并且位置移动了，那么就意味着事件没有停止，那么就不需要再创建新的矩形
                if (CurPoint != location && rect == null)
                {
                    rect = new System.Windows.Shapes.Rectangle();
                    rect.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#80DC143C"));
                    ThisCanvas.Children.Add(rect);
                }
                // This covers the case where the pointer has not yet moved from the press point,
                // so there is no shape to resize.
                if (rect == null) return;
                ////得到的鼠标当前所在位置的坐标值与开始按下时的坐标值进行比较，算得矩形的长和宽
                rect.Width = Math.Abs(CurPoint.X - location.X);
                rect.Height = Math.Abs(CurPoint.Y - location.Y);

                //通过两个点的位置确定Canvas的Left,Top值，然后给它赋值,如果x2-x1>0，那么假如x1=200，那么Canvas.SetLeft返回的native值就应该是200，如果x2-x1小于0，那么此时的x2已经相当于变成起始点的位置了，Canvas.SetLeft返回的native就应该是x2的位置才对，所以此处的一下语句（Math.Min(CurPoint.X, location.X)）是会返回x2和x1中最小的那个值，这一点一定要考虑到
                Canvas.SetLeft(rect, Math.Min(CurPoint.X, location.X));
                // Taking the minimum corner puts the shape at (150,50) in that example, so it
                // always spans the two points.
                Canvas.SetTop(rect, Math.Min(CurPoint.Y, location.Y));
            }
        }
        #endregion
    }
}
