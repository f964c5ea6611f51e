/*
 * Runs a background refresh when the Play Services network task scheduler fires the service. If
 * the user is authorized, it preloads backend data and then updates badge notifications. OnRunTask
 * waits on OnRunTaskAsync and turns the outcome into a scheduler result code. The static
 * PreloadAndNotify repeats the same steps for callers outside the scheduler and swallows every
 * failure, and ClearDatabase forwards to the preload service. All services are resolved from the
 * MvvmCross IoC container at call time, so the container must be set up before any of these run.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.OS;
using Enigma.Services.Auth;
using Quatetro.Services;
using MvvmCross;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace Quatetro.Droid.Services.Background
{
    /// <summary>
    /// Only callers holding the Play Services network task permission can bind, and the
    /// ACTION_TASK_READY filter is how the network manager finds this service to deliver tasks.
    /// </summary>
    [Service(Exported = true, Permission = "com.google.android.gms.permission.BIND_NETWORK_TASK_SERVICE"), 
        IntentFilter(new[] { "com.google.android.gms.gcm.ACTION_TASK_READY" })]
    public class DataFetchService : GcmTaskService
    {
        private IBinder binder;

        #region Object lifecycle methods

        public override IBinder OnBind(Intent intent)
        {
            binder = new DataFetchBinder(this);

            return binder;
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A null intent returns early without reaching the base class, and NotSticky means the
            // system will not recreate the service after it is killed.
            if (intent == null)
            {
                return StartCommandResult.NotSticky;
            }
            return base.OnStartCommand(intent, flags, startId);
        }

        /// <summary>
        /// Provides the base for the workload that will be performed. 
        /// At this point, data can be fetched from our backend and stored in our database.
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public override int OnRunTask(TaskParams @params)
        {
            // Blocks the calling thread until the async work completes, then returns its scheduler
            // result code.
            return OnRunTaskAsync().Result;
        }

        private async Task<int> OnRunTaskAsync()
        {
            try
            {
                var authService = Mvx.IoCProvider.Resolve<IAuthService>();
                if (!authService.IsAuthorized())
                {
                    // Not authorized yet, so the task asks to run again later instead of counting
                    // as a failure.
                    return GcmNetworkManager.ResultReschedule;
                }

                var preloadService = Mvx.IoCProvider.Resolve<IPreloadService>();
                await preloadService.DoStartPreload();

                var badgeNotificationService = Mvx.IoCProvider.Resolve<IBadgeNotificationService>();
                await badgeNotificationService.Notify();

                return GcmNetworkManager.ResultSuccess;
            }
            catch
            {
                // Any exception from resolving or running the services becomes a plain failure
                // code.
                return GcmNetworkManager.ResultFailure;
            }
        }

        #endregion Object lifecycle methods

        #region Public methods

        public static async Task ClearDatabase()
        {
            var preloadService = Mvx.IoCProvider.Resolve<IPreloadService>();
            await preloadService.ClearDatabase();
        }

        /// <summary>
        /// do the fetch
        /// </summary>
        public static async Task PreloadAndNotify()
        {
            try
            {
                var authService = Mvx.IoCProvider.Resolve<IAuthService>();
                // Unlike OnRunTask, an unauthorized user simply ends the call, and there is no
                // result to report.
                if (!authService.IsAuthorized())
                {
                    return;
                }

                var preloadService = Mvx.IoCProvider.Resolve<IPreloadService>();
                await preloadService.DoStartPreload();

                var badgeNotificationService = Mvx.IoCProvider.Resolve<IBadgeNotificationService>();
                await badgeNotificationService.Notify();
            }
            catch
            {

            }
        }

        #endregion Public methods
    }
}
