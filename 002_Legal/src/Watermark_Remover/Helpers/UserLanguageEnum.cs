/*
 * Ties each language to a display name and culture code through the UserLanguage attribute.
 */
namespace Watermark_Remover.Helpers
{
    /// <summary>
    /// 程序带有语言字典（Languages/*.xaml）的语言
    /// </summary>
    public enum UserLanguageEnum
    {
        [UserLanguage("简体中文", "zh-CN")]
        zh_CN = 0,
        [UserLanguage("English", "en-US")]
        en_US = 1
    }
}
