/*
 * Runs as an unbound Android service that sends one pending radar deactivation request for the
 * current user and then stops itself. OnCreate sets the context and a cancellation source. It
 * sends the request only when the network is available and Settings records queued requests, and
 * otherwise stops at once. A response with status "1" clears the queued count, so a failed or
 * rejected request leaves the count for a later start.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Quatetro.Droid.Utils;
using Quatetro.RadarWebService.ResponseModel;
using Quatetro.RadarWebService.WebService;
using Quatetro.Utils;

namespace Quatetro.Droid.Services
{
    [Service]
    public class RadarDeactivateRequestService : Service
    {
        const string TAG = "RadarDeactivateRequestService";
        Context _context;
        CancellationTokenSource _radarDeactivateReqCancellationTokenSource;

        /// <summary>
        /// 親アクティビティから送られてくるバインドを処理.
        /// </summary>
        /// <param name="intent">Intent.</param>
        public override Android.OS.IBinder OnBind(Intent intent)
        {
            // Returning null means no client can bind, so the service is only ever started.
            return null;
        }


        public override async void OnCreate()
        {
            base.OnCreate();

            Initialization();

            // Both conditions are read once per creation, and a zero or negative count also stops
            // the service.
            if (UtilityDroid.IsNetworkAvailable(_context) && Settings.DeactivateRadarReqQueueCount > 0)
            {
                // 解除要求実行
                await SendDeactivateRadarRequest(_radarDeactivateReqCancellationTokenSource.Token);
            }
            else
            {
                //解除要求送信ができない場合又は解除要求未実行の場合、サービスを停止
                this.StopSelf();
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky asks the system to recreate the service after it is killed; the decision to
            // send is made in OnCreate, not here.
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            if (_radarDeactivateReqCancellationTokenSource != null)
            {
                // Cancelling affects only a send that has not yet passed its cancellation check.
                _radarDeactivateReqCancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        void Initialization()
        {
            _context = this;
            _radarDeactivateReqCancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// ラダー使用端末識別情報解除要求実行
        /// </summary>
        /// <returns>The start receiving radar response web request.</returns>
        /// <param name="ct">Ct.</param>
        public async Task SendDeactivateRadarRequest(CancellationToken ct)
        {
            // The token is checked only here, before the web request starts.
            ct.ThrowIfCancellationRequested();

            var result = await WebServiceMethods.RequestRadarDeactivate(Constants.BASE_URL, Enigma.Helpers.Settings.UserId.ToString());
            // A null response or any other status leaves the queued count unchanged.
            if (result != null && result.status == "1")
            {
                try
                {
                    // A failure while writing the setting is ignored, and the service still stops
                    // below.
                    Settings.DeactivateRadarReqQueueCount = 0;
                }
                catch (System.Exception)
                {
                    // nop
                }
            }

            //解除要求送信完了と同時にサービスを停止
            this.StopSelf();
        }
    }
}
