/*
 * Signs users in with WeChat or Alipay and buys VIP items through the pay server using RestSharp.
 * Login opens a modal browser window on the provider page and watches navigations until a return
 * address matches. It then takes the code or user id from that address's query and posts the
 * resulting user key to the server, which answers with a token, VIP state and expiry. Token and
 * user are saved locally, so DefaultUserLoginAsync can later reuse the 7-day cache or the token.
 * Prices, QR-code purchases and order history are further posts, each checked by IsResultOK, and
 * status events fire from pool threads.
 */
using EasyPay.JsonModel;
using EasyPay.Model;
using EasyPay.Tool;
using EasyPay.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace EasyPay
{

    public class NationUserAccount : BaseUserAccount
    {
        /// <summary>
        /// Set by UserLoginAsync from GetLoginType and read afterwards by LoginURL, the navigation
        /// match, the redirect parsing and the token fallback. Until a login runs, it holds the
        /// enum's default value.
        /// </summary>
        protected LoginType LoginType;

        /// <summary>
        /// 第三方登陆页面的URL
        /// </summary>
        protected string LoginURL
        {
            get
            {
                // Fills the provider template with its app id and the percent-encoded redirect;
                // any type other than WeChat gets the Alipay page. Because UrlEncode escapes every
                // byte, the redirect inside this URL does not contain the plain text that
                // NavigationURLIsMatch looks for, so the first navigation to the sign-in page is
                // not taken for the return.
                return
    LoginType == LoginType.WeChat ? string.Format(AccountConfig.WeChatLogin_WebURL, AccountConfig.WeChatLogin_WebURL_Arg_APPID, UrlEncode(AccountConfig.WeChatLogin_WebURL_Arg_Redirect))
    : string.Format(AccountConfig.ALILogin_WebURL, AccountConfig.ALILogin_WebURL_Arg_APPID, UrlEncode(AccountConfig.ALILogin_WebURL_Arg_Redirect));
            }
        }

        /// <summary>
        /// The window, browser and captured redirect live in fields because the Navigating handler
        /// fills redirectUrl while ShowDialog blocks. UserLoginAsync reads it afterwards, and its
        /// worker resets it to null.
        /// </summary>
        private System.Windows.Window window;
        private WebBrowser webBrowser;
        private Uri redirectUrl;

        /// <summary>
        /// Windows wininet call made by NavigationURLIsMatch once an Alipay return address is seen.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);

        /// <summary>
        /// 中国第3方登陆返回的用户ID（微信返回的OpenID、支付宝返回的User_id）
        /// </summary>
        protected string userKey { get; set; }

        /// <summary>
        /// 账户类型（枚举）
        /// </summary>
        public override UserAccountType AccountType
        {
            get
            {
                return UserAccountType.Nation;
            }
        }

        /// <summary>
        /// 本次请求测订单ID（用于查询支付结果）
        /// </summary>
        private string OrderNo { get; set; }

        /// <summary>
        /// 访问令牌
        /// </summary>
        public string accessToken { get; set; }

        /// <summary>
        /// One client is shared by every request of this account, and each call waits up to 30
        /// seconds (30*1000 ms).
        /// </summary>
        protected RestClient restClient = new RestClient { Timeout = 30*1000 };

        public NationUserAccount()
        {
            // With FailOnDeserializationError set, a body that cannot be read into the model
            // yields a response carrying an error, so IsResultOK rejects it.
            restClient.FailOnDeserializationError = true;
            // Restores the token saved by SaveToken, so DefaultUserLoginAsync can try a token
            // login right after construction.
            accessToken = LocalDataFactory.GetLocalDataByCurrentEnv().GetValue("token");
        }

        /// <summary>
        /// 根据用户ID获取用户的OpenID
        /// </summary>
        private bool GetWeChatUserKeyByUserID(string userID)
        {
            // userID is the one-time code taken from the WeChat redirect. It is sent with the
            // appid and secret as extra query pairs on the access-token address, which already
            // carries grant_type, so the leading ampersands from AddParamToURL fit.
            RestRequest request = new RestRequest(AddParamToURL(AccountConfig.WeChatLogin_AUTHURL, new KeyValuePair<string, string>("appid", AccountConfig.WeChatLogin_WebURL_Arg_APPID), new KeyValuePair<string, string>("secret", AccountConfig.WeChatLogin_AUTHURL_Arg_Secret), new KeyValuePair<string, string>("code", userID)), Method.GET);
            // Forcing a JSON content type lets RestSharp use its JSON deserializer even when the
            // reply is labelled otherwise.
            request.OnBeforeDeserialization = (resp) => { resp.ContentType = "application/json"; };
            var resultModel = restClient.Get<JsonModel.WechatLoginJsonModel>(request);
            // A reply without an openid counts as failure even when the request itself succeeded.
            // On success, the openid becomes userKey for the server login that follows.
            if (!IsResultOK(resultModel) || string.IsNullOrEmpty(resultModel.Data.openid))
                return false;
            userKey = resultModel.Data.openid;
            return true;  
        }

        public override Task<bool> UserLoginAsync()
        {
            // Throws if SetWin32LoginType was never called. OpenLoginWeb then creates a WPF window
            // on this thread and blocks in ShowDialog, so callers must be on the UI thread.
            this.LoginType = GetLoginType.Invoke();
            CurrentLoginStatus = LoginStatus.Loading;
            //拉起登陆界面
            this.OpenLoginWeb(LoginURL);
            // A null redirectUrl here means the user closed the window before any navigation
            // matched. That ends the login as Fail without any network call.
            if (redirectUrl == null)
            {
                CurrentLoginStatus = LoginStatus.Fail;
                return Task.Run(() => { return false; });
            }

            // The server lookups and status changes run on a pool thread, so
            // CurrentLoginStatusChanged fires off the UI thread. redirectUrl is cleared so that a
            // later login cannot reuse this address.
            return Task.Run(() =>
            {
                var suc = GetUserInfoByRedirectURL(redirectUrl);
                redirectUrl = null;
                if (suc)
                {
                    CurrentLoginStatus = LoginStatus.Suc;
                    return suc;
                }
                else
                {
                    CurrentLoginStatus = LoginStatus.Fail;
                    return suc;
                }
            });
        }

        /// <summary>
        /// 使用Token登陆
        /// </summary>
        /// <returns></returns>
        public bool GetUserInfoByToken()
        {
            // Posts the saved accessToken. On success, the server's userId becomes both userKey
            // and UserName, and ShowName comes from the falseName value stored at the last full
            // login rather than from this reply.
            LantanexJsonModel lantanexJsonModel = LantanexJsonModel.GetUserTokenLoginModel(accessToken);

            RestRequest request = new RestRequest(AccountConfig.Lantanex_GetUserInfo_By_Token_URL, Method.POST);
            request.AddJsonBody(lantanexJsonModel);
            IRestResponse<LantanexWrapUserInfoJsonModel> restResponse = restClient.Post<LantanexWrapUserInfoJsonModel>(request);
            if (IsResultOK<LantanexWrapUserInfoJsonModel>(restResponse))
            {
                var content = restResponse.Data;

                //保存userKey
                userKey = content.data.userId;

                //保存User      
                User = new UserInfo()
                {
                    ExpiredDate = content.data.timeExpire,
                    IsVIP = content.data.isR,
                    UserName = userKey,
                    ShowName = GetFalseUserName()
                };
                // Writing the cache here also renews its UpdateDate, restarting the 7-day window
                // that DefaultUserLoginAsync checks.
                SetUserCache();
                return true;
            }
            else
            {
                // When the token is rejected, the code retries with the third-party key held in
                // userKey, in the model chosen by LoginType. This is a full GetUserInfo call, so
                // on success it also saves a fresh token.
                if (LoginType == LoginType.WeChat)
                    lantanexJsonModel = LantanexJsonModel.GetWechatUserInfoModel(userKey);//Token失效（或服务器数据库更新导致token与服务器上的误差），采用登陆时的userKey
                else
                    lantanexJsonModel = LantanexJsonModel.GetALIUserInfoModel(userKey);//Token失效（或服务器数据库更新导致token与服务器上的误差），采用登陆时的userKey

                return GetUserInfo(lantanexJsonModel);
            }
        }

        /// <summary>
        /// 中国区Web登陆操作
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool? OpenLoginWeb(string url)
        {
            // The window is fixed at 480 by 560, cannot be resized, and is centred on the
            // application's main window, which owns it.
            window = new Window();
            window.Height = 560;
            window.Width = 480;
            window.ResizeMode = ResizeMode.NoResize;
            window.Owner = Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            webBrowser = new WebBrowser();
            // Navigating decides when the login is over; Navigated keeps script error dialogs
            // hidden on every page load.
            webBrowser.Navigating += WebBrowser_Navigating;
            webBrowser.Navigated += WebBrowser_Navigated;
            window.Content = webBrowser;

            webBrowser.Navigate(url);
            // ShowDialog returns true once WebBrowser_Navigating sets DialogResult, and false if
            // the user closes the window. UserLoginAsync ignores this value and relies on
            // redirectUrl instead.
            return window.ShowDialog();
        }

        /// <summary>
        /// url转16进制
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string UrlEncode(string str)
        {
            // Percent-encodes every UTF-8 byte, letters and digits included, in lower-case base
            // 16. Example: a: is bytes 0x61 and 0x3a, which gives %61%3a.
            StringBuilder builder = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++)
            {
                builder.Append("%" + Convert.ToString(bytes[i], 16));
            }
            return builder.ToString();
        }

        /// <summary>
        /// 根据中国区域信息判断URL是否符合跳转条件
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool NavigationURLIsMatch(Uri url)
        {
            // For WeChat, any address containing the plain redirect base counts, whatever its path
            // or query. GetUserInfoByRedirectURL later reads the code from that address.
            if (LoginType == LoginType.WeChat)
                return url.OriginalString.Contains("https://www.paycenter.example");
            else
            {
                // For Alipay, the host must appear and the path must be exactly the root. The
                // callback address on the same host has a longer path and does not match; only a
                // later navigation to that host's root does, and InternetSetOption is called
                // before that match is reported.
                var isMatch = url.OriginalString.Contains("https://pay.paycenter.example") && url.AbsolutePath == "/";
                if (isMatch)
                {
                    InternetSetOption(IntPtr.Zero, 42, IntPtr.Zero, 0);
                }
                return isMatch;
            }
        }

        /// <summary>
        /// 将参数表集合转换成String
        /// 如return URL + "&access_token=" + AuthToken...
        /// </summary>
        /// <returns></returns>
        protected string AddParamToURL(string URL, params KeyValuePair<string, string>[] keyValues)
        {
            // Appends each pair as &key=value exactly as given, so URL must already hold a query
            // and values must already be fit for a query string. For example, adding code=abc to
            // an address ending in grant_type=authorization_code gives one ending in &code=abc.
            StringBuilder sb = new StringBuilder();
            foreach (var item in keyValues)
            {
                sb.Append("&" + item.Key + "=" + item.Value);
            }
            return URL + sb.ToString();
        }

        private void WebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            SuppressScriptErrors(webBrowser, true);
        }

        public static void SuppressScriptErrors(WebBrowser browser, bool silent)
        {
            // Reads the WPF WebBrowser's non-public _axIWebBrowser2 field by reflection and sets
            // the ActiveX Silent property on it. If the field does not exist or holds null, it
            // returns without change; running on Navigated means the control has loaded a page by
            // then.
            FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi == null)
                return;
            object d = fi.GetValue(browser);
            if (d == null)
                return;

            d.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, d, new object[] { silent });
        }


        /// <summary>
        /// 判断返回入口是否合法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="restResponse"></param>
        /// <returns></returns>
        public bool IsResultOK<T>(IRestResponse<T> restResponse)
        {
            // Accepts only a 200 reply with no transport or parse error and a non-null body. If
            // the model type has a succ property, its text must also parse as true. Example: succ
            // false, or a value such as 1 that bool.TryParse rejects, both give false; a model
            // without succ passes on the first checks alone.
            if (restResponse.StatusCode == HttpStatusCode.OK && restResponse.ErrorException == null && restResponse.Data != null)
            {
                var property = typeof(T).GetProperty("succ");//T中是否有名为 succ 的Property
                if (property != null)
                {
                    bool suc;
                    if (bool.TryParse(property.GetValue(restResponse.Data).ToString(), out suc) && suc)
                        return true;
                    else
                        return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// 实现父类未实现的方法：获取内购产品
        /// </summary>
        public override Task<bool> GetAllPrivilegeItem()
        {
            // This overload always throws NotSupportedException; prices load only through the
            // overload that takes price ids.
            throw new NotSupportedException();
        }
        /// <summary>
        /// 实现父类未实现的方法：获取内购产品
        /// </summary>
        public override Task<bool> GetAllPrivilegeItem(string[] priceIds)
        {
            // The task is created cold and started before it is returned. Its status changes run
            // on a pool thread, so CurrentPrivilegeStatusChanged fires there.
            Task<bool> task = new Task<bool>(() =>
            {
                CurrentPrivilegeStatus = PrivilegeStatus.Loading;
                var priceItemModel = JsonModel.LantanexJsonModel.GetPriceItemModel(priceIds);
                RestRequest request = new RestRequest(AccountConfig.Lantanex_GetPrice_URL, Method.POST);
                request.AddJsonBody(priceItemModel);
                IRestResponse<LantanexWrapPrivilegeJsonModel> restResponse = restClient.Post<LantanexWrapPrivilegeJsonModel>(request);
                if (IsResultOK<LantanexWrapPrivilegeJsonModel>(restResponse))
                {
                    var content = restResponse.Data;
                    // Each entry maps functionId to Key, price to both the Price text and
                    // DigitalPrice, subject to Title, and buyCount to VIPType. OrderBy(v => v)
                    // uses PrivilegeItem.CompareTo, so Privileges comes out with the highest price
                    // first. Privileges is replaced only on success, so a failed reload keeps the
                    // previous list.
                    this.Privileges = content.data.Select((v) => new PrivilegeItem()
                    {
                        Key = v.functionId,
                        Price = v.price.ToString(),
                        DigitalPrice = v.price,
                        Title = v.subject,
                        VIPType = v.buyCount,
                    }).OrderBy(v => v).ToArray();
                    CurrentPrivilegeStatus = PrivilegeStatus.Suc;
                    return true;
                }
                else
                {
                    CurrentPrivilegeStatus = PrivilegeStatus.Fail;
                    return false;
                }
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// 实现父类未实现的方法：购买VIP产品
        /// </summary>
        public override Task<PayResult> Purchase(PrivilegeItem privilegeItem)
        {
            // The delegate is invoked without a null check, so SetWin32PayType must run before the
            // first purchase; the pay method is read fresh on every call.
            LoginType payType = GetPayType.Invoke();
            return Purchase(privilegeItem, payType);
        }

        private Task<PayResult> Purchase(PrivilegeItem privilegeItem, LoginType payType)
        {
            // The worker uses the DeepClone result rather than the caller's item.
            PrivilegeItem privilege = privilegeItem.DeepClone();

            return Task.Run<PayResult>(() =>
            {
                try
                {
                    // A null or empty link, including the empty string returned for a rejected
                    // reply, is reported as failure. Any exception in the request, such as a null
                    // User or VIPType, becomes a failed result instead of faulting the task.
                    var qrLink = GetPurchaseQRCode(privilege, payType);
                    if (string.IsNullOrEmpty(qrLink))
                    {
                        return new PayResult { IsSuccess = false, UserAccountType = this.AccountType };
                    }
                    // OrderNo is an instance field set by GetPurchaseQRCode during this same task
                    // and read into PurchaseOrder right away.
                    return new PayResult { IsSuccess = true, UserAccountType = this.AccountType, SuccessMessage = qrLink, PurchaseOrder = OrderNo };
                }
                catch (Exception)
                {
                    return new PayResult { IsSuccess = false, UserAccountType = this.AccountType };
                }
            });
        }

        /// <summary>
        /// 保存token
        /// </summary>
        /// <param name="value"></param>
        protected void SaveToken(string value)
        {
            // Blank values are ignored, so a reply without a token keeps the saved one. A
            // non-blank value is written to storage under token even when it equals the current
            // accessToken.
            if (!string.IsNullOrWhiteSpace(value))
            {
                if (value != accessToken)
                {
                    accessToken = value;
                }
                LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("token", value);
            }
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="lantanexJsonModel"></param>
        /// <returns></returns>
        protected bool GetUserInfo(LantanexJsonModel lantanexJsonModel)
        {
            // Posts the third-party identity model. On success, the token is saved and the
            // server's userId is stored as falseName and used as ShowName, while UserName stays
            // the userKey obtained from the provider.
            RestRequest request = new RestRequest(AccountConfig.Lantanex_GetUserInfo_URL, Method.POST);
            request.AddJsonBody(lantanexJsonModel);
            IRestResponse<LantanexWrapUserInfoJsonModel> restResponse = restClient.Post<LantanexWrapUserInfoJsonModel>(request);
            if (IsResultOK<LantanexWrapUserInfoJsonModel>(restResponse))
            {
                var content = restResponse.Data;
                SaveToken(content.data.accessToken);//保存Token              
                SaveFalseUserName(content.data.userId);//保存userName           
                User = new UserInfo()
                {
                    ExpiredDate = content.data.timeExpire,
                    IsVIP = content.data.isR,
                    UserName = userKey,
                    ShowName = content.data.userId
                }; //保存User
                SetUserCache();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取虚假用户名
        /// </summary>
        /// <returns></returns>
        private string GetFalseUserName()
        {
            // Returns what GetUserInfo last stored under falseName; UserLogoutAsync resets it to
            // an empty string.
            return LocalDataFactory.GetLocalDataByCurrentEnv().GetValue("falseName");
        }

        /// <summary>
        /// 保存虚假用户名
        /// </summary>
        /// <returns></returns>
        private void SaveFalseUserName(string  falseUserName)
        {
            LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("falseName", falseUserName);
        }

        /// <summary>
        /// 购买特权（获取二维码字符串）
        /// </summary>
        /// <param name="privilegeItem"></param>
        /// <returns></returns>

        protected string GetPurchaseQRCode(PrivilegeItem privilegeItem, LoginType userAccountType)
        {
            //支付宝和微信都要包含VipType属性，因为购买后的回调要靠这个来知道开通了何种vip
            LantanexJsonModel lantanexJsonModel = LantanexJsonModel.GetPayQRCodeModel(this.User.UserName, privilegeItem.Price, privilegeItem.Title + "-" + AccountConfig.Lantanex_ChannelName, privilegeItem.VIPType.Value);
            // The goods name sent is Title, a hyphen, then Lantanex_ChannelName. VIPType.Value
            // throws when VIPType is null, and Purchase catches that.
            string getOrderURL = null;
            var di = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The extra text is FirstLaunchTime, a hyphen, then the last write time of the
            // application's base directory as yyyy-MM-dd HH:mm:ss. WeChat orders carry it in
            // attach and Alipay orders in body, and each channel posts to its own address.
            var attachStr = UserAccountHelper.FirstLaunchTime + "-" + di.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
            if (userAccountType == LoginType.WeChat)
            {
                lantanexJsonModel.attach = attachStr;
                getOrderURL = AccountConfig.Lantanex_GetWeChatPayLink_URL;
            }
            else
            {
                lantanexJsonModel.body = attachStr;
                getOrderURL = AccountConfig.Lantanex_GetALIPayLink_URL;
            }

            RestRequest request = new RestRequest(getOrderURL, Method.POST);
            request.AddJsonBody(lantanexJsonModel);
            IRestResponse<LantanexWrapPurchaseJsonModel> restResponse = restClient.Post<LantanexWrapPurchaseJsonModel>(request);
            if (IsResultOK<LantanexWrapPurchaseJsonModel>(restResponse))
            {
                // The order number is read per channel: WeChat through the typed outTradeId, and
                // Alipay from the raw JSON at data.out_trade_no. The Alipay path throws if that
                // field is absent, and Purchase catches the exception.
                if (userAccountType == LoginType.WeChat)
                {
                    OrderNo = restResponse.Data.data.outTradeId;
                }
                else
                {
                    var json = JObject.Parse(restResponse.Content);
                    OrderNo = json["data"]["out_trade_no"].ToString();
                }


                // code_url is preferred when present; otherwise qr_code is returned, which may
                // itself be null, and Purchase treats null as failure.
                if (restResponse.Data.data.code_url == null)
                    return restResponse.Data.data.qr_code;
                else
                    return restResponse.Data.data.code_url;

            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 根据URL获取用户信息
        /// </summary>
        protected bool GetUserInfoByRedirectURL(Uri URL)
        {
            // WeChat returns a code that must first be exchanged for an openid, whereas the Alipay
            // redirect already carries the userId, which becomes userKey directly. In both cases,
            // GetUserInfo completes the login.
            if (LoginType == LoginType.WeChat)
            {
                string userCode = Get3rdUserPrimaryKeyValueByName(URL, "code");
                if (userCode != null && GetWeChatUserKeyByUserID(userCode))
                {
                    var lantanexJsonModel = JsonModel.LantanexJsonModel.GetWechatUserInfoModel(userKey);
                    return GetUserInfo(lantanexJsonModel);
                }
                else
                    return false;
            }
            else
            {
                userKey = Get3rdUserPrimaryKeyValueByName(URL, "userId");
                if (userKey != null)
                {
                    var lantanexJsonModel = JsonModel.LantanexJsonModel.GetALIUserInfoModel(userKey);
                    return GetUserInfo(lantanexJsonModel);
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// 获取中国区的Key值
        /// </summary>
        protected string Get3rdUserPrimaryKeyValueByName(Uri URL, string primaryKeyName)
        {
            // Drops the question mark, splits on ampersands, and takes the first piece shaped
            // exactly as name=value whose name matches ignoring case; the value is returned
            // without URL decoding. Example: the query ?code=abc&state=STATE with name code gives
            // abc, while a piece such as code=a=b has three parts and is skipped.
            string value = URL.Query.Replace("?", "").Split('&').FirstOrDefault(v =>
            {
                if (!string.IsNullOrWhiteSpace(v))
                {
                    var pair = v.Split('=');
                    if (pair.Length == 2 && pair[0].Equals(primaryKeyName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            });

            return value == null ? null : value.Split('=')[1];

        }

        private void WebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Every navigation is tested. The first match is kept in redirectUrl and closes the
            // dialog by setting DialogResult, after which the handler unsubscribes itself.
            if (NavigationURLIsMatch(e.Uri))
            {
                redirectUrl = e.Uri;
                // DialogResult is set only while it has no value, because setting it starts
                // closing the dialog.
                if (!window.DialogResult.HasValue)
                {
                    window.DialogResult = true;
                    webBrowser.Navigating -= this.WebBrowser_Navigating;
                }
            }
        }

        /// <summary>
        /// 用户登出
        /// </summary>
        /// <returns></returns>
        public override bool UserLogoutAsync()
        {
            // Resets the token and falseName in storage to empty strings and the UserInfo entry to
            // null, then clears the in-memory state. It returns true immediately and raises
            // CurrentLoginStatusChanged only if the status was not already Fail.
            accessToken = null;
            //清除Token和Camory返回的falseName
            LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("token", "");
            LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("falseName", "");
            LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("UserInfo", null);

            userKey = null;
            User = null;
            CurrentLoginStatus = LoginStatus.Fail;
            return true;
        }

        /// <summary>
        /// 自动登陆（不询问用户，优先使用缓存）
        /// </summary>
        /// <returns></returns>
        public override Task<bool> DefaultUserLoginAsync(bool useCache = true)
        {
            var cache = GetUserCache();
            // The cache is used only when useCache is true, a cached user parses, and it was
            // written less than 7 days ago. For example, a cache written 3 days ago gives 3 < 7
            // and logs in without any network call, while an 8-day-old cache falls through to the
            // token path.
            if (cache != null && (DateTime.Now - cache.UpdateDate).TotalDays < 7 && useCache)//开启了缓存且缓存在7天有效期内，则直接使用缓存值
            {
                this.User = cache;
                return Task.Run(() =>
                {
                    // Stepping through Loading before Suc raises both status events, so listeners
                    // see the same sequence as in a network login.
                    CurrentLoginStatus = LoginStatus.Loading;
                    CurrentLoginStatus = LoginStatus.Suc;
                    return true;
                });
            }
            return Task.Run(() =>
              {
                  CurrentLoginStatus = LoginStatus.Loading;
                  // Without a saved token, the login fails at once; a token login that fails,
                  // including its fallback, also ends as Fail.
                  if (!string.IsNullOrWhiteSpace(accessToken))
                  {
                      var success = GetUserInfoByToken();
                      if (success)
                      {
                          CurrentLoginStatus = LoginStatus.Suc;
                          return success;
                      }                      
                  }
                  CurrentLoginStatus = LoginStatus.Fail;
                  return false;
              });
        }

        /// <summary>
        /// 根据UserName获取历史订单
        /// </summary>
        public override async Task<(bool,List<OrderModel>)> GetHistoricalOrders()
        {
            // Runs the blocking request on a pool thread and awaits it.
            return await Task.Run(() => { return this.GetHistoricalOrdersFromServer(); });
        }

        private (bool, List<OrderModel>) GetHistoricalOrdersFromServer()
        {
            try
            {
                LantanexJsonModel lantanexJsonModel = LantanexJsonModel.GetUserTokenLoginModel(accessToken);
                RestRequest request = new RestRequest(AccountConfig.GetOrderInfo_URL, Method.POST);
                request.AddJsonBody(lantanexJsonModel);
                IRestResponse<UserOrdersModel> restResponse = restClient.Post<UserOrdersModel>(request);
                if (IsResultOK<UserOrdersModel>(restResponse))
                {
                    // An empty or missing list is reported as (false, null), the same as a failed
                    // request or any exception in the request.
                    if (restResponse.Data.data?.Count > 0)
                    {
                        return (true, restResponse.Data.data);
                    }
                }
                return (false, null);
            }
            catch (Exception)
            {
                return (false, null);
            }

        }
    }
}
