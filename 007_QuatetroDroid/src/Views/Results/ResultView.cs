using Android.App;
using Android.OS;
using Android.Webkit;
using Quatetro.ViewModels.Results;

namespace Quatetro.Droid.Views.Results
{
    /// <summary>
    /// Results of an animal or a member as a web page, or the premium offer for members who may
    /// not see them.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class ResultView : PawMenuBaseView<ResultViewModel>
    {
        public ResultView() : base(Resource.Layout.result_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<WebView>(Resource.Id.ResultWebView).Settings.JavaScriptEnabled = true;
        }
    }
}
