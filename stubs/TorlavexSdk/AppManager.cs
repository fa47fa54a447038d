// Stand-in for the maker's sign-in and billing services, which are not rebuilt here: nobody signs
// in, nobody is VIP, and the goods window answers unpaid.
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Torlavex.AppBase
{
    public class AppManager
    {
        public static AppManager Current { get; } = new AppManager();

        public AccountService Account { get; } = new AccountService();

        public PaymentService Payment { get; } = new PaymentService();
    }

    public class AccountUser
    {
        public bool IsVip { get; internal set; }
    }

    public class AccountService
    {
        public event EventHandler LoginStateChanged;

        public bool IsLogin { get { return false; } }

        public AccountUser User { get; } = new AccountUser();

        public Task<bool> LoginAsync(Window owner)
        {
            LoginStateChanged?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(false);
        }

        public void ShowUserWindow(Window owner)
        {
            MessageBox.Show(owner, "No account service here.");
        }
    }

    public class PaymentService
    {
        public bool OpenGoodsWindow(Window owner)
        {
            return false;
        }
    }
}

namespace TorlavexDemo
{
    // Stand-in for the SDK's start-up after the main window: nothing to start here.
    public static class TorlavexInitializer
    {
        public static Task MainWindowLoadedAsync()
        {
            return Task.FromResult(0);
        }
    }
}
