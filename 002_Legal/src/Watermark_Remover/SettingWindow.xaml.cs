/*
 * Settings and about window. It fills the language box from UserLanguageEnum and sets the current
 * language on AboutUs again. Hyperlink clicks pass the string in each link's Tag to AboutUs.Link
 * for site links or LinkHandler.Link for product links.
 */
using System.Windows;
using System.Windows.Documents;
using Watermark_Remover.Helpers;

namespace Watermark_Remover
{
    /// <summary>
    /// 设置与关于：语言选择（AboutUs.Language）及开发者、网站、产品与协议信息
    /// </summary>
    public partial class SettingWindow : Window
    {
        public SettingWindow()
        {
            InitializeComponent();
            cbLanguage.ItemsSource = UserLanguageExtend.GetLanguageList<UserLanguageEnum>();
            // Setting the language again fills the product list for it.
            AboutUs.Instance.Language = AboutUs.Instance.Language;
        }

        private void OpenLink(object sender, RoutedEventArgs e)
        {
            // Tag must hold a string; any other value throws at the cast.
            AboutUs.Link((string)((Hyperlink)sender).Tag);
        }

        private void OpenProduct(object sender, RoutedEventArgs e)
        {
            LinkHandler.Link((string)((Hyperlink)sender).Tag);
        }
    }
}
