/*
 * Imprint screen model that stores whether it was opened from the more menu and can open a fixed
 * web page through the common action service.
 */
using Joker.ViewModels;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.ViewModels;
using System;

namespace Quatetro.ViewModels
{
    public class ImprintViewModel : BaseViewModel, IMvxViewModel<ImprintViewModel.InitParameter>
    {
        public class InitParameter : IInitParameter
        {
            public bool FromMoreMenu { get; set; }
        }

        /// <summary>
        /// Set from the navigation parameter in Prepare.
        /// </summary>
        public Boolean m_FromMoreMenu;

        public ImprintViewModel() { }

        public void Prepare(InitParameter parameter)
        {
            m_FromMoreMenu = parameter.FromMoreMenu;
        }

        private void OpenRalmero()
        {
            string url = "http://www.webagency.example/";

            Mvx.IoCProvider.Resolve<Services.ICommonActionService>().ShowWebPage(url);
        }
    }
}
