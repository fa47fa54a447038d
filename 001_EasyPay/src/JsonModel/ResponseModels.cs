/*
 * Shapes of the pay centre's replies. Each wrapper pairs a succ flag with a data payload: user
 * info with its access token and expiry text, a list of priced functions with their buy counts, or
 * a purchase with its trade id and two code fields. The WeChat login reply carries only an openid.
 */
using System.Collections.Generic;

namespace EasyPay.JsonModel
{
    // 支付中心的应答：NationUserAccount.IsResultOK 读取属性 succ

    public class LantanexWrapUserInfoJsonModel
    {
        public bool succ { get; set; }
        public UserInfoData data { get; set; }

        public class UserInfoData
        {
            public string userId { get; set; }
            public bool isR { get; set; }
            /// <summary>
            /// The expiry arrives as text, not as a date type.
            /// </summary>
            public string timeExpire { get; set; }
            public string accessToken { get; set; }
        }
    }

    public class LantanexWrapPrivilegeJsonModel
    {
        public bool succ { get; set; }
        public List<PrivilegeData> data { get; set; }

        public class PrivilegeData
        {
            public string functionId { get; set; }
            public double price { get; set; }
            public string subject { get; set; }
            public int buyCount { get; set; }
        }
    }

    public class LantanexWrapPurchaseJsonModel
    {
        public bool succ { get; set; }
        public PurchaseData data { get; set; }

        public class PurchaseData
        {
            public string outTradeId { get; set; }
            public string code_url { get; set; }
            public string qr_code { get; set; }
        }
    }

    public class WechatLoginJsonModel
    {
        public string openid { get; set; }
    }
}
