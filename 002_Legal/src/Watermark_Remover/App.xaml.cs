using System;
using System.Reflection;
using System.Windows;
using EasyPay;
using EasyPay.Utils;
using Netpower.Models.App;
using Watermark_Remover.Properties;

namespace Watermark_Remover
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The account settings are handed to EasyPay before MainWindow is built; the platform
            // comes from the settings and decides the free run. The program has no login ids.
            var platform = (PublishPlatform)Enum.Parse(typeof(PublishPlatform), Settings.Default.Platform);
            UserAccountHelper.Initialize("", "", "", "Watermark_Remover", "", UserAccountHelper.ChangedChannelName(platform),
                Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                AppUtils.GetInstallDateTime().ToString("yyyy-MM-dd HH:mm:ss"), platform);
            // A user who signed in before is signed in again from the saved token or user cache.
            UserAccountHelper.DefaultAccount?.DefaultUserLoginAsync(true);
            base.OnStartup(e);
        }
    }
}
