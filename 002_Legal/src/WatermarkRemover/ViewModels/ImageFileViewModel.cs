/*
 * Wraps one image entry of the main window's list: the displayed file name, its path, the
 * rectangles chosen on it and a delete command. The command reaches back through
 * ThisMainWindowViewModel, which must be set before it runs, and moves the selection to a
 * neighbouring entry before removing this one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using OpenCvSharp;
using System.Collections.Generic;
using Watermark_Remover.Helpers;

namespace WatermarkRemover.ViewModels
{
    public class ImageFileViewModel : ViewModelBase
    {
        public string ImageFileName
        {
            get => imageFileName;
            set
            {
                imageFileName = value;
                RaisePropertyChanged(() => ImageFileName);
            }
        }

        public string ThisFilePath { get; set; }

        public MainWindowViewModel ThisMainWindowViewModel { get; set; }

        public List<Rect> Rectangles;

        private string imageFileName = string.Empty;

        public RelayCommand DeleteCommand { get; private set; }

        public ImageFileViewModel()
        {
            this.Rectangles = new List<Rect>();
            DeleteCommand = new RelayCommand(() =>
            {
                var index = ThisMainWindowViewModel.ImageFileList.IndexOf(this);
                // Removing index 2 of 4 selects index 1, and removing index 0 of 4 selects index
                // 1. Removing the sole entry clears the main view model instead of selecting
                // anything.
                if (index > 0)
                {
                    ThisMainWindowViewModel.SelectedImageItem = ThisMainWindowViewModel.ImageFileList[index - 1];
                    ThisMainWindowViewModel.ImageFileList.Remove(this);
                }
                else if (ThisMainWindowViewModel.ImageFileList.Count == 1)
                {
                    ThisMainWindowViewModel.Clear();
                }
                else
                {
                    ThisMainWindowViewModel.SelectedImageItem = ThisMainWindowViewModel.ImageFileList[index + 1];
                    ThisMainWindowViewModel.ImageFileList.Remove(this);
                }
            });
        }
    }
}
