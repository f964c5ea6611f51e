/*
 * Runs end-to-end user journeys through the app's view models against the stub backend: start
 * screen choice, sign-up and password pages, news, pedigree and results pages, radar visibility,
 * rule purchases, settings and logout, the More menu, contact matching and deep links. TestApp
 * records each shown view model in History and each URL opened outside the app in Opened. Until
 * and WaitFor poll for a condition or a screen. Page fetches a served page synchronously so its
 * HTML can be checked for expected text. Most journeys start by signing in as a seeded user.
 */
using System;
using System.Linq;
using System.Net.Http;
using MvvmCross;
using MvvmCross.ViewModels;
using Plugin.InAppBilling.Abstractions;
using Quatetro.Services;
using Quatetro.Tests.Support;
using Quatetro.Utils;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.ContactWizard;
using Quatetro.ViewModels.Members;
using Quatetro.ViewModels.News;
using Quatetro.ViewModels.Radar;
using Quatetro.ViewModels.Results;
using Quatetro.ViewModels.WebPdf;
using Xunit;

namespace Quatetro.Tests.Jobs
{
    public class AppJobTests
    {
        /// <summary>
        /// One HttpClient is shared by all tests to fetch the pages the app would show.
        /// </summary>
        private static readonly HttpClient s_Http = new HttpClient();

        private static string Page(string url) => s_Http.GetStringAsync(url).Result;

        /// <summary>
        /// Runs the app start again; the first screen it shows.
        /// </summary>
        private static object Restart()
        {
            // Building a fresh instance of the registered app-start type and starting it runs the
            // start logic again with the current settings; the screen returned is the first one
            // recorded after the call.
            var shown = TestApp.History.Count;
            ((IMvxAppStart)Mvx.IoCProvider.IoCConstruct(Mvx.IoCProvider.Resolve<IMvxAppStart>().GetType())).Start();
            TestApp.Until(() => TestApp.History.Count > shown);
            return TestApp.History[shown];
        }

        [Fact]
        public void StartPicksMainOrTheIntroVideoForASignedInUser()
        {
            TestApp.SignIn("anna");
            Settings.AutoPlayIntroVideoEnable = false;
            var main = Assert.IsType<MainViewModel>(Restart());
            // Waits until the main screen has loaded its five badge values before the setting is
            // changed again.
            TestApp.Until(() => main.BadgeValues.Count == 5);
            Settings.AutoPlayIntroVideoEnable = true;
            Assert.IsType<SplashViewModel>(Restart());
        }

        [Fact]
        public void SignedOutUserSeesThePermissionWizardOnceThenTheWizard()
        {
            TestApp.Start();
            // Logging out and clearing ContactPermissionRequested make the splash start lead into
            // the permission wizard first.
            Mvx.IoCProvider.Resolve<Enigma.Services.Auth.IAuthService>().TryLogout().Wait();
            Settings.ContactPermissionRequested = false;
            var splash = TestApp.Show<SplashViewModel>();
            splash.DisplayStartCommand.Execute(null);
            TestApp.WaitFor<PermissionWizardViewModel>().FinishedCommand.Execute(null);
            TestApp.WaitFor<WizardViewModel>();
            // A second start skips the permission wizard and goes straight to the wizard.
            TestApp.Show<SplashViewModel>().DisplayStartCommand.Execute(null);
            TestApp.WaitFor<WizardViewModel>();
        }

        [Fact]
        public void RegistrationOpensTheServersSignUpPage()
        {
            TestApp.Start();
            TestApp.Show<WizardViewModel>().RegisterCommand.Execute(null);
            var register = TestApp.WaitFor<RegisterViewModel>();
            // The URL must point at the sign-up page under BASE_URL, and fetching it must return
            // the registration page.
            Assert.StartsWith(Constants.BASE_URL + "/apiv2/user_register/index", register.RegistrationUrl);
            Assert.Contains("Registration", Page(register.RegistrationUrl));
        }

        [Fact]
        public void ForgottenPasswordOpensItsPageInTheBrowser()
        {
            TestApp.Start();
            // Clearing Opened makes the check below see only URLs opened by this command.
            TestApp.Opened.Clear();
            TestApp.Show<LoginViewModel>().PasswordForgottenCommand.Execute(null);
            TestApp.Until(() => TestApp.Opened.Contains(Constants.FORGOT_PASSWORD_URL));
            Assert.Contains("Forgot password", Page(Constants.FORGOT_PASSWORD_URL));
        }

