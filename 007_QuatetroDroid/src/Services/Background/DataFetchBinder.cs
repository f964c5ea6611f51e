/*
 * Binder handed out by DataFetchService.OnBind, through which a client bound in the same process
 * gets the service instance itself.
 */
using Android.OS;

namespace Quatetro.Droid.Services.Background
{
    public class DataFetchBinder : Binder
    {
        private DataFetchService service;

        public DataFetchBinder(DataFetchService service)
        {
            this.service = service;
        }

        public DataFetchService GetBackgroundService()
        {
            return service;
        }
    }
}
