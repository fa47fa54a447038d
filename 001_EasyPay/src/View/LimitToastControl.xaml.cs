/*
 * Code-behind for the limit toast. It binds a LimitToastViewModel and replaces the tip text with a
 * fixed message only on the HZStore platform.
 */
using EasyPay.ViewModel;
using Netpower.Models.App;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// LimitToastControl.xaml 的交互逻辑
    /// </summary>
    public partial class LimitToastControl : UserControl
    {
        public LimitToastControl()
        {
            InitializeComponent();
            this.DataContext = new LimitToastViewModel();
            // Reads the platform at construction, so UserAccountHelper.Initialize must run earlier
            // for this to apply.
            if (UserAccountHelper.CurrentPlatform == PublishPlatform.HZStore)
            {
                txtNeedVipTip.Text = "对不起，您的免费次数已使用完毕";
            }
        }
    }
}
