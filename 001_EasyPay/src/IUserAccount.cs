/*
 * Declares the account contract the payment screens work through. It exposes a login status with a
 * change event, the signed-in user and platform, and login and logout. It covers loading privilege
 * prices by id, buying one item and fetching past orders. It also holds the Win32 hooks that
 * choose the login and pay type, and the calls that open the login and purchase views.
 */
using EasyPay.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EasyPay
{
    /// <summary>
    /// 用户账户：登陆、登出、特权定价与购买，以及相应界面
    /// </summary>
    public interface IUserAccount
    {
        event Action<LoginStatus> CurrentLoginStatusChanged;
        LoginStatus CurrentLoginStatus { get; }
        Torlavex.Models.Platform CurrentPlatform { get; }
        UserInfo User { get; }
        PrivilegeItem[] Privileges { get; }
        Task<bool> UserLoginAsync();
        Task<bool> DefaultUserLoginAsync(bool useCache);
        bool UserLogoutAsync();
        /// <summary>
        /// Reports whether the prices loaded; SubscribeControl reads Privileges only after a true
        /// result.
        /// </summary>
        Task<bool> GetAllPrivilegeItem(string[] pricesIds);
        Task<PayResult> Purchase(PrivilegeItem privilegeItem);
        Task<(bool, List<OrderModel>)> GetHistoricalOrders();
        void SetWin32LoginType(Func<LoginType> func);
        void SetWin32PayType(Func<LoginType> func);
        void ShowLoginView();
        void ShowPurchaseView();
    }
}
