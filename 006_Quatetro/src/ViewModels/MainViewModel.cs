/*
 * Main screen model that, after the base load, asks the badge notification service to refresh
 * badges.
 */
using Quatetro.Services;
using Quatetro.ViewModels.Common;
using MvvmCross;
using System;

namespace Quatetro.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        public MainViewModel()
        {
        }

        public override void LoadData(bool IgnoreCache)
        {
            base.LoadData(IgnoreCache);

            LoadBadgeValues();
        }

        /// <summary>
        /// Runs fire-and-forget from LoadData; a failing notification is passed to OnError instead
        /// of escaping.
        /// </summary>
        private async void LoadBadgeValues()
        {
            try
            {
                await Mvx.IoCProvider.Resolve<IBadgeNotificationService>().Notify();
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }
    }
}
