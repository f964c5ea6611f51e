/*
 * Drives the app's view models end to end through TestApp against the test backend. Each test
 * signs in, opens screens through navigation, and polls with TestApp.Until until the asynchronous
 * loads settle before it asserts anything. SignIn keeps the session when the same user is still
 * authorized, so the tests share TestApp's screen stack and its Errors list, and they depend on
 * server data with fixed IDs. The tests cover news paging and a news deep link, sending and
 * refusing messages, accepting a contact request, favourites, member search, and the radar's
 * distance order after a simulated location fix.
 */
using System;
using System.Linq;
using MvvmCross;
using Quatetro.Services;
using Quatetro.Services.Network.Contact;
using Quatetro.Domains;
using Quatetro.Tests.Support;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Contacts;
using Quatetro.ViewModels.Favorites;
using Quatetro.ViewModels.Messages;
using Quatetro.ViewModels.News;
using Quatetro.ViewModels.Radar;
using Quatetro.ViewModels.Search;
using Xunit;

namespace Quatetro.Tests.Jobs
{
    public class CommunityJobTests
    {
        [Fact]
        public void NewsFeedPagesUntilTheServerHasNoMore()
        {
            TestApp.SignIn("anna");
            var news = TestApp.Show<NewsViewModel>();
            // The first page must have arrived before the loop reads HasMorePages, so the loop
            // starts from a loaded first page.
            TestApp.Until(() => !news.ProcessJob.IsBusy && news.NewsList.Count > 0);
            while (news.ProcessJob.HasMorePages)
            {
                // The count taken before each request lets the wait notice the appended page. The
                // !HasMorePages branch also ends the wait when the last request adds nothing, so
                // an empty final page cannot run into the timeout.
                var count = news.NewsList.Count;
                news.PaginateNext();
                TestApp.Until(() => !news.ProcessJob.IsBusy && (news.NewsList.Count > count || !news.ProcessJob.HasMorePages));
            }
            // This needs the feed to have more than 20 items.
            Assert.True(news.NewsList.Count > 20);
            // The job's Total must match what was loaded, so no page was dropped or loaded twice.
            Assert.Equal(news.ProcessJob.Total, news.NewsList.Count);
            // Every ID must be distinct, which catches items repeated where two pages meet.
            Assert.Equal(news.NewsList.Count, news.NewsList.Select(n => n.BaseEntity.ID).Distinct().Count());
            Assert.Contains(news.NewsList.Count.ToString(), news.FooterText);
            Assert.DoesNotContain(news.NewsList, n => n.Summary != null && n.Summary.Contains('%'));

            // A news item about a new album, opened from a link, lists the album, and its entry opens it.
            Mvx.IoCProvider.Resolve<IHandleUrlService>().NavigateToRequestedUrl(new Uri("wd://news/6006")).Wait();
            var details = TestApp.WaitFor<NewsDetailsViewModel>();
            // NewsDetailList is null until the details load; the ?. keeps the condition false
            // meanwhile instead of throwing.
            TestApp.Until(() => details.NewsDetailList?.Count == 1);
            details.SelectItem(details.NewsDetailList[0]);
            // Top returns null until an album screen is in front, and CurrentAlbum is null until
            // it loads, so the chained ?. keeps polling until album 4001 is shown.
            TestApp.Until(() => TestApp.Top<AlbumViewModel>()?.CurrentAlbum?.ID == 4001);
        }

        [Fact]
        public void MessageWrittenToAMemberLandsInTheirInbox()
        {
            TestApp.SignIn("ben");
            // "N" formats the Guid as 32 hex digits; six of them make the subject unique per run,
            // so the inbox check cannot match a message left by an earlier run.
            var subject = "Training on " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The init parameter sets the recipient to 1003 in advance, so the test never has to
            // pick a recipient on the write screen.
            TestApp.Navigation.Navigate<MessageWriteViewModel, MessageWriteViewModel.InitParameter>(
                new MessageWriteViewModel.InitParameter { Member_ID = 1003, Member_Name = "clara" }).Wait();
            var write = TestApp.WaitFor<MessageWriteViewModel>();
            write.MessageTitle = subject;
            write.MessageText = "See you at the field.";
            write.SendMessageCommand.Execute(null);
            // The write screen closing is taken as proof that the send went through.
            TestApp.Until(() => TestApp.Top<MessageWriteViewModel>() == null);

            TestApp.SignIn("clara");
            var inbox = TestApp.Show<MessageInboxViewModel>();
            // 1002 is the ID the sign-in test expects for the sending user.
            TestApp.Until(() => inbox.MessageList.Any(m => m.BaseEntity.Subject == subject && m.BaseEntity.SenderID == 1002));
        }

        [Fact]
        public void MessageWithoutTitleTextOrRecipientIsRefused()
        {
            TestApp.SignIn("ben");
            // Opened without an init parameter, so no recipient is set. Title and text are filled,
            // which leaves the missing recipient as the only empty input.
            var write = TestApp.Show<MessageWriteViewModel>();
            write.MessageTitle = "No recipient";
            write.MessageText = "text";
            // Errors collects reports from every test in the process, so it is cleared to count
            // only this send.
            TestApp.Errors.Clear();
            write.SendMessageCommand.Execute(null);
            TestApp.Until(() => TestApp.Errors.OfType<InputFieldsEmptyException>().Any());
            // The same write screen is still in front, so the refused send did not close it.
            Assert.Same(write, TestApp.Top<MessageWriteViewModel>());
        }

