/*
 * View model for the account cancellation dialog. Typing into InputContent enables the
 * cancellation button only when the text exactly matches the localized confirmation phrase. The
 * display and close-confirm commands show and hide the confirmation panel. Cancellation posts the
 * account's access token to the cancellation address and logs out when the result is OK. Every
 * close path goes through CloseAction, which the dialog host supplies.
 */
using EasyPay.JsonModel;
using EasyPay.Tool;
using EasyPay.Utils;
using EasyPay.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RestSharp;
using System;
using System.Windows;

namespace EasyPay.ViewModel
{
    public class AccountCancellationViewModel : ViewModelBase, HandyControl.Tools.Extension.IDialogResultable<Object>
    {
        private string inputContent;
        private bool btnDoCancellationIsEnabled;
        /// <summary>
        /// Starts collapsed, so the confirmation panel stays hidden until
        /// DisplayAccountCancellationCommand runs.
        /// </summary>
        private Visibility confirmVisibility = Visibility.Collapsed;
        /// <summary>
        /// One client per view model, with a 30000 ms timeout.
        /// </summary>
        protected RestClient restClient = new RestClient()
        {
            Timeout = 30000
        };
        public string InputContent
        {
            get { return inputContent; }
            set
            {
                Set(() => InputContent, ref inputContent, value);
                // Recomputed on every set, so the button turns off again once the text stops
                // matching. Null or empty input never matches the phrase.
                if (value == LanguageHelper.GetValue("AccountCancellationContent14"))
                {
                    this.BtnDoCancellationIsEnabled =true;
                }
                else
                {
                    this.BtnDoCancellationIsEnabled = false;
                }
            }
        }

        public bool BtnDoCancellationIsEnabled
        {
            get { return btnDoCancellationIsEnabled; }
            set
            {
                Set(() => BtnDoCancellationIsEnabled, ref btnDoCancellationIsEnabled, value);
            }
        }

        public Visibility ConfirmVisibility
        {
            get { return confirmVisibility; }
            set
            {
                Set(() => ConfirmVisibility, ref confirmVisibility, value);
            }
        }

        public RelayCommand CancellationCommand { get; set; }

        public RelayCommand DisplayAccountCancellationCommand { get; set; }
        public RelayCommand CloseConfirmCommand { get; set; }
        public RelayCommand CloseCommand { get; set; }


        public AccountCancellationViewModel()
        {
            CancellationCommand = new RelayCommand(Cancellation);
            DisplayAccountCancellationCommand = new RelayCommand(DisplayAccountCancellation);
            CloseConfirmCommand = new RelayCommand(CloseConfirm);
            CloseCommand = new RelayCommand(Close);
        }
        /// <summary>
        /// Rechecks the phrase regardless of the button state, and does nothing without a
        /// NationUserAccount. The dialog closes whether the request succeeds, fails or throws; a
        /// thrown error is shown first.
        /// </summary>
        private void Cancellation()
        {
            NationUserAccount user = UserAccountHelper.DefaultAccount as NationUserAccount;
            if(user != null && this.InputContent == LanguageHelper.GetValue("AccountCancellationContent14"))
            {
                try
                {
                    LantanexJsonModel jsonModel = new LantanexJsonModel();
                    // The request body carries only the current account's access token.
                    jsonModel.accessToken = user.accessToken;
                    var request = new RestRequest(AccountConfig.AccountCancellation_URL, Method.POST, RestSharp.DataFormat.Json);
                    request.AddJsonBody(jsonModel);
                    var resp = restClient.Post<LantanexWrapPrivilegeJsonModel>(request);
                    // A result that is not OK skips logout, and the dialog still closes below.
                    if (user.IsResultOK(resp))
                    {
                        // DefaultAccount is the same object as user here, because user was cast
                        // from it.
                        UserAccountHelper.DefaultAccount.UserLogoutAsync();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
                // Also reached after an exception has been shown, so the dialog closes in every
                // case that passed the check above.
                this.CloseAction?.Invoke();
            }
        }
        /// <summary>
        /// 显示账号注销窗口
        /// </summary>
        private void DisplayAccountCancellation()
        {
            this.ConfirmVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 关闭账号注销窗口
        /// </summary>
        private void CloseConfirm()
        {
            this.ConfirmVisibility = System.Windows.Visibility.Collapsed;
        }
        private void Close()
        {
            this.CloseAction?.Invoke();
        }

        #region 窗体交互
        /// <summary>
        /// 支持数据从当前视图，传出到外部视图
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// Supplied by the dialog host. The null-conditional calls make closing a no-op while it is
        /// unset.
        /// </summary>
        public Action CloseAction { get; set; }
        #endregion
    }
}
