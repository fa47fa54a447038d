/*
 * View model for the purchase dialog, whose result a caller can await as either object or bool.
 * The bool result is an explicit interface property kept apart from the public object one. Close
 * runs whatever CloseAction the dialog host supplied.
 */
using GalaSoft.MvvmLight;
using HandyControl.Tools.Extension;
using System;

namespace EasyPay.ViewModel
{
    /// <summary>
    /// 购买（vip）界面：调用方以 object 或 bool 等待其结果
    /// </summary>
    public class BuyVIPViewModel : ViewModelBase, IDialogResultable<object>, IDialogResultable<bool>
    {
        /// <summary>
        /// 为真表示正在进入软件初期，直接弹出的购买界面
        /// </summary>
        public bool IsRightNowBuy { get; set; }
        public object Result { get; set; }
        bool IDialogResultable<bool>.Result { get; set; }
        public Action CloseAction { get; set; }

        public void Close()
        {
            CloseAction?.Invoke();
        }
    }
}
