using System.Text;
using System.Runtime.InteropServices;

namespace EasyPay.Tool
{
    public  static class EnvironmentHelper
    {
        //Return code used by GetCurrentPackageFullName() when the process is not a Centennial process
        private const long APPMODEL_ERROR_NO_PACKAGE = 15700L;

        /// <summary>
        /// Retrieves package information for a process.
        /// <seealso cref="https://msdn.microsoft.com/en-us/library/windows/desktop/dn463172(v=vs.85).aspx"/>
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, StringBuilder packageFullName);

        /// <summary>
        /// 判断当前是否为UWP环境
        /// </summary>
        /// <returns></returns>
        public static bool IsUWPEnvironment => IsRunningAsUwp();
        /// <summary>
        /// 确定程序集是否为UWP
        /// </summary>
        /// <returns></returns>
        public static bool IsRunningAsUwp()
        {
            int length = 0;
            var sb = new StringBuilder(0);
            GetCurrentPackageFullName(ref length, sb);
            sb = new StringBuilder(length);
            var error = GetCurrentPackageFullName(ref length, sb);
            return error != APPMODEL_ERROR_NO_PACKAGE;
        }
    }
}
