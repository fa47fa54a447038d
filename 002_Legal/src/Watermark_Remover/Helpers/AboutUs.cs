/*
 * Supplies display data for contact details, legal page links and a list of other products
 * filtered by the saved UI language. The shared instance lives in the application resources under
 * the key AboutUs. Setting Language saves it to user settings and rebuilds
 * ProductObservableCollection on the UI dispatcher from ProductList, which is parsed once from an
 * embedded JSON resource. Each change to that collection is raised again as a property change. The
 * privacy and agreement URLs depend on the cached _language field, which is filled only when
 * Language is read or written.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Watermark_Remover.Properties;

namespace Watermark_Remover.Helpers
{
    public class AboutUs : INotifyPropertyChanged
    {
        /// <summary>
        /// The cast throws InvalidCastException if the resource under this key has some other type,
        /// so the resource must be registered before first use.
        /// </summary>
        public static AboutUs Instance => (AboutUs)Application.Current.Resources["AboutUs"];

        /// <summary>
        /// Holds the last language read or written through Language. It stays null until then,
        /// which sends the URL properties to their default branch.
        /// </summary>
        private string _language;

        public ObservableCollection<object> ProductObservableCollection { get; set; } = new ObservableCollection<object>();

        public AboutUs()
        {
            // Every collection change is forwarded as a PropertyChanged for the collection
            // property itself. Bindings that watch the property, rather than the collection
            // events, then update too.
            ProductObservableCollection.CollectionChanged += ProductObservableCollection_CollectionChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void ProductObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProductObservableCollection)));
        }

        public string Language
        {
            get
            {
                // Reads the saved setting on every get, so a value changed elsewhere in Settings
                // is picked up. The _language cache is refreshed as a side effect.
                _language = Settings.Default.Language;
                return _language;
            }
            set
            {
                _language = value;
                Settings.Default.Language = value;
                Settings.Default.Save();
                // This call is not awaited, so the setter may raise PropertyChanged before the
                // collection is refilled.
                UpdateProductObservableCollectionAsync();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Language)));
            }
        }

        private async Task UpdateProductObservableCollectionAsync()
        {
            // The worker thread hands the work straight back to the UI dispatcher, because WPF
            // requires changes to bound ObservableCollections to happen on the UI thread.
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The collection is created at construction, so ?. is only a guard. Clear
                    // raises a Reset change, which is forwarded like any other change.
                    ProductObservableCollection?.Clear();
                    // Keeps only the part before the first hyphen: "zh-CN" becomes "zh" and "en"
                    // stays "en". Language must be non-null here, or Contains throws.
                    var currentLanguage = Language.Contains("-") ? Language.Split('-')[0] : Language;
                    foreach (var item in this.ProductList)
                    {
                        foreach (var key in item.MultiLanguageDictionary.Keys)
                        {
                            // This is a substring match on the key, so "zh" matches keys such as
                            // "zh-CN" or "zh-TW". The break keeps only the first match in
                            // dictionary order, and a product with no matching key is left out.
                            if (key.Contains(currentLanguage))
                            {
                                // The items are anonymous, so only these four property names are
                                // available to whatever binds to them. ThumbBitmapSource decodes a
                                // fresh image for each product here.
                                this.ProductObservableCollection.Add(new
                                {
                                    HyperLink = item.ProductHyperLink,
                                    BitmapSource = item.ThumbBitmapSource,
                                    DisplayName = item.MultiLanguageDictionary[key].DisplayName,
                                    Description = item.MultiLanguageDictionary[key].Description
                                });
                                break;
                            }
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Opens the target through the shell and ignores any failure without a trace, unlike
        /// LinkHandler.Link, which reports the failure as false.
        /// </summary>
        public static void Link(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Private lazy cache for ProductList; null means the JSON has not been parsed yet.
        /// </summary>
        private IEnumerable<ProductModel> _productList { get; set; }

        public IEnumerable<ProductModel> ProductList
        {
            get
            {
                // The JSON is parsed only on first read. If it deserializes to null, the cache
                // stays empty and the next read parses again, and malformed JSON throws from here.
                if (_productList == null)
                {
                    var productString = Resource.Products;
                    _productList = JsonConvert.DeserializeObject<IEnumerable<ProductModel>>(productString);
                }
                return _productList;
            }
        }

        /// <summary>
        /// 开发者
        /// </summary>
        public string DeveloperPath => "M0 102.4v921.6h665.6V102.4L512 0 0 102.4z m384 808.96H76.8v-92.16l307.2-5.12v97.28z m0-204.8l-307.2 5.12v-92.16l307.2-20.48v107.52z m0-220.16l-307.2 20.48V414.72l307.2-35.84v107.52z m0-225.28l-307.2 40.96V204.8l307.2-61.44v117.76z m537.6 660.48V102.4L768 0h-76.8l76.8 51.2v972.8h256v-102.4h-102.4z";

        public string GetDeveloper => "Sample Apps Inc.";

        /// <summary>
        /// 官网
        /// </summary>
        public string WebSitePath => "M512 32C246.912 32 32 246.848 32 512s214.912 480 480 480c265.152 0 480-214.848 480-480S777.152 32 512 32zM320.256 143.04c20.864-10.88 42.688-20.16 65.408-27.392-23.616 34.624-43.968 78.656-59.904 129.6C301.952 230.016 288 211.776 288 192c0-17.984 12.224-34.56 32.256-48.960z m-93.12 66.304c7.424 37.568 36.864 71.296 82.752 96.512-11.84 53.376-19.2 112.064-21.12 174.144H97.6a414.464 414.464 0 0 1 129.536-270.656z m0 605.312A414.464 414.464 0 0 1 97.6 544h191.104c1.92 62.08 9.344 120.768 21.184 174.144-45.888 25.088-75.328 58.944-82.752 96.512z m93.12 66.304C300.224 866.560 288 849.92 288 832c0-19.776 13.952-38.08 37.76-53.312 15.936 51.008 36.288 94.976 59.904 129.664a411.392 411.392 0 0 1-65.408-27.392zM480 919.616c-40.192-21.184-74.816-81.856-97.92-165.568A425.536 425.536 0 0 1 480 737.344v182.272z m0-245.824a454.592 454.592 0 0 0-111.68 20.288A966.4 966.4 0 0 1 352.64 544H480v129.792zM480 480H352.64a966.4 966.4 0 0 1 15.68-150.08A460.608 460.608 0 0 0 480 350.272V480z m0-193.344a432.512 432.512 0 0 1-97.92-16.704c23.104-83.712 57.728-144.32 97.92-165.568v182.272z m316.864-77.312A414.08 414.08 0 0 1 926.336 480H735.232c-1.92-62.08-9.344-120.768-21.184-174.144 45.952-25.152 75.392-58.944 82.816-96.512z m-93.12-66.304C723.776 157.44 736 174.016 736 192c0 19.776-13.952 38.016-37.76 53.248-15.936-50.944-36.288-94.976-59.968-129.6a409.6 409.6 0 0 1 65.472 27.392zM544 104.384c40.256 21.248 74.88 81.856 97.92 165.568A432.512 432.512 0 0 1 544 286.656V104.384z m0 245.888a460.096 460.096 0 0 0 111.68-20.288c8.64 45.888 14.144 96.448 15.68 150.016H544V350.272zM544 544h127.36c-1.536 53.568-7.04 104.128-15.68 150.144A454.016 454.016 0 0 0 544 673.856V544z m0 375.616V737.344a425.536 425.536 0 0 1 97.92 16.704C618.88 837.76 584.256 898.432 544 919.616z m159.744-38.656c-20.864 10.88-42.688 20.16-65.408 27.456 23.616-34.688 44.032-78.656 59.968-129.664 23.808 15.232 37.76 33.536 37.76 53.312-0.064 17.856-12.288 34.496-32.32 48.896z m93.12-66.304c-7.424-37.568-36.928-71.36-82.816-96.512A936.96 936.96 0 0 0 735.232 544h191.104a414.08 414.08 0 0 1-129.472 270.656z";
        public string GetWebSite => "https://www.sampleapps.example/cn/";
        /// <summary>
        /// 邮箱
        /// </summary>
        public string EmailPath => "M973.141333 115.712H50.858667C22.869333 115.712 0 138.581333 0 166.570667v697.685333c0 27.989333 22.869333 50.858667 50.858667 50.858667h922.624c27.989333 0 50.858667-22.869333 50.858666-50.858667V166.570667c0-27.989333-22.869333-50.858667-51.2-50.858667zM41.642667 186.709333v-20.138666c0-5.12 4.096-9.216 9.216-9.216h922.624c5.12 0 9.216 4.096 9.216 9.216v20.138666L512 553.642667 41.642667 186.709333zM376.490667 570.026667l-29.354667-29.354667-305.152 304.128V239.616l470.357333 367.274667L982.698667 239.616v596.309333L686.08 539.989333l-29.354667 29.354667 305.493334 304.469333H72.021333l304.469334-303.786666z";
        public string GetEmail => "support@sampleapps.example";
        /// <summary>
        /// 电话
        /// </summary>
        public string PhonePath => "M154.408421 48.882526l-1.239579 1.024a54.298947 54.298947 0 0 0-1.374316 0.916211l-3.072 2.263579a36.648421 36.648421 0 0 0-7.626105 8.326737l-0.619789 1.050947-82.512843 82.566737c-100.459789 100.459789 15.225263 334.821053 251.418948 570.906947l16.922947 16.734316c228.567579 223.016421 451.718737 329.781895 550.184421 235.088842l87.471158-87.471158c49.717895-47.319579 51.712-126.922105 3.826526-177.232842l-10.186105-10.24-2.802526-2.506105-130.66779-103.882105c-50.122105-38.103579-122.287158-33.064421-167.208421 13.20421l-36.486736 36.513684-3.503158-2.209684a727.578947 727.578947 0 0 1-222.396632-222.504421l-3.018105-4.823579 34.681263-38.992842-0.592842 0.592842a127.002947 127.002947 0 0 0 8.677052-172.975158L334.955789 70.305684a129.212632 129.212632 0 0 0-180.547368-21.423158z m129.940211 61.709474l102.831157 129.347368c15.737263 21.665684 16.114526 49.960421 2.128843 71.302737l-2.048 2.829474-75.506527 84.938105 11.802948 20.237474a792.252632 792.252632 0 0 0 285.534315 285.642105l21.530948 12.557474 72.380631-72.434526 3.557053-3.395369a62.302316 62.302316 0 0 1 81.569684-1.185684l124.901053 99.301053 7.922526 7.895578a61.089684 61.089684 0 0 1-2.155789 86.366316l-87.578948 87.578948c-61.817263 59.445895-266.24-41.498947-476.133052-251.365053l-8.623158-8.677053C141.069474 453.389474 42.765474 251.715368 103.747368 190.787368L195.637895 98.789053l-1.455158 1.077894a64.538947 64.538947 0 0 1 90.165895 10.698106z";
        public string GetPhoneNumber => "+86 000 0000 0000";

        /// <summary>
        /// 产品
        /// </summary>
        public string ProductPath => "M1003.776 215.553L808.447 20.224c-26.965-26.965-70.68-26.965-97.645 0L515.473 215.553c-26.965 26.965-26.965 70.68 0 97.645l195.329 195.329c26.965 26.965 70.678 26.965 97.645 0l195.329-195.329c26.965-26.966 26.965-70.68 0-97.645z m-244.15 244.149L564.298 264.374 759.626 69.047l195.327 195.327-195.327 195.328zM345.284 57.204H69.057C30.904 57.204 0 88.107 0 126.261v276.227c0 38.154 30.903 69.058 69.057 69.058h276.227c38.154 0 69.057-30.903 69.057-69.058V126.26c0-38.153-30.903-69.056-69.057-69.056z m0 552.455H69.057C30.904 609.659 0 640.56 0 678.716v276.227C0 993.096 30.903 1024 69.057 1024h276.227c38.154 0 69.057-30.903 69.057-69.057V678.716c0-38.155-30.903-69.057-69.057-69.057z m552.455 0H621.512c-38.154 0-69.058 30.902-69.058 69.057v276.227c0 38.153 30.903 69.057 69.058 69.057h276.227c38.153 0 69.057-30.903 69.057-69.057V678.716c0-38.155-30.903-69.057-69.057-69.057z";

        /// <summary>
        /// 隐私政策
        /// </summary>
        public string PrivacyPolicy => "隐私政策";
        public string PrivacyPolicy_Value
        {
            get
            {
                // The whole tag must match exactly: only "zh-CN" gets the Chinese page, while
                // "zh", "zh-TW" or a null cache fall to the English default.
                switch (_language)
                {
                    case "zh-CN":
                        {
                            return "https://www.sampleapps.example/moreapps/privacy_policy/windows.sample.watermark_remover/policy_other_cn.html";
                        }
                    default:
                        {
                            return "https://www.sampleapps.example/moreapps/privacy_policy/windows.sample.watermark_remover/policy_other_en.html";
                        }
                }
            }
        }

        /// <summary>
        /// 用户协议
        /// </summary>
        public string UserAgreement => "用户协议";
        public string UserAgreement_Value
        {
            get
            {
                // Uses the same exact-match rule as PrivacyPolicy_Value and reads the same
                // _language cache.
                switch (_language)
                {
                    case "zh-CN":
                        {
                            return "https://www.sampleapps.example/protocol/audioEditor/protocol_cn.html";
                        }
                    default:
                        {
                            return "https://www.sampleapps.example/protocol/audioEditor/protocol_en.html";
                        }
                }
            }
        }
    }

}
