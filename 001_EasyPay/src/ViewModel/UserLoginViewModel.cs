/*
 * Backs the login dialog without change notification. Each of the Alipay and WeChat commands
 * registers a login-type callback and awaits UserLoginAsync. On success it sets Result to true and
 * closes through CloseAction; a failed login leaves the dialog open with Result false.
 */
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using System;

namespace EasyPay.ViewModel
{
    /// <summary>
    /// 用户登录
    /// </summary>
    public class UserLoginViewModel : IDialogResultable<bool>
    {
        /// <summary>
        /// 关闭用户信息页面
        /// </summary>
        public RelayCommand CloseCommand { get; set; }
        /// <summary>
        /// 支付宝支付命令
        /// </summary>
        public RelayCommand AliPayCommand { get; set; }
        /// <summary>
        /// 微信支付命令
        /// </summary>
        public RelayCommand WechatCommand { get; set; }
        /// <summary>
        /// 对话框结果
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// When this is null, a successful login still sets Result but nothing closes.
        /// </summary>
        public Action CloseAction { get; set; }
        public UserLoginViewModel()
        {
            CloseCommand = new RelayCommand(OnClose, false);
            AliPayCommand = new RelayCommand(OnAliPay, false);
            WechatCommand = new RelayCommand(OnWechat, false);
        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        public void OnClose()
        {
            // Closing without logging in leaves Result at its default of false.
            CloseAction?.Invoke();
        }
        /// <summary>
        /// 支付宝登录
        /// </summary>
        public async void OnAliPay()
        {
            UserAccountHelper.DefaultAccount.SetWin32LoginType(() =>
            {
                return LoginType.ALI;
            });
            var result = await UserAccountHelper.DefaultAccount.UserLoginAsync();

            // On failure nothing is shown and the dialog stays open, so the user can pick either
            // method again.
            if (result)
            {
                Result = true;
                CloseAction?.Invoke();
            }
        }
        /// <summary>
        /// 微信登录
        /// </summary>
        public async void OnWechat()
        {
            UserAccountHelper.DefaultAccount.SetWin32LoginType(() =>
            {
                return LoginType.WeChat;
            });
            var result = await UserAccountHelper.DefaultAccount.UserLoginAsync();
            if (result)
            {
                Result = true;
                CloseAction?.Invoke();
            }
        }
    }
}
