/*
 * Code-behind for the VIP purchase control. It binds a BuyVIPViewModel, shrinks the three texts'
 * fonts once loaded according to the longest text, closes through the view model, and opens a
 * subscription dialog.
 */
using EasyPay.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace EasyPay.View
{
    /// <summary>
    /// BuyVIP.xaml 的交互逻辑
    /// </summary>
    public partial class BuyVIP : UserControl
    {
        public BuyVIP()
        {
            InitializeComponent();
            this.DataContext = new BuyVIPViewModel();
            this.Loaded += BuyVIP_Loaded;
        }

        /// <summary>
        /// Takes the greatest of the three text lengths, with ties going to the later text, and
        /// passes it to ShrinkFonts.
        /// </summary>
        private void BuyVIP_Loaded(object sender, RoutedEventArgs e)
        {
            int num;
            if (text1.Text.Length > text2.Text.Length)
            {
                num = text1.Text.Length;
                if (text1.Text.Length <= text3.Text.Length)
                {
                    num = text3.Text.Length;
                }
            }
            else
            {
                num = text2.Text.Length;
                if (text2.Text.Length <= text3.Text.Length)
                {
                    num = text3.Text.Length;
                }
            }
            ShrinkFonts(num);
        }

        /// <summary>
        /// Both checks run in order, so the second one overrides the first. Example: 35 characters
        /// sets 13 and then 11. 32 characters gives 13. 30 or fewer leaves the XAML sizes
        /// unchanged.
        /// </summary>
        private void ShrinkFonts(int num)
        {
            if (30 < num)
            {
                text1.FontSize = 13;
                text2.FontSize = 13;
                text3.FontSize = 13;
            }
            if (num > 33)
            {
                text1.FontSize = 11;
                text2.FontSize = 11;
                text3.FontSize = 11;
            }
        }

        /// <summary>
        /// Does nothing if the data context is not a BuyVIPViewModel.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as BuyVIPViewModel)?.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Shows a new SubscribeControl through HandyControl's Dialog, passing "BuyVIP" as the
            // dialog token.
            HandyControl.Controls.Dialog.Show(new Control.SubscribeControl(), "BuyVIP");
        }
    }
}
