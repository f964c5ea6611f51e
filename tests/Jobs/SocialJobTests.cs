/*
 * End-to-end tests of the media, message, contact, breed and album screens. They run through
 * TestApp against the test backend, and one check reads the backend's store directly. The two
 * helpers at the end navigate with an init parameter and return the view model once it is in
 * front. OpenAlbum also waits until the album's first page of pictures has loaded. Android
 * activities, menus and picker results are driven through the Instrumentation object, and the
 * tests poll with TestApp.Until wherever a screen loads or updates asynchronously.
 */
using System;
using System.IO;
using System.Linq;
using MvvmCross.ViewModels;
using Quatetro.Domains;
using Quatetro.Tests.Support;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Contacts;
using Quatetro.ViewModels.Members;
using Quatetro.ViewModels.Messages;
using Xunit;

namespace Quatetro.Tests.Jobs
{
    public class SocialJobTests
    {
        [Fact]
        public void GalleryCountsFromTheTappedPictureAndVideoGetsItsSource()
        {
            TestApp.SignIn("anna");
            var animal = Open<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter { Animal_ID = 2001 });
            // Animal 2001 must have exactly three pictures and two videos.
            TestApp.Until(() => animal.ImageContainers?.Count == 3 && animal.VideoContainers?.Count == 2);
            // Taps the second picture, at index 1.
            animal.SelectImageCommand.Execute(animal.ImageContainers[1]);
            var gallery = TestApp.WaitFor<ImageViewModel>();
            // The counter is one-based, so index 1 shows "2 / 3".
            TestApp.Until(() => gallery.ImageCounter == "2 / 3");
            Assert.Equal(animal.ImageContainers[1].BaseEntity.ID, gallery.CurrentImage.ID);
            // Pages are zero-based, so page 2 is the last picture. The next assert is checked at
            // once, without polling, so the counter must update synchronously.
            gallery.PageSelectedCommand.Execute(2);
            Assert.Equal("3 / 3", gallery.ImageCounter);
            Assert.Equal(animal.ImageContainers[2].BaseEntity.ID, gallery.CurrentImage.ID);

            // The clip is picked by the end of its source path, not by its position, because the
            // order of the videos is not fixed here.
            var clip = animal.VideoContainers.First(v => v.BaseEntity.Source.EndsWith("/media/animals/2001/v1.mp4"));
            animal.SelectVideoCommand.Execute(clip);
            var player = TestApp.WaitFor<VideoViewModel>();
            // The player must receive the same source and start with AutoPlay set.
            TestApp.Until(() => player.Video?.Source == clip.BaseEntity.Source && player.AutoPlay);
        }

        [Fact]
        public void OutboxShowsTheSentMessageUnderItsRecipient()
        {
            TestApp.SignIn("anna");
            var outbox = TestApp.Show<MessageOutboxViewModel>();
            // The sent reply must be listed under its recipient's display name, not under the
            // sender's.
            TestApp.Until(() => outbox.MessageList.Any(m => m.BaseEntity.Subject == "Re: Training on Saturday?" && m.DisplayedName == "Ben Keller"));
            // Every outbox entry was sent by the signed-in user, 1001.
            Assert.All(outbox.MessageList, m => Assert.Equal(1001, m.BaseEntity.SenderID));
        }

