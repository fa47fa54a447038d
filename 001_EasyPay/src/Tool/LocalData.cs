namespace EasyPay.Tool
{
    /// <summary>
    /// 本地键值数据（Win32 存于用户设置，UWP 另有实现）
    /// </summary>
    public interface LocalData
    {
        string GetValue(string key);
        void SetValue(string key, string value);
        void RemoveValue(string key);
    }
}
