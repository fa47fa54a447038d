/*
 * Builds the request bodies sent to the pay centre. Every instance begins with the package name,
 * version code and channel from AccountConfig. Each static factory then fills only the fields its
 * own request needs and leaves the rest null.
 */
namespace EasyPay.JsonModel
{
    /// <summary>
    /// 支付中心请求体：产品信息来自 UserAccountHelper.Initialize 存入 AccountConfig 的值
    /// </summary>
    public class LantanexJsonModel
    {
        /// <summary>
        /// Field initialisers run for each new instance, so a body carries the AccountConfig values
        /// in force when it is built, not when the type was first loaded.
        /// </summary>
        public string packageName = AccountConfig.Lantanex_AUTH_PackageName;
        public string versionCode = AccountConfig.Lantanex_AUTH_PackageVersionCode;
        public string channel = AccountConfig.Lantanex_ChannelName;
        public string accessToken;
        public string openid;
        public string userId;
        public string[] priceIds;
        public string userName;
        public string price;
        public string subject;
        /// <summary>
        /// Nullable, so it stays null in every body except the one from GetPayQRCodeModel.
        /// </summary>
        public int? vipType;
        /// <summary>
        /// 微信订单附加信息
        /// </summary>
        public string attach;
        /// <summary>
        /// 支付宝订单附加信息
        /// </summary>
        public string body;

        public static LantanexJsonModel GetUserTokenLoginModel(string accessToken)
        {
            return new LantanexJsonModel { accessToken = accessToken };
        }

        public static LantanexJsonModel GetWechatUserInfoModel(string openid)
        {
            return new LantanexJsonModel { openid = openid };
        }

        public static LantanexJsonModel GetALIUserInfoModel(string userId)
        {
            return new LantanexJsonModel { userId = userId };
        }

        public static LantanexJsonModel GetPriceItemModel(string[] priceIds)
        {
            return new LantanexJsonModel { priceIds = priceIds };
        }

        /// <summary>
        /// The only factory with a value-type argument; the price goes in as a string.
        /// </summary>
        public static LantanexJsonModel GetPayQRCodeModel(string userName, string price, string subject, int vipType)
        {
            return new LantanexJsonModel { userName = userName, price = price, subject = subject, vipType = vipType };
        }
    }
}
