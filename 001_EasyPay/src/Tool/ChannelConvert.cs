/*
 * Static lookups that turn numeric codes into app values: a channel id becomes a display name, and
 * a purchased month count becomes a VipType member.
 */
using Torlavex.Models.App;

namespace EasyPay.Tool
{
    public class ChannelConvert
    {
        /// <summary>
        /// NET4版本渠道名称转换
        /// </summary>
        /// <param name="channelId"></param>
        /// <returns></returns>
        public static string ChangedChannelName(int channelId)
        {
            // Only ids 1, 2, 3, 4 and 7 have a name. Any other id, including 0 or a negative one,
            // gives an empty string.
            switch (channelId)
            {
                case 3:
                    return "腾讯";
                case 4:
                    return "联想";
                case 2:
                    return "360";
                case 1:
                    return "华军";
                case 7:
                    return "金山";
                default:
                    return "";
            }
        }
        /// <summary>
        /// 购买类型转换
        /// </summary>
        /// <param name="VIPType"></param>
        /// <returns></returns>
        public static VipType ConvertToVipType(int VIPType)
        {
            // Month counts 1, 3, 6 and 12 map to their memberships and 13 maps to 终身会员. Counts
            // such as 2, 9 or 18 fall through to 无效.
            switch (VIPType)
            {
                case 1:
                    return VipType.月度会员;
                case 3:
                    return VipType.季度会员;
                case 6:
                    return VipType.半年会员;
                case 12:
                    return VipType.年度会员;
                case 13:
                    return VipType.终身会员;
                default:
                    return VipType.无效;
            }
        }
    }
}
