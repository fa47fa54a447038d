using System;
using System.IO;

namespace EasyPay.Utils
{
    public static class AppUtils
    {
        public static long GetInstallTime()
        {
            var datatime=GetInstallDateTime();
            // Local creation times are turned into milliseconds since the Unix epoch using the
            // local offset.
            long msTime = new DateTimeOffset(datatime).ToUnixTimeMilliseconds();
            return msTime;
        }
        public static long GetUpdateTime()
        {
            var datatime=GetUpdateDateTime();
            long msTime = new DateTimeOffset(datatime).ToUnixTimeMilliseconds();
            return msTime;
        }

        public static DateTime GetInstallDateTime()
        {
            return Directory.GetCreationTime(System.AppDomain.CurrentDomain.BaseDirectory);
        }
        /// <summary>
        /// Takes the later of the folder's and the executable's creation time. For example, a
        /// folder created in March with an executable replaced in June gives June.
        /// </summary>
        public static DateTime GetUpdateDateTime()
        {
            var installTime = Directory.GetCreationTime(System.AppDomain.CurrentDomain.BaseDirectory);
            var updateTime = File.GetCreationTime(System.Windows.Forms.Application.ExecutablePath);

            return installTime > updateTime ? installTime : updateTime;
        }
    }
}
