/*
 * Defines the account base that NationUserAccount builds on. It keeps login and pricing state,
 * raising an event only when either status actually changes, and holds the sign-in and pay-method
 * selectors that the subclass invokes. It persists the logged-in user as one delimited string in
 * local storage and opens the login, purchase and VIP dialogs. UserInfo.ToString and
 * UserInfo.ToUserInfo form the round trip for that cache, PrivilegeItem orders itself by
 * descending price, and PayResult carries a purchase outcome back to callers.
 */
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using EasyPay.Model;
using EasyPay.Tool;
using EasyPay.Utils;
using EasyPay.View;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EasyPay
{
    public abstract class BaseUserAccount : IUserAccount
    {
        public BaseUserAccount()
        {
            // Chosen once at construction from EnvironmentHelper.IsUWPEnvironment; the setter is
            // protected, so only subclasses can change it later.
            CurrentPlatform = EnvironmentHelper.IsUWPEnvironment ? Torlavex.Models.Platform.uwp : Torlavex.Models.Platform.win32;
        }

        /// <summary>
        /// 获取当前登陆类型（针对Win平台）
        /// </summary>
        protected Func<LoginType> GetLoginType { get; set; }

        /// <summary>
        /// 获取当前支付类型（针对Win平台）
        /// </summary>
        protected Func<LoginType> GetPayType { get; set; }

        /// <summary>
        /// 账户类型（枚举）
        /// </summary>
        public abstract UserAccountType AccountType { get; }

        /// <summary>
        /// 当前用户账户的登陆状态
        /// </summary>
        LoginStatus currentLoginStatus = LoginStatus.Fail;
        /// <summary>
        /// 获取或当前用户账户的状态
        /// </summary>
        public LoginStatus CurrentLoginStatus
        {
            get { return currentLoginStatus; }
            protected set
            {
                // Comparing first means that assigning the current value again raises no event. In
                // a sequence such as Loading then Suc, each different value raises
                // CurrentLoginStatusChanged once, on whatever thread does the assignment.
                if (currentLoginStatus != value)
                {
                    currentLoginStatus = value;
                    CurrentLoginStatusChanged?.Invoke(value);
                }
            }
        }


        /// <summary>
        /// 订阅型产品定价状态
        /// </summary>
        PrivilegeStatus currentPrivilegeStatus = PrivilegeStatus.Fail;
        /// <summary>
        /// 订阅型产品定价状态
        /// </summary>
        public PrivilegeStatus CurrentPrivilegeStatus
        {
            get { return currentPrivilegeStatus; }
            protected set
            {
                // Same change-only rule as the login status: CurrentPrivilegeStatusChanged fires
                // once per distinct value and on the assigning thread, which in NationUserAccount
                // is a pool thread.
                if (currentPrivilegeStatus != value)
                {
                    currentPrivilegeStatus = value;
                    CurrentPrivilegeStatusChanged?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// 获取当前平台
        /// </summary>
        public Torlavex.Models.Platform CurrentPlatform { get; protected set; }

        /// <summary>
        /// 可选特权项集合
        /// </summary>
        public PrivilegeItem[] Privileges { get; protected set; }

        /// <summary>
        /// 用户登陆后的用户信息（若为空则标识用户尚未登陆）
        /// </summary>
        public UserInfo User { get; protected set; }

        /// <summary>
        /// 登陆状态发送变化时通知外界的事件
        /// </summary>
        public event Action<LoginStatus> CurrentLoginStatusChanged;
        /// <summary>
        /// 特权定价加载状态发送变化时通知外界的事件
        /// </summary>
        public event Action<PrivilegeStatus> CurrentPrivilegeStatusChanged;
        /// <summary>
        /// 购买成功后通知外界的事件
        /// </summary>
        public event Action<int, string, int, string, string, bool> VipPurchased;
        /// <summary>
        /// Forwards the purchase outcome unchanged to every VipPurchased subscriber; with no
        /// subscribers the call does nothing.
        /// </summary>
        public void NotifyPurchased(int amount, string unit, int kind, string channel, string orderNo, bool suc)
        {
            //成功购买后通知自己 和外部（能通知多点 就多点）
            VipPurchased?.Invoke(amount, unit, kind, channel, orderNo, suc);
        }

        /// <summary>
        /// 用户登陆重载
        /// 使用账户密码登陆（包括微信、支付宝等第三方登陆）
        /// </summary>
        /// <returns>异步任务</returns>
        public abstract Task<bool> UserLoginAsync();
        public abstract Task<PayResult> Purchase(PrivilegeItem privilegeItem);
        public abstract Task<bool> GetAllPrivilegeItem();
        public abstract Task<bool> GetAllPrivilegeItem(string[] pricesIds);

        /// <summary>
        /// 获取历史订单
        /// </summary>
        public abstract Task<(bool, List<OrderModel>)> GetHistoricalOrders();

        /// <summary>
        /// 为Win平台额外提供的登录方式设置
        /// </summary>
        /// <param name="func">lambda表达式</param>
        public void SetWin32LoginType(Func<LoginType> func)
        {
            // Must be set before a subclass login runs. NationUserAccount.UserLoginAsync invokes
            // this delegate without a null check, so an unset delegate throws
            // NullReferenceException there.
            GetLoginType = func;
        }

        /// <summary>
        /// 为Win平台额外提供的登录方式设置
        /// </summary>
        /// <param name="func">lambda表达式</param>
        public void SetWin32PayType(Func<LoginType> func)
        {
            // Read by NationUserAccount.Purchase each time a purchase starts, so the pay method
            // can change between purchases without re-creating the account.
            GetPayType = func;
        }

        /// <summary>
        /// 用户登出
        /// </summary>
        /// <returns></returns>
        public abstract bool UserLogoutAsync();

        /// <summary>
        /// 登陆重载
        /// 尝试使用Token或缓存进行登陆。。。一般使用该方法，不需要界面，自动登陆
        /// </summary>
        /// <param name="useCache">指示是否使用</param>
        /// <returns></returns>
        public abstract Task<bool> DefaultUserLoginAsync(bool useCache);

        /// <summary>
        /// 保存用户信息至本地（缓存数据）
        /// </summary>
        protected void SetUserCache()
        {
            // Stores User in the ToString layout under the UserInfo key, so User must be non-null
            // here. The subclass builds a new UserInfo right before each call, which means
            // UpdateDate is the current time and every write restarts the cache age that
            // DefaultUserLoginAsync checks.
            LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("UserInfo", User.ToString());
        }

        /// <summary>
        /// 读取用户信息至本地（缓存数据）
        /// </summary>
        protected UserInfo GetUserCache()
        {
            var con = LocalDataFactory.GetLocalDataByCurrentEnv().GetValue("UserInfo");
            // Yields null when nothing is stored or the text does not fit the ToUserInfo pattern,
            // which callers treat as having no cache.
            return UserInfo.ToUserInfo(con);
        }

        /// <summary>
        /// 界面操作：展示登陆界面
        /// </summary>
        public void ShowLoginView()
        {
            TorlaVex.AnalysisReport.AnalysisReportHelper.Report_LoginPagePopup();
            // Reports the popup through AnalysisReportHelper before showing the dialog on the
            // MainWindow token. The result task is not awaited, so this method returns as soon as
            // the dialog is shown.
            Dialog.Show<View.UserInfo>("MainWindow").GetResultAsync<bool>();
        }

        /// <summary>
        /// 界面操作：展示购买（vip）界面
        /// </summary>
        public void ShowPurchaseView()
        {
            // A call written as ShowPurchaseView() binds to this overload rather than to the
            // optional-parameter one, so IsRightNowBuy is not set on this path.
            Dialog.Show<BuyVIP>("MainWindow").GetResultAsync<object>();
        }

        /// <summary>
        /// 界面操作：展示购买（vip）界面
        /// 若isRightNowBuy参数为真，表示正在进入软件初期，应直接弹出购买界面
        /// </summary>
        public void ShowPurchaseView(bool isRightNowBuy = false)
        {
            // The lambda passed to Initialize sets IsRightNowBuy on the dialog's BuyVIPViewModel;
            // as with the other view helpers, the result is not awaited.
            Dialog.Show<BuyVIP>("MainWindow").Initialize<ViewModel.BuyVIPViewModel>((v) =>
            {
                v.IsRightNowBuy = isRightNowBuy;
            }).GetResultAsync<object>();
        }

        /// <summary>
        /// 界面操作：展示用户（vip）信息界面
        /// </summary>
        public void ShowVipInfo()
        {
            Dialog.Show<VipInfoTip>("MainWindow").GetResultAsync<object>();
        }
    }

    /// <summary>
    /// Snapshot of a signed-in user and the unit stored in the local cache. UserName is what the
    /// purchase request sends as the buyer, while ShowName is only displayed.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 更新日期
        /// </summary>
        public DateTime UpdateDate { get; internal set; } = DateTime.Now;

        /// <summary>
        /// 用户名。100%存储该值，用于查找用户信息
        /// </summary>
        public string UserName { get; internal set; }
        /// <summary>
        /// 用户真实名。使用微信登陆时为昵称名，使用支付宝登陆可能为空值
        /// </summary>
        public string ShowName { get; set; }

        /// <summary>
        /// 是否是VIP
        /// </summary>
        public bool IsVIP { get; internal set; }

        /// <summary>
        /// 订阅有效日期
        /// </summary>
        public string ExpiredDate { get; internal set; }

        public override string ToString()
        {
            // Joins the five fields with the -+- separator and writes UpdateDate as raw ticks,
            // which is the exact layout ToUserInfo parses. A null ShowName or ExpiredDate becomes
            // an empty segment, and IsVIP prints as True or False.
            return $"{UserName}-+-{ShowName}-+-{IsVIP}-+-{ExpiredDate}-+-{UpdateDate.Ticks}";
        }

        public static UserInfo ToUserInfo(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                // The groups are: 1 user name, 2 show name, 3 true or false in any case, 4 a value
                // starting with a yyyy-MM-dd date or at most one character, and 5 at least 18
                // digits of ticks. For example, a record with a null expiry splits into name, show
                // name, True, an empty group 4, and ticks. A current DateTime has 18 tick digits,
                // so it satisfies group 5.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(.*)\-\+\-(.*)\-\+\-(false|true)\-\+\-(\d{4}-\d{2}-\d{2}.*|.?)\-\+\-(\d{18,})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match match = regex.Match(s);
                // Null, blank or non-matching input falls through to a null result.
                if (match.Success)
                {
                    return new UserInfo
                    {
                        UserName = match.Groups[1].Value,
                        ShowName = match.Groups[2].Value,
                        ExpiredDate = match.Groups[4].Value,
                        UpdateDate = new DateTime(long.Parse(match.Groups[5].Value)),
                        IsVIP = (!string.IsNullOrWhiteSpace(match.Groups[3].Value) && bool.Parse(match.Groups[3].Value))
                    };
                }
            }
            return null;
        }
    }

    //底层Privilege项定义，多语言在上层实现，这里简化为可读内容
    public class PrivilegeItem : IComparable
    {
        /// <summary>
        /// Sorts by descending DigitalPrice by comparing the other item's price to this one's; a
        /// null or non-PrivilegeItem argument counts as price 0. Example: this item costs 10 and y
        /// costs 30, so 30.CompareTo(10) is 1 and this item sorts after y. This is how OrderBy in
        /// GetAllPrivilegeItem puts the highest price first.
        /// </summary>
        public int CompareTo(object y)
        {
            double a = this.DigitalPrice;
            double b = 0;
            if (y != null)
            {
                PrivilegeItem p = y as PrivilegeItem;
                if (p != null)
                    b = p.DigitalPrice;
            }
            return b.CompareTo(a); //从大先小排
        }
        /// <summary>
        /// 特权价格
        /// </summary>
        public double DigitalPrice { get; set; }

        /// <summary>
        /// 页面需要展示的特权价格
        /// </summary>
        public String Unit { get; set; }

        /// <summary>
        /// 特权的键（截址为有序数字符，比如001 002 003）
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 特权标签
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 特权价格（字符串形式）
        /// </summary>
        public string Price { get; set; }

        /// <summary>
        /// 是VIP的类型，若是该型则可以远离广告
        /// </summary>
        public int? VIPType { get; set; }
    }

    /// <summary>
    /// Outcome of Purchase. In NationUserAccount a success carries the payment QR text in
    /// SuccessMessage and the server order number in PurchaseOrder, while a failure sets only
    /// IsSuccess and UserAccountType.
    /// </summary>
    public class PayResult
    {
        public UserAccountType UserAccountType { get; internal set; }
        public bool IsSuccess { get; internal set; }
        public string SuccessMessage { get; internal set; }
        public string PurchaseOrder { get; internal set; }
    }
}
