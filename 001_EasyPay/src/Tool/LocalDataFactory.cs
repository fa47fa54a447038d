/*
 * Lazily creates one LocalData store and reuses it, choosing the UWP or the Win32 implementation
 * from the package check made on the first call.
 */
namespace EasyPay.Tool
{
    public static class LocalDataFactory
    {
        private static LocalData instance;
        public static LocalData GetLocalDataByCurrentEnv()
        {
            if (instance == null)
            {
                if (EnvironmentHelper.IsUWPEnvironment)
                {
                    instance = new UWPLocalData();
                }
                else
                {
                    instance = new Win32LocalData();
                }
            }
            return instance;
        }
    }
}
