// Stand-in for the model types of the maker's SDK, which NuGet here does not serve: the members
// that EasyPay and Watermark_Remover name.
namespace Netpower.Models.App
{
    public enum PublishPlatform
    {
        Microsoft, Standalone, Qihu360, Lenovo, Hywk, YanDiXianFeng,
        HwWinStore, MIWinStore, QHWinStore, QQWinStore, IQiYiStore, JiQiWinStore, HZStore, ACStore, LanMeiStore,
        MSS_Offical, MSS_Offical_SEM, BaiDu_SEM, _360_SEM
    }
}

namespace Torlavex.Models.App
{
    public enum VipType { 无效, 月度会员, 季度会员, 半年会员, 年度会员, 终身会员 }
}

namespace Torlavex.Models
{
    public enum Platform { win32, uwp }
}
