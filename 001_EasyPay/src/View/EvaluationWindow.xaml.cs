/*
 * Borderless-style evaluation window. The view model gets a reference to the window before it
 * becomes the data context, and pressing the left button anywhere on the window drags it.
 */
using EasyPay.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyPay.View
{
    /// <summary>
    /// EvaluationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EvaluationWindow : Window
    {
        public EvaluationWindow()
        {
            InitializeComponent();
            EvaluationWindowViewModel model = new EvaluationWindowViewModel();
            model.Window = this;
            this.DataContext = model;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so it is called only in that state.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
