/*
 * Holds the app's shared account and launch settings in static members. Initialize copies the
 * sign-in and packaging values into AccountConfig and records the platform and first-launch time.
 * The static constructor creates a NationUserAccount as DefaultAccount unless the environment is
 * UWP. ChangedChannelName maps a platform to a short channel code. StartTimer starts a fast
 * DispatcherTimer that forwards every tick to CountdownTask subscribers, and it depends on
 * FirstLaunchTime, so Initialize must run first for the countdown to start.
 */
using EasyPay.ViewModel;
using Netpower.Models.App;
using System;
using System.Windows.Threading;

namespace EasyPay
{
    public class UserAccountHelper
    {
        public static string FirstLaunchTime { get; set; }
        /// <summary>
        /// Starts false and is written by LeaveWindow's checkbox handler.
        /// </summary>
        public static bool IsDisplayAdvertisement = false;
        private static string _channelName;
        public static PublishPlatform CurrentPlatform { get; set; }
        /// <summary>
        /// Stays null in the UWP environment or when creating the account throws, so callers cast
        /// with "as" and check for null.
        /// </summary>
        public static IUserAccount DefaultAccount { get; private set; }

        /// <summary>
        /// Sets static state only and can be called again to overwrite it. dateTime must be text
        /// that Convert.ToDateTime can parse, because StartTimer parses it.
        /// </summary>
        public static void Initialize(string wechatAppID, string wechatSecretID, string aliAPPID, string packageName, string authKey, string channelName, string versionCode, string dateTime, PublishPlatform platform)
        {
            AccountConfig.WeChatLogin_WebURL_Arg_APPID = wechatAppID;
            AccountConfig.WeChatLogin_AUTHURL_Arg_Secret = wechatSecretID;
            AccountConfig.ALILogin_WebURL_Arg_APPID = aliAPPID;
            AccountConfig.Lantanex_AUTH_PackageName = packageName;
            AccountConfig.Lantanex_AUTH_Salt = authKey;
            AccountConfig.Lantanex_ChannelName = channelName;
            AccountConfig.Lantanex_AUTH_PackageVersionCode = versionCode;
            CurrentPlatform = platform;
            FirstLaunchTime = dateTime;
        }
        /// <summary>
        /// Raised on every timer tick, with the timer as sender.
        /// </summary>
        public static event Action<object, EventArgs> CountdownTask;
        /// <summary>
        /// Replaced by a new timer on each StartTimer call that passes its checks.
        /// </summary>
        public static DispatcherTimer CouponCountDownTimer;

        static UserAccountHelper()
        {
            try
            {
                if (!EasyPay.Tool.EnvironmentHelper.IsUWPEnvironment)
                {
                    DefaultAccount = new NationUserAccount();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        ///  用于渠道的区分
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public static string ChangedChannelName(PublishPlatform channel)
        {
            // Platforms without a case get an empty string.
            switch (channel)
            {
                case PublishPlatform.HwWinStore:  //华为WindowsStore
                    return "WO";
                case PublishPlatform.MIWinStore:  //小米WindowsStore
                    return "WQ";
                case PublishPlatform.QHWinStore:// 魔趣WindowsStore
                    return "WT";
                case PublishPlatform.QQWinStore://腾讯WindowsStore
                    return "WL";
                case PublishPlatform.IQiYiStore:// 爱奇艺WindowsStore
                    return "WK";
                case PublishPlatform.JiQiWinStore:// 鸡汁开关WindowsStore
                    return "WN";
                case PublishPlatform.HZStore:// 华众WindowsStore
                    return "WH";
                case PublishPlatform.ACStore:// AC情景模式WindowsStore
                    return "WLC";
                case PublishPlatform.LanMeiStore:// 蓝莓WindowsStore
                    return "WLL";
                case PublishPlatform.MSS_Offical_SEM:
                    return "SEM";
                case PublishPlatform.BaiDu_SEM:
                    return "BSEM";
                case PublishPlatform._360_SEM:
                    return "360SEM";
                case PublishPlatform.MSS_Offical:
                    return "WMS";
                default:
                    return "";
            }
        }

        public static void StartTimer()
        {
            // With no recorded first launch, no countdown runs.
            if (string.IsNullOrEmpty(FirstLaunchTime))
                return;
            //当日安装时间早于24h时，不开启优惠价倒计时
            if (DateTime.Compare(Convert.ToDateTime(FirstLaunchTime).AddHours(24), DateTime.Now) <= 0)
                return;
    
            CouponCountDownTimer = new DispatcherTimer();
            // Ticks every 10 ms on the dispatcher thread, so handlers must be quick.
            CouponCountDownTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            CouponCountDownTimer.Tick += new EventHandler((o, k) =>
            {
                // The null check makes ticks with no subscribers do nothing.
                if (CountdownTask != null)
                {
                    CountdownTask(o, k);
                }
            });
            CouponCountDownTimer.Start();
        }
    }
}
