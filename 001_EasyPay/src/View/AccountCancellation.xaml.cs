/*
 * Code-behind for the account cancellation control. It binds a new AccountCancellationViewModel,
 * and its click handler calls DoCancellation only when tbConfirm holds exactly the localized
 * confirmation phrase.
 */
using EasyPay.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// AccountCancellation.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCancellation : UserControl
    {
        public AccountCancellation()
        {
            InitializeComponent();
            this.DataContext = new AccountCancellationViewModel();
        }

        private void DoCancellation(object sender, RoutedEventArgs e)
        {
            // The comparison is exact and case-sensitive, so any extra space or other difference
            // skips the call.
            if(tbConfirm.Text == Utils.LanguageHelper.GetValue("AccountCancellationContent14"))
            {
                try
                {
                    DoCancellation();
                }
                catch(Exception)
                {

                }
            }
        }

        private void DoCancellation()
        {
           
        }
    }
}