        [Fact]
        public void NewsItemOpensItsCreatorAndTheAnimalItNames()
        {
            TestApp.SignIn("anna");
            var news = TestApp.Show<NewsViewModel>();
            // Waits for a news item of the add-new-animal type, which names both a creator and an
            // animal.
            TestApp.Until(() => news.NewsList.Any(n => n.BaseEntity.News_Type == Domains.News.NewsTypes.ADD_NEW_ANIMAL));
            var item = news.NewsList.First(n => n.BaseEntity.News_Type == Domains.News.NewsTypes.ADD_NEW_ANIMAL);
            item.SelectCreatorCommand.Execute(null);
            var member = TestApp.WaitFor<MemberViewModel>();
            // The member screen must load the creator's remote ID, and the animal screen below the
            // first referrer's.
            TestApp.Until(() => member.CurrentMember?.ID == item.BaseEntity.News_Creator.Remote_ID);
            item.SelectFirstReferrerCommand.Execute(null);
            var animal = TestApp.WaitFor<AnimalViewModel>();
            TestApp.Until(() => animal.CurrentAnimal?.ID == item.FirstReferrer.Remote_ID);
        }

        [Fact]
        public void PedigreeShowsTheAnimalsParentsAndGrandparents()
        {
            TestApp.SignIn("anna");
            TestApp.Navigation.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter { Animal_ID = 2008 }).Wait();
            TestApp.WaitFor<AnimalViewModel>().ShowPedigreeViewCommand.Execute(null);
            var pedigree = TestApp.WaitFor<PedigreeViewModel>();
            var page = Page(pedigree.Url);
            Assert.Contains("Arko vom Elbufer", page);
            Assert.Contains("Falko vom Hirschgrund", page);
            Assert.Contains("wd://animals/2004", page);
        }

        [Fact]
        public void ResultsNeedPremiumOrTheOwnAnimal()
        {
            TestApp.SignIn("ben");
            var parameter = new ResultViewModel.InitParameter { Source = ResultViewModel.ResultSource.Animal, Source_ID = 2001 };
            TestApp.Navigation.Navigate<ResultViewModel, ResultViewModel.InitParameter>(parameter).Wait();
            // One seeded user gets the results screen for animal 2001 with results hidden; the
            // other sees them, and the results page names the expected animal.
            Assert.False(TestApp.WaitFor<ResultViewModel>().ResultVisible);

            TestApp.SignIn("anna");
            TestApp.Navigation.Navigate<ResultViewModel, ResultViewModel.InitParameter>(parameter).Wait();
            var results = TestApp.WaitFor<ResultViewModel>();
            Assert.True(results.ResultVisible);
            Assert.Contains("Arko vom Elbufer", Page(results.Url));
        }

        [Fact]
        public void DeactivatedRadarHidesTheMemberFromOthers()
        {
            TestApp.SignIn("clara");
            // A fixed device position lets the radar load members before the first user switches
            // it off through the options menu.
            Android.Gms.Location.FusedLocationProvider.Device.Fix(53.545, 9.95);
            var clara = TestApp.Show<RadarViewModel>();
            TestApp.Until(() => TestApp.WaitFor<RadarMembersViewModel>().Members.Count > 0);
            SelectMenuItem(clara.TextSource.GetText("menu_radar_off"));
            TestApp.Until(() => Settings.IsRadarDeactivated);

            // The radar stays off on this device until anna turns it on again.
            TestApp.SignIn("anna");
            var anna = TestApp.Show<RadarViewModel>();
            SelectMenuItem(anna.TextSource.GetText("menu_radar_on"));
            var members = TestApp.WaitFor<RadarMembersViewModel>();
            TestApp.Until(() => !Settings.IsRadarDeactivated && members.Members.Count > 0);
            // Once another user switches the radar back on and members load, user 1003 is not
            // among them.
            Assert.DoesNotContain(members.Members, m => m.UserId == "1003");
        }

        /// <summary>
        /// A tap on the item of the options menu of the screen on top.
        /// </summary>
        private static void SelectMenuItem(string title)
        {
            // Finds the single menu item with that title on the last activity; the synchronous
            // menu action must succeed.
            var instrumentation = new Android.App.Instrumentation();
            var activity = Android.App.Instrumentation.Activities.Last();
            Assert.True(instrumentation.InvokeMenuActionSync(activity, instrumentation.MenuItems(activity).Single(i => i.Title == title).Id, 0));
        }

        [Fact]
        public void RulesAreForSaleUntilTheirOwnPurchaseIsRecorded()
        {
            TestApp.SignIn("ben");
            var rules = TestApp.Show<PdfOverviewViewModel>();
            // The overview must list four rule sets, each first offering the localized buy title.
            TestApp.Until(() => rules.Container?.Count == 4);
            var buy = rules.Container[0].LangService.GetText("btn_buy", nameof(PdfOverviewViewModel), "Quatetro");
            Assert.All(rules.Container, c => Assert.Equal(buy, c.ActionButtonTitle));

            var mondioring = rules.Container.Single(c => c.Key == "mondioring");
            // Running the buy command alone leaves the title unchanged; only SaveInSettings with a
            // purchase for that product changes it.
            mondioring.ActionButtonCommand.Execute(null);
            Assert.Equal(buy, mondioring.ActionButtonTitle);
            rules.SaveInSettings(mondioring, new InAppBillingPurchase { ProductId = "mondioring", PurchaseToken = "test-purchase" });
            Assert.NotEqual(buy, mondioring.ActionButtonTitle);
            // Reopening keeps the other three on buy; RemoveInSettings then undoes the recorded
            // purchase so later runs start unpurchased.
            rules = TestApp.Show<PdfOverviewViewModel>();
            TestApp.Until(() => rules.Container?.Count == 4);
            Assert.All(rules.Container.Where(c => c.Key != "mondioring"), c => Assert.Equal(buy, c.ActionButtonTitle));
            rules.RemoveInSettings(rules.Container.Single(c => c.Key == "mondioring"));
        }

