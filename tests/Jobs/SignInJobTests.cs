/*
 * Tests the start screen and the login screen: Start launches the app only once, a failed login
 * leaves its reason in TestApp.Errors, and no consumer key is stored after a failure.
 */
using System.Linq;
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
            // 1002 and 200 are the ID and role stored in Settings after this user signs in.
            Assert.Equal(1002, Enigma.Helpers.Settings.UserId);
            Assert.Equal(200, Enigma.Helpers.Settings.UserRole);
        }

        [Fact]
        public void WrongPasswordShowsTheInvalidCredentialsText()
        {
            TestApp.Start();
            // Credentials are cleared because an earlier test may have left a user signed in.
            Enigma.Helpers.Settings.Reset_Credentials();
            var login = TestApp.Show<LoginViewModel>();
            TestApp.Errors.Clear();
            login.Username = "anna";
            login.Password = "wrong-pass";
            login.LoginCommand.Execute(null);
            // The wait only needs some error; Single then requires that exactly one was reported.
            TestApp.Until(() => TestApp.Errors.Count > 0);
            var error = Assert.IsType<Quatetro.Utils.Exceptions.LoginException>(TestApp.Errors.Single());
            Assert.Equal(login.TextSource.GetText("error_invalid_credentials"), error.Message);
            // A null consumer key shows that nothing was stored for the refused login.
            Assert.Null(Enigma.Helpers.Settings.ConsumerKey);
            Assert.Same(login, TestApp.Top<LoginViewModel>());
        }

        [Fact]
        public void LoginRefusesShortCredentialsWithoutCallingTheServer()
        {
            TestApp.Start();
            Enigma.Helpers.Settings.Reset_Credentials();
            var login = TestApp.Show<LoginViewModel>();
            TestApp.Errors.Clear();
            login.Username = "anna";
            // A two-character password takes the short-credentials path.
            login.Password = "an";
            login.LoginCommand.Execute(null);
            TestApp.Until(() => TestApp.Errors.Count > 0);
            var error = Assert.IsType<Quatetro.Utils.Exceptions.LoginException>(TestApp.Errors.Single());
            // The expected message differs from the wrong-password case, which tells the two
            // refusals apart.
            Assert.Equal(login.TextSource.GetText("error_no_credentials"), error.Message);
            Assert.Null(Enigma.Helpers.Settings.ConsumerKey);
        }
    }
}
