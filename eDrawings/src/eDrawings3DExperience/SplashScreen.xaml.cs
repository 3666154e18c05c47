using System;
using System.Windows;
using System.Windows.Controls;

namespace eDrawings3DExperience
{
    /// <summary>
    /// Sign-in to the platform: user, password and whether to stay signed in.
    /// </summary>
    public partial class SplashScreen : UserControl
    {
        public event EventHandler<ThreeDExpEventArgs> OnLogin;
        public event EventHandler<ThreeDExpEventArgs> OnForgot;

        public SplashScreen()
        {
            InitializeComponent();
        }

        public void Reset()
        {
            tUser.Text = "";
            tPassword.Password = "";
            cRemember.IsChecked = false;
        }

        /// <summary>
        /// Args: the login as typed, the user name, the password, "remember" or empty.
        /// </summary>
        private void LogIn_Click(object sender, RoutedEventArgs e)
        {
            OnLogin?.Invoke(this, new ThreeDExpEventArgs(id.SignInRequest, tUser.Text, tUser.Text.Trim(), tPassword.Password,
                cRemember.IsChecked == true ? "remember" : ""));
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            OnLogin?.Invoke(this, new ThreeDExpEventArgs(id.UserLoggedOutFile));
        }

        private void Forgot_Click(object sender, RoutedEventArgs e)
        {
            OnForgot?.Invoke(this, new ThreeDExpEventArgs(id.NavToSignInPage));
        }
    }
}
