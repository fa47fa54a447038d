/*
 * Estimates install and update times from the file-system creation stamps of the app folder and
 * the executable, returned as DateTime or as Unix milliseconds.
 */
using System;
using System.IO;

namespace EasyPay.Utils
{
    public static class AppUtils
    {
        public static long GetInstallTime()
        {
            return new DateTimeOffset(GetInstallDateTime()).ToUnixTimeMilliseconds();
        }
        public static long GetUpdateTime()
        {
            return new DateTimeOffset(GetUpdateDateTime()).ToUnixTimeMilliseconds();
        }

        public static DateTime GetInstallDateTime()
        {
            return Directory.GetCreationTime(System.AppDomain.CurrentDomain.BaseDirectory);
        }
        public static DateTime GetUpdateDateTime()
        {
            var installTime = Directory.GetCreationTime(System.AppDomain.CurrentDomain.BaseDirectory);
            var updateTime = File.GetCreationTime(System.Windows.Forms.Application.ExecutablePath);

            // The later of the two stamps wins, so an executable created before its folder reports
            // the folder's time.
            return installTime > updateTime ? installTime : updateTime;
        }
    }
}