        [Fact]
        public void InboxDeleteRemovesAMessageAndToggleMarksOneRead()
        {
            TestApp.SignIn("ben");
            var inbox = TestApp.Show<MessageInboxViewModel>();
            TestApp.Until(() => !inbox.ProcessJob.IsBusy && inbox.MessageList.Any(m => m.BaseEntity.SenderID == 1005));
            var gone = inbox.MessageList.First(m => m.BaseEntity.SenderID == 1005);
            gone.DeleteItemCommand.Execute(null);
            // The same container instance must leave the list once the delete request has
            // finished.
            TestApp.Until(() => !inbox.ProcessJob.IsBusy && !inbox.MessageList.Contains(gone));
            var club = inbox.MessageList.First(m => m.BaseEntity.Subject == "Club meeting");
            // Precondition: the message starts unread, so the toggle marks it read.
            Assert.False(club.BaseEntity.IsRead);
            club.UnreadItemCommand.Execute(null);
            TestApp.Until(() => !inbox.ProcessJob.IsBusy);

            inbox.RefreshData();
            // m != club requires a new container from the reload, so the asserts below read the
            // server's state instead of the old object.
            TestApp.Until(() => !inbox.ProcessJob.IsBusy && inbox.MessageList.Any(m => m != club && m.BaseEntity.ID == club.BaseEntity.ID));
            Assert.True(inbox.MessageList.Single(m => m.BaseEntity.ID == club.BaseEntity.ID).BaseEntity.IsRead);
            // The deleted message stays gone after the reload, so the deletion reached the server.
            Assert.DoesNotContain(inbox.MessageList, m => m.BaseEntity.ID == gone.BaseEntity.ID);
        }

        [Fact]
        public void OpenedMessageShowsItsSenderAndIsMarkedRead()
        {
            TestApp.SignIn("anna");
            var inbox = TestApp.Show<MessageInboxViewModel>();
            TestApp.Until(() => !inbox.ProcessJob.IsBusy && inbox.MessageList.Any(m => m.BaseEntity.Subject == "Training on Saturday?"));
            var row = inbox.MessageList.First(m => m.BaseEntity.Subject == "Training on Saturday?");
            Assert.False(row.BaseEntity.IsRead);
            inbox.ViewMessageCommand.Execute(row);
            var read = TestApp.WaitFor<MessageReadViewModel>();
            TestApp.Until(() => read.CurrentMessage != null);
            Assert.Equal("Shall we meet at the club at 10?", read.CurrentMessage.Body);
            Assert.Equal("Ben Keller", read.InterestPersonName);
            // The inbox must hold a new container for the same ID with IsRead set, so opening the
            // message marked it read on the server.
            TestApp.Until(() => inbox.MessageList.Any(m => m != row && m.BaseEntity.ID == row.BaseEntity.ID && m.BaseEntity.IsRead));
        }

