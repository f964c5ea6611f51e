using Quatetro.Tests.Support;
using Quatetro.ViewModels;
using Xunit;

namespace Quatetro.Tests.Jobs
{
    public class SignInJobTests
    {
        [Fact]
        public void SignedOutUserStartsOnTheSplashAndSignsInToTheMainScreen()
        {
            TestApp.Start();
            Assert.IsType<SplashViewModel>(TestApp.FirstScreen);
            TestApp.SignIn("ben");
            Assert.Equal(1002, Enigma.Helpers.Settings.UserId);
            Assert.Equal(200, Enigma.Helpers.Settings.UserRole);
        }

        [Fact]
        public void LoginRefusesShortCredentialsWithoutCallingTheServer()
        {
            TestApp.Start();
            Enigma.Helpers.Settings.Reset_Credentials();
            var login = TestApp.Show<LoginViewModel>();
            login.Username = "an";
            login.Password = "anna-pass";
            login.LoginCommand.Execute(null);
            Assert.Null(Enigma.Helpers.Settings.ConsumerKey);
            Assert.Same(login, TestApp.Top<LoginViewModel>());
        }
    }
}
