/*
 * VIP info tip control. The constructor only loads its XAML and sets no data context, so its
 * bindings use the inherited one.
 */
using EasyPay.Control;
using EasyPay.Tool;
using HandyControl.Controls;
using Netpower.Models.App;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EasyPay.View
{
    /// <summary>
    /// VipInfoTip.xaml 的交互逻辑
    /// </summary>
    public partial class VipInfoTip : UserControl
    {
        public VipInfoTip()
        {
            InitializeComponent();

        }
    }
}
