/*
 * Presents the signed-in user's own profile through the shared member view model. It marks the
 * profile as the user's own, turns off contact requests, messaging and contact deletion, prepares
 * itself with the stored user ID, and opens albums as owned ones.
 */
using Enigma.Helpers;
using Quatetro.Domains;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Workflow;

namespace Quatetro.ViewModels.Members
{
    public class ProfileViewModel : MemberViewModel
    {
        public override bool IsMyProfile { get { return true; } }

        public override bool Can_Send_Contact_Request { get { return false; } }

        public override bool Can_Send_Message { get { return false; } }

        public override bool Can_Delete_Contact { get { return false; } }

        public ProfileViewModel(IMemberDataService dataService, IGlobalWorkflowService workflowService)
            : base(dataService, workflowService)
        {

        }

        public override void Prepare()
        {
            base.Prepare();

            // Runs after the base preparation and supplies the stored user ID as the member ID, so
            // callers need no parameter.
            Prepare(new InitParameter()
            {
                Member_ID = Settings.UserId
            });
        }

        protected override async void ShowAlbum(Album album)
        {
            // Sets IsOwnAlbum to true because albums on this profile are treated as the user's
            // own.
            await NavigationService.Navigate<AlbumViewModel, AlbumViewModel.InitParameter>(new AlbumViewModel.InitParameter()
            {
                Album_ID = album.ID,
                IsOwnAlbum = true
            });
        }
    }
}
