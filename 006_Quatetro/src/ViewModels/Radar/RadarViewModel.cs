/*
 * Parent view model for the radar screen: it creates and owns a RadarMembersViewModel and a
 * MembersListViewModel, each with its own service, and itself calls IRadarDataService to request
 * members around a coordinate. GetRadarMembers turns the outcome into a string code for the
 * caller, and DeactivateRadar asks the web service to deactivate the radar for the stored user.
 * Filter navigation is blocked while UtilityQuatetro reports the radar should be deactivated.
 * Errors are reported through OnError, with localized texts for connection failures.
 */
using System;
using System.Threading.Tasks;
using Enigma.Exceptions;
using Enigma.Helpers;
using Quatetro.RadarWebService.WebService;
using Quatetro.Services;
using Quatetro.Services.Network.Radar;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Common;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Plugin.Connectivity;
using Plugin.Settings;

namespace Quatetro.ViewModels.Radar
{
    public class RadarViewModel : BaseJobPaginatedViewModel
    {
        IRadarDataService _service;
        bool _isExceptionReceived;
        /// <summary>
        /// When false, errors from GetRadarMembers while online are not shown; offline connection
        /// errors are always shown.
        /// </summary>
        public bool ShouldShowError;

        public RadarMembersViewModel RadarMembersViewModel { get; set; }
        public MembersListViewModel MembersListViewModel { get; set; }

        public bool IsExceptionReceived
        {
            get => _isExceptionReceived;
            set
            {
                _isExceptionReceived = value;
                RaisePropertyChanged(() => IsExceptionReceived);
            }
        }

        public RadarViewModel(IRadarDataService service, IRadarMemberService radarMemberService, IMemberListService memberListService)
        {
            _service = service;
            RadarMembersViewModel = new RadarMembersViewModel(radarMemberService);
            MembersListViewModel = new MembersListViewModel(memberListService);
        }


        public IMvxCommand ShowFilterCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (!UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                    {
                        await NavigationService.Navigate<FilterViewModel>();
                    }
                });
            }
        }
        /// <summary>
        /// Same check and navigation as ShowFilterCommand, for callers that invoke it directly.
        /// </summary>
        public async void ShowFilter()
        {
            if (!UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
            {
                await NavigationService.Navigate<FilterViewModel>();
            }
        }

        public async void ShowLocationPicker()
        {
            await NavigationService.Navigate<LocationSelectViewModel>();
        }

        /// <summary>
        /// Returns "1" on success, "0" for MemberNotFoundException, "3" for
        /// NewMemberNotFoundException and "-1" for any other exception; only the last case sets
        /// IsExceptionReceived, which is cleared at the start of each call.
        /// </summary>
        public async Task<string> GetRadarMembers(double lat, double lng)
        {
            try
            {
                IsExceptionReceived = false;

                await _service.GetRadarMembers(lat, lng);

                return "1";
            }
            catch (Exception e)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (ShouldShowError)
                    {
                        OnError(e);
                    }
                }
                else
                {
                    var languageService = Mvx.IoCProvider.Resolve<ILangService>();
                    OnError(new LocalizedException(languageService.GetText("error_connection_failure", "global", "Quatetro")));
                }

                // The types are compared exactly, so a subclass of either exception falls through
                // to the "-1" case.
                if (e.GetType() == typeof(MemberNotFoundException))
                {
                    return "0";
                }
                else if (e.GetType() == typeof(NewMemberNotFoundException))
                {
                    return "3";
                }
                else
                {
                    IsExceptionReceived = true;
                }

            }

            return "-1";
        }

        /// <summary>
        /// Returns true only when the response is non-null with status "1"; a null or other
        /// response, no connection or an exception each report an error and return false.
        /// </summary>
        public async Task<bool> DeactivateRadar()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var commonResponseModel = await WebServiceMethods.RequestRadarDeactivate(Constants.BASE_URL, Enigma.Helpers.Settings.UserId.ToString());
                    if (commonResponseModel != null && commonResponseModel.status == "1")
                    {
                        return true;

                    }
                    else
                    {
                        var languageService = Mvx.IoCProvider.Resolve<ILangService>();
                        OnError(new MessageNotFoundException(languageService.GetText("radar_deactivation_request_declined", "global", "Quatetro")));
                    }
                }
                else
                {
                    var languageService = Mvx.IoCProvider.Resolve<ILangService>();
                    OnError(new MessageNotFoundException(languageService.GetText("error_connection_failure", "global", "Quatetro")));
                }
            }
            catch (Exception e)
            {
                OnError(e);
            }
            return false;
        }

    }
}
