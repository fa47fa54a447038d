/*
 * Binding converter that hides an element when its bound text is null or empty.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace EasyPay.Tool
{
    /// <summary>
    /// 判断是否为null或者空
    /// </summary>
    public class NullOrEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value becomes null through the as-cast and collapses, while
            // whitespace-only text stays visible.
            return !string.IsNullOrEmpty(value as String) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
