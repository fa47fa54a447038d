/*
 * LocalData for packaged runs that stores nothing: reads always return null, and writes and
 * removals do nothing.
 */
namespace EasyPay.Tool
{
    public class UWPLocalData: LocalData
    {
        /// <summary>
        /// 获取存储值 （UWP）
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return null;
        }

        public void SetValue(string key, string value)
        {
        }
        public void RemoveValue(string key)
        {
        }
    }
}
