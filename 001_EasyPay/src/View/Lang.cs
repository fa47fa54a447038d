/*
 * XAML markup extension that returns localized text for a key. The static constructor loads one
 * comma-separated resource file per language code into a shared dictionary. Both ProvideValue
 * overloads look up Key under the language part of the current thread's culture, and return a
 * fixed placeholder when the language or key is missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Resources;

namespace EasyPay.View
{
    public class Lang : MarkupExtension
    {
        /// <summary>
        /// Outer key is the language code, inner map is key to text.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> dict;

        static Lang()
        {
            dict = new Dictionary<string, Dictionary<string, string>>();
            // Eleven codes are tried, and any whose file fails to load is simply absent from dict.
            var names = new string[] { "zh", "en", "pt", "es", "vi", "th", "de", "fr", "ru", "ko", "ja" };
            foreach (var name in names)
            {
                try
                {
                    Dictionary<string, string> regionDict;
                    if (TryLoad(name, out regionDict))
                    {
                        dict.Add(name, regionDict);
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// A failure before the dictionary is created returns false. A failure while reading, such
        /// as a duplicate key making Add throw, keeps the entries read so far and still returns
        /// true.
        /// </summary>
        static bool TryLoad(string name, out Dictionary<string, string> regionDict)
        {
            regionDict = null;
            try
            {
                StreamResourceInfo info = Application.GetResourceStream(new Uri(string.Format("Resources/Globalization/{0}.txt", name), UriKind.Relative));
                regionDict = new Dictionary<string, string>();
                using StreamReader reader = new StreamReader(info.Stream);
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Only the first two comma-separated parts are used. Example:
                    // "Title,Hello,World" maps "Title" to "Hello", and lines without a comma are
                    // skipped.
                    if (!string.IsNullOrEmpty(line) && line.Contains(","))
                    {
                        string[] keyValues = line.Split(',');
                        regionDict.Add(keyValues[0], keyValues[1]);
                    }
                }
            }
            catch (Exception)
            {

            }
            return regionDict != null;
        }

        public Lang()
            : base()
        {

        }

        public Lang(string key)
            : this()
        {
            this.Key = key;
        }

        /// <summary>
        /// Lets XAML map the Key property to the constructor's "key" parameter.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key { get; private set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
            if (cultureInfo != null)
            {
                string cultureName = cultureInfo.Name;
                // Example: "en-US" gives "en" and "zh-Hans-CN" gives "zh". The invariant culture's
                // empty name matches no language.
                string languageName = cultureName.Contains("-") ? cultureName.Split('-')[0] : cultureName;
                Dictionary<string, string> regionDict;
                string text;
                if (dict.TryGetValue(languageName, out regionDict) && regionDict.TryGetValue(Key, out text))
                {
                    return text;
                }
            }
            return "<Translation not found>";
        }

        /// <summary>
        /// Same lookup for callers in code that want a string rather than a markup value.
        /// </summary>
        public string ProvideValue()
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
            if (cultureInfo != null)
            {
                string cultureName = cultureInfo.Name;
                string languageName = cultureName.Contains("-") ? cultureName.Split('-')[0] : cultureName;
                Dictionary<string, string> regionDict;
                string text;
                if (dict.TryGetValue(languageName, out regionDict) && regionDict.TryGetValue(Key, out text))
                {
                    return text;
                }
            }
            return "<Translation not found>";
        }

    }
}
