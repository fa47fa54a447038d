namespace EasyPay
{
    /// <summary>
    /// 登陆（及支付）方式
    /// </summary>
    public enum LoginType { WeChat, ALI }

    /// <summary>
    /// 登陆状态
    /// </summary>
    public enum LoginStatus { Fail, Loading, Suc }

    /// <summary>
    /// 订阅型产品定价的加载状态
    /// </summary>
    public enum PrivilegeStatus { Fail, Loading, Suc }

    /// <summary>
    /// 账户类型
    /// </summary>
    public enum UserAccountType { Nation }
}