        [Fact]
        public void SettingsSaveANotificationSwitchAndLogOut()
        {
            TestApp.SignIn("eva");
            var settings = TestApp.Show<SettingsViewModel>();
            // Waits for loading to finish, flips the birthday switch, and checks that a new
            // settings screen reads the flipped value back.
            TestApp.Until(() => !settings.ProcessJob.IsBusy);
            var birthdays = !settings.ShowBirthdayNotifications;
            settings.ShowBirthdayNotifications = birthdays;
            var reopened = TestApp.Show<SettingsViewModel>();
            TestApp.Until(() => reopened.ShowBirthdayNotifications == birthdays);

            // Logout leads to the wizard and leaves the auth service unauthorized.
            reopened.LogoutCommand.Execute(null);
            TestApp.WaitFor<WizardViewModel>();
            Assert.False(Mvx.IoCProvider.Resolve<Enigma.Services.Auth.IAuthService>().IsAuthorized());
        }

        [Fact]
        public void MoreMenuOffersPremiumOnlyBelowPremiumAndOpensTheImprint()
        {
            TestApp.SignIn("anna");
            var more = TestApp.Show<MoreViewModel>();
            TestApp.Until(() => more.MoreItems.Count > 0);
            // The first user's More menu has no premium offer, and its imprint item opens the
            // imprint screen.
            Assert.DoesNotContain(more.MoreItems, i => i.More_ClickAction_Type == MoreViewModel.MoreItem.MoreClickActionType.BecomePremium);
            more.MoreItems.Single(i => i.More_ClickAction_Type == MoreViewModel.MoreItem.MoreClickActionType.Imprint).SelectItemCommand.Execute(null);
            TestApp.WaitFor<ImprintViewModel>();

            TestApp.SignIn("ben");
            more = TestApp.Show<MoreViewModel>();
            TestApp.Until(() => more.MoreItems.Count > 0);
            TestApp.Opened.Clear();
            // The second user gets the premium item, which opens the localized benefits URL
            // outside the app.
            more.MoreItems.Single(i => i.More_ClickAction_Type == MoreViewModel.MoreItem.MoreClickActionType.BecomePremium).SelectItemCommand.Execute(null);
            TestApp.Until(() => TestApp.Opened.Contains(more.GlobalTextSource.GetText("url_wd_benefits")));
        }

        [Fact]
        public void FindingFriendsSuggestsTheMembersOfTheAddressBook()
        {
            TestApp.SignIn("david");
            // A one-card address book is written into the test backend's home folder before the
            // search and deleted afterwards.
            var addressBook = System.IO.Path.Combine(TestBackend.Home, "contacts.vcf");
            System.IO.File.WriteAllText(addressBook, "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Eva\r\nEMAIL;TYPE=INTERNET:eva@example.org\r\nEND:VCARD\r\n");
            try
            {
                TestApp.Show<ContactWizardSearchViewModel>().StartSearchCommand.Execute(null);
                // The search gets a longer wait of 60, and the list must import exactly member
                // 1005.
                var list = TestApp.WaitFor<ContactWizardListViewModel>(60);
                Assert.Equal(new[] { 1005 }, list.ImportedContacts.Select(m => m.ID));
            }
            finally
            {
                System.IO.File.Delete(addressBook);
            }
        }

        [Fact]
        public void DeepLinksOpenTheirScreenAndAskSignedOutUsersToLogIn()
        {
            TestApp.SignIn("anna");
            var links = Mvx.IoCProvider.Resolve<IHandleUrlService>();
            links.NavigateToRequestedUrl(new Uri("wd://members/1003")).Wait();
            var member = TestApp.WaitFor<MemberViewModel>();
            TestApp.Until(() => member.CurrentMember?.ID == 1003);

            Mvx.IoCProvider.Resolve<Enigma.Services.Auth.IAuthService>().TryLogout().Wait();
            // After logout only screens shown from here on are checked: the animal link must bring
            // up the login screen and no animal screen.
            var shown = TestApp.History.Count;
            links.NavigateToRequestedUrl(new Uri("wd://animals/2001")).Wait();
            Assert.Contains(TestApp.History.Skip(shown), s => s is LoginViewModel);
            Assert.DoesNotContain(TestApp.History.Skip(shown), s => s is AnimalViewModel);
        }
    }
}