        [Fact]
        public void ContactRequestAcceptedFromItsMessageMakesBothContacts()
        {
            TestApp.SignIn("anna");
            var inbox = TestApp.Show<MessageInboxViewModel>();
            // A Func is used because the inbox can replace its list on reload, so each call
            // searches the current list. 1003 is the member who sent the request.
            Func<MessageInboxContainer> request = () => inbox.MessageList.FirstOrDefault(m => m.BaseEntity.MessageType == Message.Message_Type.ContactRequest && m.BaseEntity.MessageRefId == 1003);
            TestApp.Until(() => request() != null);
            inbox.ViewMessageCommand.Execute(request());
            var read = TestApp.WaitFor<MessageReadViewModel>();
            TestApp.Until(() => read.CurrentMessage != null);
            read.AcceptMessageContactCommand.Execute(null);
            // After accepting, the app shows the messages screen, which is waited for before the
            // second attempt.
            TestApp.WaitFor<MessageViewModel>();
            // The request is no longer open, so accepting it again is refused and reported.
            TestApp.Errors.Clear();
            read.AcceptMessageContactCommand.Execute(null);
            TestApp.Until(() => TestApp.Errors.OfType<ContactAcceptFailedException>().Any());

            TestApp.SignIn("clara");
            var anna = Open<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter { Member_ID = 1001 });
            // The acceptance is checked from the other member's side: the profile of 1001 must
            // report an accepted relationship.
            TestApp.Until(() => anna.CurrentMember?.Relationship == Member.RelationshipTypes.Accepted);
        }

        [Fact]
        public void ContactEventsGroupBirthdaysAndRequestsAndDeclineRemovesOne()
        {
            TestApp.SignIn("anna");
            var events = TestApp.Show<ContactEventViewModel>();
            // Groups[1] must be the same list object as ContactRequests, so the groups were built
            // from the loaded requests before indexing into them.
            TestApp.Until(() => events.Groups?[1].ContactList == events.ContactRequests && events.ContactRequests.Any(c => c.BaseEntity.ID == 1005));
            Assert.Contains(events.Groups[0], c => c.BaseEntity.ID == 1002);
            // Per the test name, group 0 holds the birthdays: it lists 1002 but not 1005, which
            // only sent a request.
            Assert.DoesNotContain(events.Groups[0], c => c.BaseEntity.ID == 1005);
            events.Groups[1].First(c => c.BaseEntity.ID == 1005).DeleteContactCommand.Execute(null);
            TestApp.Until(() => events.Groups[1].ContactList == events.ContactRequests && events.ContactRequests.All(c => c.BaseEntity.ID != 1005));
            // Reads the backend's store directly to check the state the decline left on the
            // server.
            var store = (global::Server.Store)TestBackend.Server.Services.GetService(typeof(global::Server.Store));
            // store.Sync is the store's lock object, so the read does not overlap the server
            // changing the request.
            lock (store.Sync)
                Assert.Equal(global::Server.ContactRequest.Denied, store.RequestBetween(1001, 1005).State);
        }

        [Fact]
        public void ContactListIsAlphabetical()
        {
            TestApp.SignIn("anna");
            var contacts = TestApp.Show<ContactListViewModel>();
            // At least two entries are needed for the two names checked below.
            TestApp.Until(() => contacts.ContactList?.Count >= 2);
            Assert.True(contacts.HasContacts);
            var names = contacts.ContactList.Select(c => c.BaseEntity.Name).ToList();
            Assert.Contains("Ben Keller", names);
            Assert.Contains("David Hahn", names);
            // Comparing with CurrentCulture makes the expected order follow the culture of the
            // machine running the test.
            Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
        }

        [Fact]
        public void ContactRequestSentFromAProfileReachesTheOtherMember()
        {
            TestApp.SignIn("eva");
            var member = Open<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter { Member_ID = 1003 });
            // Every load, including the albums, must finish before Can_Send_Contact_Request is
            // read, so the button state is final.
            TestApp.Until(() => member.CurrentMember?.ID == 1003 && !member.ProcessJob.IsBusy && !member.Albums_Visibility.IsLoading && member.Can_Send_Contact_Request);
            member.SendContactRequestCommand.Execute(null);
            TestApp.Until(() => member.Is_Open_Request);

            TestApp.SignIn("clara");
            var events = TestApp.Show<ContactEventViewModel>();
            // The request shows up as 1005, the ID of the member who sent it.
            TestApp.Until(() => events.ContactRequests.Any(c => c.BaseEntity.ID == 1005));
        }

        [Fact]
        public void BreedShowsItsParentsAndOpensTheMother()
        {
            TestApp.SignIn("anna");
            var breed = Open<BreedViewModel, BreedViewModel.InitParameter>(new BreedViewModel.InitParameter { Breed_ID = 5001 });
            // Waiting for the mother's details before reading both parents' IDs.
            TestApp.Until(() => breed.MotherInfo != null);
            Assert.Equal(2005, breed.CurrentFather.ID);
            Assert.Equal(2006, breed.CurrentMother.ID);
            breed.ShowMotherCommand.Execute(null);
            var mother = TestApp.WaitFor<AnimalViewModel>();
            TestApp.Until(() => mother.CurrentAnimal?.ID == 2006);
        }

        [Fact]
        public void AlbumLoadsItsPicturesTwelveAtATime()
        {
            TestApp.SignIn("anna");
            var album = OpenAlbum(4003);
            // The first page holds 12 of the album's 14 pictures.
            Assert.Equal(12, album.ImageContainers.Count);
            Assert.Equal(14, album.CurrentAlbum.ImageCount);
            album.PaginateNext();
            // The next page adds the remaining 2, for 14 in total.
            TestApp.Until(() => !album.ProcessJob.IsBusy && album.ImageContainers.Count == 14);
            // All 14 IDs are distinct, so no picture repeats where the pages meet.
            Assert.Equal(14, album.ImageContainers.Select(i => i.BaseEntity.ID).Distinct().Count());
        }

        [Fact]
        public void PictureUploadedToAnAlbumShowsThere()
        {
            TestApp.SignIn("anna");
            var album = OpenAlbum(4001);
            var before = album.CurrentAlbum.ImageCount;
            album.AddImageCommand.Execute(null);
            var upload = TestApp.WaitFor<MediaUploadViewModel>();
            // A Guid in the file name keeps repeated runs from reusing the same file under the
            // backend's home folder.
            var file = Path.Combine(TestBackend.Home, "picked-" + Guid.NewGuid().ToString("N") + ".png");
            // Writes the embedded base64 payload as the picked file's bytes.
            File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
            // The library, then the file the device's picker gives back.
            upload.StartLibraryCommand.Execute(null);
            var device = new Android.App.Instrumentation();
            Assert.True(device.Choose(1));
            // An Ok result carrying the file's URI is what the device picker would return. A null
            // parent makes the full path the file itself.
            Assert.True(device.DeliverResult(Android.App.Result.Ok, new Android.Content.Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File((string)null, file)))));
            TestApp.Until(() => upload.MediaFiles.Count == 1);
            upload.UploadFilesCommand.Execute(null);
            // Uploading gets 30 seconds instead of Until's default of 20.
            TestApp.Until(() => upload.UploadFinished, 30);
            // The album is opened again so the count comes from a fresh load, not from the screen
            // already open.
            Assert.Equal(before + 1, OpenAlbum(4001).CurrentAlbum.ImageCount);
        }

        [Fact]
        public void OnlyTheOwnAlbumHasTheEditMenuWhoseDoneLeavesTheEditMode()
        {
            TestApp.SignIn("anna");
            Open<AlbumViewModel, AlbumViewModel.InitParameter>(new AlbumViewModel.InitParameter { Album_ID = 4002, IsOwnAlbum = false });
            var device = new Android.App.Instrumentation();
            // The other member's album, opened with IsOwnAlbum false, must have no menu items.
            Assert.Empty(device.MenuItems(Android.App.Instrumentation.Activities.Last()));

            var album = OpenAlbum(4001);
            var view = Android.App.Instrumentation.Activities.Last();
            // The item is found by its localized title, read through the album's TextSource.
            var delete = device.MenuItems(view).Single(i => i.Title == album.TextSource.GetText("menu_delete_pictures"));
            // Invoking the menu action synchronously lets the edit mode be checked right
            // afterwards without polling.
            Assert.True(device.InvokeMenuActionSync(view, delete.Id, 0));
            Assert.Equal(AlbumViewModel.EditModes.DeleteImages, album.EditMode);
            album.LeaveEditModeCommand.Execute(null);
            Assert.Equal(AlbumViewModel.EditModes.None, album.EditMode);
        }

        /// <summary>
        /// Waits for the navigation task, then for the screen to come to the front. The class
        /// constraint is needed by WaitFor, which signals "not yet" with null.
        /// </summary>
        static TVm Open<TVm, TParam>(TParam param) where TVm : class, IMvxViewModel<TParam>
        {
            TestApp.Navigation.Navigate<TVm, TParam>(param).Wait();
            return TestApp.WaitFor<TVm>();
        }

        static AlbumViewModel OpenAlbum(int id)
        {
            var album = Open<AlbumViewModel, AlbumViewModel.InitParameter>(new AlbumViewModel.InitParameter { Album_ID = id, IsOwnAlbum = true });
            // Returns only once the first page of pictures has loaded. An album without pictures
            // would never meet this condition and would run into the timeout.
            TestApp.Until(() => !album.ProcessJob.IsBusy && album.CurrentAlbum?.ImageCount > 0 && album.ImageContainers.Count > 0);
            return album;
        }
    }
}
