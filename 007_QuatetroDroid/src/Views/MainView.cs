/*
 * Main tab host. On creation it schedules the periodic background data fetch, starts the push
 * registration service and navigates to a first tab. Its Init replaces the base Init, so the
 * stored "__currentTab" restore and the scroll handling of PawMenuBaseView do not run here.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Gcm;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Quatetro.Droid.Services.Background;
using Quatetro.Services;
using Quatetro.ViewModels;
using System.Linq;
using Android.Runtime;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Content;
using Android.Content.Res;
using Quatetro.Droid.Services.Gcm;
using MvvmCross;
using Quatetro.Utils;
using MvvmCross.ViewModels;

namespace Quatetro.Droid.Views
{
    [Activity(NoHistory = true)]
    internal class MainView : PawMenuBaseView<MainViewModel>
    {
        public new MainViewModel ViewModel
        {
            get { return base.ViewModel; }
        }

        public static bool m_IsAppStart = true;

        public MainView() : base(Resource.Layout.view_main)
        {

        }

        protected override void Init(Bundle savedInstanceState)
        {
            // GcmNetworkManager periods are given in seconds, so 60 * 15 repeats the
            // DataFetchService job about every 900 seconds (15 minutes), and only while a network
            // connection is available.
            var periodicTask = new PeriodicTask.Builder()
            .SetPeriod(60 * 15)
            .SetService(Java.Lang.Class.FromType(typeof(DataFetchService)))
            .SetRequiredNetwork(Task.NetworkStateConnected)
            .SetTag("de.ralmero.wdog").Build();

            GcmNetworkManager.GetInstance(this).Schedule(periodicTask);

            var intent = new Intent(this, typeof(RegistrationIntentService));
            StartService(intent);

            // m_Processing_OnTabChange is still true here, so calling OnTabSelected directly
            // navigates to the view model of whichever entry First returns from m_lookup.
            m_currentTab = m_lookup.First().Value;
            OnTabSelected(m_currentTab.Tab);
        }

        public override void Fragment_Resumed(IMvxViewModel ChildViewModel)
        {
            
        }
    }
}
