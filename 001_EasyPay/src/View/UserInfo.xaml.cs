/*
 * Code-behind for the user info control. It binds a new UserInfoViewModel and closes through that
 * view model's CloseAction.
 */
using EasyPay.Model;
using EasyPay.Control;
using EasyPay.Tool;
using EasyPay.ViewModel;
using HandyControl.Controls;
using Netpower.Models.App;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// UserInfo.xaml 的交互逻辑
    /// </summary>
    public partial class UserInfo : UserControl
    {
        public UserInfo()
        {
            InitializeComponent();
            this.DataContext = new UserInfoViewModel();
        }

        /// <summary>
        /// Does nothing if the data context is a different type or no CloseAction was assigned.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as UserInfoViewModel)?.CloseAction?.Invoke();
        }

    }
}
