namespace EasyPay.Model
{
    /// <summary>
    /// 用户信息类
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否是Vip用户
        /// </summary>
        public bool IsVIP { get; set; }
        /// <summary>
        /// 过期日期
        /// </summary>
        public string ExpireDate { get; set; }
    }
}
