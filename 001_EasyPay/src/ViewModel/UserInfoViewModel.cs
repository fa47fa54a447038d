/*
 * Backs the user-info dialog by mirroring UserAccountHelper.DefaultAccount. GetUserAccountMessage
 * copies the login status, the VIP flag and a UserInfo snapshot on the UI dispatcher, and it runs
 * again whenever the account raises CurrentLoginStatusChanged. Derived flags choose between
 * spinner, login popup, retry button and user details from the status and platform. Commands log
 * out, or open the account-cancellation or VIP purchase dialog.
 */
using EasyPay.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using TorlaVex.AnalysisReport;
using System;

namespace EasyPay.ViewModel
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfoViewModel : ViewModelBase, IDialogResultable<bool>
    {
        /// <summary>
        /// 对话框结果
        /// </summary>
        public bool Result { get; set; }
        public Action CloseAction { get; set; }
        bool isVIP;
        /// <summary>
        /// 是否是VIP用户
        /// </summary>
        public bool IsVIP
        {
            get { return isVIP; }
            set
            {
                // BuyVipButtonContent is computed from IsVIP, so its change notice is raised here;
                // without it the button text would not update.
                Set(ref isVIP, value);
                // 刷新按钮颜色
                RaisePropertyChanged(nameof(BuyVipButtonContent));

            }
        }

        Torlavex.Models.Platform currentPlatform;
        public Torlavex.Models.Platform CurrentPlatform
        {
            get { return currentPlatform; }
            // No change notice is raised here. Bindings see the platform-dependent flags only when
            // UserLoginStatus next re-raises them.
            set { currentPlatform = value; }
        }
        LoginStatus loginStatus;
        /// <summary>
        /// 用户登录状态
        /// </summary>
        public LoginStatus UserLoginStatus
        {
            get { return loginStatus; }
            set
            {
                // Each flag derived from the login status is re-raised here, since none of them
                // has a setter of its own.
                Set(ref loginStatus, value);
                RaisePropertyChanged(nameof(IsShowCircleProgress));
                RaisePropertyChanged(nameof(IsShowWeChatAndAliLoginPopup));
                RaisePropertyChanged(nameof(IsShowReloadButton));
                RaisePropertyChanged(nameof(IsShowUserInfo));
            }
        }
        /// <summary>
        /// 是否显示加载动画 暂时使用原有动画
        /// </summary>
        public bool IsShowCircleProgress
        {
            get
            {
                return UserLoginStatus == LoginStatus.Loading;
            }
        }
        /// <summary>
        /// 是否显示微信支付宝登录弹窗
        /// </summary>
        public bool IsShowWeChatAndAliLoginPopup
        {
            get
            {
                // Fail on win32 shows the login popup, and Fail on uwp shows the retry button
                // instead. Loading shows only the spinner, and Suc shows only the user info.
                return UserLoginStatus == LoginStatus.Fail && CurrentPlatform == Torlavex.Models.Platform.win32;
            }
        }
        /// <summary>
        /// 是否显示重试按钮
        /// </summary>
        public bool IsShowReloadButton
        {
            get
            {
                return UserLoginStatus == LoginStatus.Fail && CurrentPlatform == Torlavex.Models.Platform.uwp;
            }
        }
        /// <summary>
        /// 是否显示退出按钮
        /// </summary>
        public bool IsShowExitButton
        {
            get
            {
                return CurrentPlatform == Torlavex.Models.Platform.win32;
            }
        }
        /// <summary>
        /// 是否展示用户信息
        /// </summary>
        public bool IsShowUserInfo
        {
            get
            {
                return UserLoginStatus == LoginStatus.Suc;
            }
        }
        /// <summary>
        /// vip按钮文案
        /// </summary>
        public string BuyVipButtonContent
        {
            get
            {
                // Non-VIP users see 升级 and VIP users see 续费. IsVIP is false whenever the login is
                // not Suc, so logged-out users also see 升级.
                if(!IsVIP)
                {
                    return "升级";
                }
                else
                {
                    return "续费";
                }
            }
        }
        /// <summary>
        /// 退出账号
        /// </summary>
        public RelayCommand LogoutCommand { get; set; }
        /// <summary>
        /// 账号注销
        /// </summary>
        public RelayCommand AccountCancellationCommand { get; set; }
        /// <summary>
        /// 购买VIP
        /// </summary>
        public RelayCommand BuyVipCommand { get; set; }
        Model.UserInfo userInfo;
        public Model.UserInfo UserInfo
        {
            get
            {
                return userInfo;
            }
            set
            {
                Set(ref userInfo, value);
            }
        }
        /// <summary>
        /// GetUserAccountMessage runs before CurrentPlatform is assigned, so the flags first raised
        /// there see the platform's default value.
        /// </summary>
        public UserInfoViewModel()
        {
            // 初始化数据
            GetUserAccountMessage();
            // 初始化订阅
            UserAccountHelper.DefaultAccount.CurrentLoginStatusChanged += DefaultAccount_CurrentLoginStatusChanged;
            BuyVipCommand = new RelayCommand(OnBuyVipCommand, false);
            LogoutCommand = new RelayCommand(Logout, false);
            AccountCancellationCommand = new RelayCommand(AccountCancellation, false);
            CurrentPlatform = UserAccountHelper.DefaultAccount.CurrentPlatform;

        }
        /// <summary>
        /// 设置数据源
        /// </summary>
        public void GetUserAccountMessage()
        {
            // Invoke runs the update synchronously on the UI thread, so status events raised from
            // other threads can still set bound properties. The account's User is read only when
            // the status is Suc.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                UserLoginStatus = UserAccountHelper.DefaultAccount.CurrentLoginStatus;
                IsVIP = UserAccountHelper.DefaultAccount.CurrentLoginStatus == LoginStatus.Suc
                        && UserAccountHelper.DefaultAccount.User.IsVIP;
                // Any status other than Suc leaves the previous UserInfo snapshot in place.
                if (UserLoginStatus == LoginStatus.Suc)
                {
                    // Name prefers ShowName and falls back to UserName when ShowName is null,
                    // empty or whitespace.
                    this.UserInfo = new Model.UserInfo
                    {
                        Name = string.IsNullOrWhiteSpace(UserAccountHelper.DefaultAccount.User.ShowName) ? UserAccountHelper.DefaultAccount.User.UserName : UserAccountHelper.DefaultAccount.User.ShowName,
                        IsVIP = UserAccountHelper.DefaultAccount.User.IsVIP,
                        ExpireDate = UserAccountHelper.DefaultAccount.User.ExpiredDate
                    };
                }
            });
        }

        /// <summary>
        /// Runs on the thread that raises the event; GetUserAccountMessage moves the work to the
        /// dispatcher itself.
        /// </summary>
        private void DefaultAccount_CurrentLoginStatusChanged(LoginStatus loginStatus)
        {
            GetUserAccountMessage();
        }
        /// <summary>
        /// 退出登录命令
        /// </summary>
        private void Logout()
        {
            // UserInfo is cleared and the dialog closes in every case, but logout and its report
            // run only when logged in. UserLogoutAsync is not awaited.
            this.UserInfo = null;
            if (UserLoginStatus == LoginStatus.Suc)
            {
                UserAccountHelper.DefaultAccount.UserLogoutAsync();
                AnalysisReportHelper.Report_LoginOutState();
            }
            CloseAction?.Invoke();
        }
        /// <summary>
        /// 账号注销
        /// </summary>
        private void AccountCancellation()
        {
            // Opens the cancellation dialog without awaiting its result, so this command returns
            // at once.
            Dialog.Show<AccountCancellation>("").GetResultAsync<object>();
        }
        /// <summary>
        /// 购买 vip 命令
        /// </summary>
        private void OnBuyVipCommand()
        {
            // The report names this page as the source, then the purchase dialog opens without its
            // bool result being awaited.
            TorlaVex.AnalysisReport.AnalysisReportHelper.Report_OpenVipPage("个人信息");
            Dialog.Show<View.BuyVIP>("").GetResultAsync<bool>();
        }
    }
}
