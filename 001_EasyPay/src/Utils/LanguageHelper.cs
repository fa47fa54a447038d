/*
 * Loads WPF string dictionaries from /Languages/<culture>.xaml and looks up strings in them. It
 * also holds a regex-based number parser and a reflection-based property copier. The culture name
 * is read from the current thread and cached in cachedLanguage. LoadLanguage merges the matching
 * dictionary into the application resources, while GetValue reloads a dictionary on every call and
 * falls back to en-US.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

namespace EasyPay.Utils
{
    public class LanguageHelper
    {
        /// <summary>
        /// Null or blank means the name has not been read yet, so the getter reads again on each
        /// access. Under the invariant culture the name is empty, so the read repeats every time.
        /// </summary>
        private static string cachedLanguage=null;

        public static string Getlanguage
        {
            get
            {
                if (string.IsNullOrWhiteSpace(cachedLanguage))
                {
                    try
                    {
                        cachedLanguage = Thread.CurrentThread.CurrentCulture.Name;
                    }
                    catch
                    {
                        cachedLanguage = null;
                    }
                }
                return cachedLanguage;
            }
            private set {
                cachedLanguage = value;
            }
        }
        /// <summary>
        /// AppViewModel.xaml.cs 构造函数中先使用方法
        /// </summary>
        public static void LoadLanguage()
        {
            ResourceDictionary app=null;
            try
            {
                var language = Getlanguage;
                if (string.IsNullOrWhiteSpace(language))
                {
                    // Only the UI culture switches to en-US. The file name still comes from
                    // CurrentCulture, which this assignment does not change, and that name is then
                    // cached.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                    var currentInfo = CultureInfo.CurrentCulture;
                    app = Application.LoadComponent(new Uri($"/Languages/{currentInfo.Name}.xaml", UriKind.Relative)) as ResourceDictionary;
                    Getlanguage = currentInfo.Name;
                }
                else
                {
                    // For example, zh-CN loads /Languages/zh-CN.xaml. A culture with no such file
                    // makes LoadComponent throw, which lands in the catch below.
                    app = Application.LoadComponent(new Uri($"/Languages/{language}.xaml", UriKind.Relative)) as ResourceDictionary;
                }
            }
            catch
            {
                // Any failure above falls back to en-US. If that load fails too, the exception
                // leaves the method.
                app = Application.LoadComponent(new Uri("/Languages/en-US.xaml", UriKind.Relative)) as ResourceDictionary;
            }
            // Each call adds another merged dictionary. On duplicate keys, WPF uses the dictionary
            // added last.
            Application.Current.Resources.MergedDictionaries.Add(app);
        }
        /// <summary>
        /// 根据常量值给定xaml语言文件
        /// </summary>
        /// <param name="key"></param>
        public static string GetValue(string key)
        {
            // An empty string also means not found, so a key whose stored value prints as empty
            // text triggers the en-US lookup as well.
            var value = string.Empty;
            var language = Getlanguage;
            ResourceDictionary app = null;
            try
            {
                if (string.IsNullOrWhiteSpace(language))
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                    var currentInfo = CultureInfo.CurrentCulture;
                    app = Application.LoadComponent(new Uri($"/Languages/{currentInfo.Name}.xaml", UriKind.Relative)) as ResourceDictionary;
                    Getlanguage = currentInfo.Name;
                }
                else
                {
                    app = Application.LoadComponent(new Uri($"/Languages/{language}.xaml", UriKind.Relative)) as ResourceDictionary;
                }
                // Keys are compared by their ToString text. If the loaded resource is not a
                // ResourceDictionary, app is null here and the empty catch absorbs the exception.
                foreach (var item in app.Keys)
                {
                    if (item.ToString() == key)
                    {
                        value = app[key].ToString();
                        break;
                    }
                }
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(value))
            {
                // A culture with no dictionary of its own, or a key that its dictionary lacks,
                // reads the en-US one, as LoadLanguage does.
                app = Application.LoadComponent(new Uri("/Languages/en-US.xaml", UriKind.Relative)) as ResourceDictionary;
                value = app.Contains(key) ? app[key].ToString() : value;
            }
            return value;
        }
        /// <summary>
        /// 根据区域信息获取语言设置
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string GetLanguage(string lang)
        {
            try
            {
                // Returns the text before the first hyphen: zh-CN gives zh and en gives en. Only a
                // null lang throws, which falls back to en.
                return lang.Split('-')[0];
            }
            catch
            {
                return "en";
            }
        }
    }

    public static class Utils
    {
        /// <summary>
        /// 从字符串中获取数值
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static double GetDoubleFromString(this string source)
        {
            double price = 0;
            // Every character except digits, dots and minus signs is removed before parsing. So
            // "¥12.50" gives 12.5, "1,299" gives 1299, and "1-2" fails to parse and returns -1.
            if (double.TryParse(Regex.Replace(source, @"[^\d.\-]", ""), out price))
            {
                return price;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <param name="_object"></param>
        /// <returns></returns>
        public static T DeepClone<T>(this T _object)
        {
            // Copies each public writable property into a new instance of the runtime type, which
            // needs a parameterless constructor. Referenced objects are assigned as they are, so
            // the original and the copy share them.
            var type = _object.GetType();
            var t = System.Activator.CreateInstance(type);
            var properties = type.GetProperties();
            foreach (var item in properties)
            {
                if (item.CanWrite)
                    item.SetValue(t, item.GetValue(_object));
            }
            return (T)t;
        }
    }
}