        [Fact]
        public void AcceptedContactRequestLeavesTheRequestsAndJoinsTheContacts()
        {
            TestApp.SignIn("ben");
            // The contact list is opened before accepting, so an already open list has to pick up
            // the change.
            var contacts = TestApp.Show<ContactListViewModel>();
            var events = TestApp.Show<ContactEventViewModel>();
            // ?. with == true keeps waiting while ContactRequests is still null.
            TestApp.Until(() => events.ContactRequests?.Any(c => c.BaseEntity.ID == 1004) == true);
            // Precondition: 1004 is not yet a contact.
            Assert.DoesNotContain(contacts.ContactList, c => c.BaseEntity.ID == 1004);
            events.ContactRequests.First(c => c.BaseEntity.ID == 1004).AddContactCommand.Execute(null);
            // == false needs a loaded list without 1004; a null list gives null, which is not
            // false, so the wait goes on.
            TestApp.Until(() => events.ContactRequests?.Any(c => c.BaseEntity.ID == 1004) == false);
            // Every open contact list refreshes; the server reports the change to the first one only
            // (GetDiff is not safe to run twice at once, as its comment says), which stores it.
            var stored = Mvx.IoCProvider.Resolve<INormalContactDataService>().Repository;
            TestApp.Until(() => stored.FindAll(c => c.ID == 1004).Any());
            // A list shown after the change must also contain 1004.
            var reopened = TestApp.Show<ContactListViewModel>();
            TestApp.Until(() => reopened.ContactList?.Any(c => c.BaseEntity.ID == 1004) == true);
        }

        [Fact]
        public void FavouritedAnimalAppearsInTheFavourites()
        {
            TestApp.SignIn("david");
            TestApp.Navigation.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter { Animal_ID = 2003 }).Wait();
            var animal = TestApp.WaitFor<AnimalViewModel>();
            // Waiting until the job is idle makes IsFavorite reflect the loaded animal before the
            // precondition below is checked.
            TestApp.Until(() => animal.CurrentAnimal != null && !animal.ProcessJob.IsBusy);
            // The toggle has to switch the favourite on, so animal 2003 must start unfavourited
            // for this user.
            Assert.False(animal.CurrentAnimal.IsFavorite);
            animal.ToggleFavoriteCommand.Execute(null);
            TestApp.Until(() => animal.CurrentAnimal.IsFavorite);

            var favourites = TestApp.Show<FavoriteAnimalsViewModel>();
            TestApp.Until(() => favourites.FavoriteAnimals?.Any(a => a.BaseEntity.ID == 2003) == true);
        }

        [Fact]
        public void SearchFindsMembersByName()
        {
            TestApp.SignIn("anna");
            var search = TestApp.Show<SearchViewModel>();
            // Setting SearchQuery alone starts the search; no command is executed.
            search.SearchQuery = "cla";
            // The partial name must produce a Member result with ID 1003, not only some result.
            TestApp.Until(() => search.Results?.Any(r => r.ID == 1003 && r.Type == Search.SearchItemType.Member) == true);
        }

        [Fact]
        public void RadarListsTheMembersAroundNearestFirst()
        {
            TestApp.SignIn("anna");
            TestApp.Show<RadarViewModel>();
            // Showing the radar screen brings its members view model to the front, which is what
            // this waits for.
            var radar = TestApp.WaitFor<RadarMembersViewModel>();
            // The device reports its position, as a GPS does, until the app has taken it (the app
            // takes one fix a minute; the last one is older).
            var fixTaken = Quatetro.Utils.UtilityQuatetro.SharedInstance.ConvertDoubleToString(53.55);
            TestApp.Until(() =>
            {
                if (Quatetro.Utils.Settings.UserLastLat != fixTaken)
                {
                    // Zeroing the last update time makes the previous fix count as older than a
                    // minute, so the app takes the next one.
                    Quatetro.Utils.Settings.LastLocationUpdateTime = 0;
                    Android.Gms.Location.FusedLocationProvider.Device.Fix(53.55, 10.0);
                }
                // Both conditions must hold: the fix has been stored, and the radar has loaded
                // members for it.
                return Quatetro.Utils.Settings.UserLastLat == fixTaken && radar.Members.Count > 0;
            });
            var members = radar.Members;
            // 1001 is the signed-in user's ID (the outbox test expects it as the sender), and the
            // user's own entry must not appear.
            Assert.DoesNotContain(members, m => m.UserId == "1001");
            // Sorting by Distance must leave the order unchanged; OrderBy is stable, so members at
            // equal distance keep their order.
            Assert.Equal(members.OrderBy(m => m.Distance).Select(m => m.UserId), members.Select(m => m.UserId));
        }
    }
}
