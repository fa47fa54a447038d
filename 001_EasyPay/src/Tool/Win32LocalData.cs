using EasyPay.Properties;

namespace EasyPay.Tool
{
    public class Win32LocalData : LocalData
    {
        /// <summary>
        /// 获取存储值（桌面）
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return Settings.Default[key]?.ToString();
        }
        /// <summary>
        /// 移除存储值 （桌面）
        /// </summary>
        /// <param name="key"></param>
        public void RemoveValue(string key)
        {
            // Stores an empty string instead of deleting, so GetValue returns "" afterwards. Every
            // write is saved to disk immediately.
            Settings.Default[key] = string.Empty;
            Settings.Default.Save();
        }
        /// <summary>
        /// 存储键值对（桌面）
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetValue(string key, string value)
        {
            Settings.Default[key] = value;
            Settings.Default.Save();
        }
    }
}
