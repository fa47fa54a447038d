/*
 * Lists the default account's subscription prices and starts a purchase from a choice. On load it
 * asks the account for the privilege items of the goods ids in AccountConfig, and binds the list
 * only when that call reports success. A selection with no signed-in user opens the login view.
 * With a user, it opens the QR code dialog and hands the item to the dialog's view model. Nothing
 * happens when the selection is cleared, because the pattern match then fails.
 */
using EasyPay.ViewModel;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.Control
{
    /// <summary>
    /// 订阅价格列表：选中一项后弹出其支付二维码
    /// </summary>
    public partial class SubscribeControl : UserControl
    {
        public SubscribeControl()
        {
            InitializeComponent();
        }

        private async void SubscribeControl_Loaded(object sender, RoutedEventArgs e)
        {
            var account = UserAccountHelper.DefaultAccount;
            if (await account.GetAllPrivilegeItem(AccountConfig.GetGoodsIds()))
            {
                lbPrivileges.ItemsSource = account.Privileges;
            }
        }

        private void Privilege_Selected(object sender, SelectionChangedEventArgs e)
        {
            if (lbPrivileges.SelectedItem is PrivilegeItem item)
            {
                // A purchase is made for a signed-in user only.
                if (UserAccountHelper.DefaultAccount.User == null)
                    UserAccountHelper.DefaultAccount.ShowLoginView();
                else
                    Dialog.Show<View.QRCode>("BuyVIP").Initialize<QRCodeViewModel>(vm => vm.Privilege = item).GetResultAsync<object>();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Dialog)?.Close();
        }
    }
}
