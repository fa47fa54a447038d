/*
 * Gathers, as static members of one class, the sign-in page templates, redirect addresses, app
 * identifiers and server endpoints that NationUserAccount reads. The WeChat and Alipay templates
 * are filled with an app id and a percent-encoded redirect to open the sign-in window. The other
 * addresses are posted to for prices, user info, payment QR codes and order history.
 */
namespace EasyPay
{
    /// <summary>
    /// Members marked const are fixed at compile time, while the plain static strings can be
    /// assigned at run time. LoginURL and the WeChat token exchange read those static values each
    /// time they run, so any assignment must happen before sign-in starts.
    /// </summary>
    class AccountConfig
    {
        /// <summary>
        /// Returns a new array on every call, so a caller that edits the result does not change
        /// what the next caller gets.
        /// </summary>
        public static string[] GetGoodsIds()
        {
            return new string[] { "0576", "0575", "0574" };
        }

        /// <summary>
        /// qrconnect访问的URL
        /// </summary>
        public const string WeChatLogin_WebURL = "https://open.weixin.qq.com/connect/qrconnect?appid={0}&redirect_uri={1}&response_type=code&scope=snsapi_login&state=STATE#wechat_redirect";

        /// <summary>
        /// qrconnect访问URL时的arg
        /// </summary>

        public static string WeChatLogin_WebURL_Arg_APPID = "";

        /// <summary>
        /// Used percent-encoded as the {1} argument of WeChatLogin_WebURL. Separately,
        /// NationUserAccount treats any browser navigation whose address contains this same literal
        /// as the end of a WeChat sign-in, so the two must stay in step.
        /// </summary>
        public const string WeChatLogin_WebURL_Arg_Redirect = "https://www.paycenter.example";

        /// <summary>
        /// 获取WeChatPey_UserKey的URL
        /// </summary>
        public const string WeChatLogin_AUTHURL = "https://api.weixin.qq.com/sns/oauth2/access_token?grant_type=authorization_code";

        /// <summary>
        /// 获取WeChatPey_UserKey的URL时的arg
        /// </summary>

        public static string WeChatLogin_AUTHURL_Arg_Secret = "YOUR_WECHAT_APP_SECRET";

        public const string WeChatPay_APPID_Pay = "YOUR_WECHAT_PAY_APPID";


        /// <summary>
        /// Ali oauth登陆的URL
        /// </summary>
        public const string ALILogin_WebURL = "https://openauth.alipay.com/oauth2/publicAppAuthorize.htm?app_id={0}&scope=auth_user&redirect_uri={1}";

        /// <summary>
        /// 授权回调地址
        /// </summary>
        public const string ALILogin_WebURL_Arg_Redirect = "https://pay.paycenter.example/appPay/api/authorize/callback/alipay";

        /// <summary>
        /// Ali oauth appId
        /// </summary>
        public static string ALILogin_WebURL_Arg_APPID = "";

        /// <summary>
        /// 产品包名
        /// </summary>
        public static string Lantanex_AUTH_PackageName = "";

        /// <summary>
        /// 产品版本号
        /// </summary>
        public static string Lantanex_AUTH_PackageVersionCode = "";

        /// <summary>
        /// 盐
        /// </summary>
        public static string Lantanex_AUTH_Salt = "";

        /// <summary>
        /// 支付渠道标识
        /// </summary>
        public static string Lantanex_ChannelName = "";

        /// <summary>
        /// 获取价格列表的URL
        /// </summary>
        public const string Lantanex_GetPrice_URL = "https://pay.paycenter.example/appPay/api/pay/price/getPrice";

        /// <summary>
        /// 获取用户信息的URL
        /// </summary>
        public const string Lantanex_GetUserInfo_URL = "https://pay.paycenter.example/appPay/api/user/info/threePartiesLogin";


        /// <summary>
        /// 获取微信二维码的URL
        /// </summary>
        public const string Lantanex_GetWeChatPayLink_URL = "https://pay.paycenter.example/appPay/api/weixin/order/getQrCode";

        /// <summary>
        /// 获取支付宝二维码的URL
        /// </summary>
        public const string Lantanex_GetALIPayLink_URL = "https://pay.paycenter.example/appPay/api/alipay/order/getQrCode";

        /// <summary>
        /// 根据token获取用户信息
        /// </summary>
        public const string Lantanex_GetUserInfo_By_Token_URL = "https://pay.paycenter.example/appPay/api/user/info/tokenLogin";

        /// <summary>
        /// 账户注销的URL
        /// </summary>
        public const string AccountCancellation_URL = "https://pay.paycenter.example/appPay/api/user/info/theCancellation";

        /// <summary>
        /// 获取历史订单的URL
        /// </summary>
        public const string GetOrderInfo_URL = "https://pay.paycenter.example/appPay/api/user/info/getUserOrders";
    }
}
