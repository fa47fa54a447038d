/*
 * Dialog model for the toast shown when uses run out. Both commands close through the host's
 * CloseAction. The open-VIP path first sets Result to true, so an awaiting caller can tell the two
 * exits apart. It then asks the default account, if there is one, to show its purchase view.
 */
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using System;

namespace EasyPay.ViewModel
{
    /// <summary>
    /// 次数用尽提示：关闭，或关闭后打开购买界面（结果为真）
    /// </summary>
    public class LimitToastViewModel : IDialogResultable<bool>
    {
        public bool Result { get; set; }
        public Action CloseAction { get; set; }
        public RelayCommand CloseCommand { get; set; }
        public RelayCommand OpenVipCommand { get; set; }

        public LimitToastViewModel()
        {
            CloseCommand = new RelayCommand(() => CloseAction?.Invoke());
            OpenVipCommand = new RelayCommand(OnOpenVip);
        }

        private void OnOpenVip()
        {
            Result = true;
            CloseAction?.Invoke();
            // DefaultAccount stays null in a UWP environment.
            UserAccountHelper.DefaultAccount?.ShowPurchaseView();
        }
    }
}
