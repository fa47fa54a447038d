/*
 * Border control whose checkbox writes its checked state into the shared
 * UserAccountHelper.IsDisplayAdvertisement flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// LeaveWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LeaveWindow : Border
    {
        public LeaveWindow()
        {
            InitializeComponent();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UserAccountHelper.IsDisplayAdvertisement = (sender as CheckBox).IsChecked.Value;
        }

    }
}
