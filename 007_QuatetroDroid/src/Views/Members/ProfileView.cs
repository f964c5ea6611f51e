using Android.App;
using Quatetro.ViewModels.Members;

namespace Quatetro.Droid.Views.Members
{
    /// <summary>
    /// The signed-in member's own profile.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class ProfileView : PawMenuBaseView<ProfileViewModel>
    {
        public ProfileView() : base(Resource.Layout.profile_view)
        {
        }
    }
}
