/*
 * Binds a new UserLoginViewModel to the login control at construction.
 */
using EasyPay.ViewModel;
using System.Windows.Controls;

namespace EasyPay.View
{
    public partial class UserLogin : UserControl
    {
        public UserLogin()
        {
            InitializeComponent();
            this.DataContext = new UserLoginViewModel();
        }
    }
}
