/*
 * Binds a new QRCodeViewModel to the QR code control at construction and holds no other logic.
 */
using EasyPay.ViewModel;
using QRCoder;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// QRCode.xaml 的交互逻辑
    /// </summary>
    public partial class QRCode : UserControl
    {
        public QRCode()
        {
            InitializeComponent();
            this.DataContext = new QRCodeViewModel();
        }
    }
}
