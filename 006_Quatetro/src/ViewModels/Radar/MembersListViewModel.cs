/*
 * Drives a paged radar member list: LoadData fills TempMembers synchronously from
 * IMemberListService, and GetMoreMembersList fetches the next page using the current count as the
 * offset, appends it to a copy and reassigns TempMembers so bindings see a new list. The progress
 * bar flag doubles as the busy guard, so only one page request runs at a time. Selecting an item
 * navigates to MemberViewModel, and the view is told of each appended page through the listener
 * given to SetCallbackListener, which must be set before a page arrives. Errors go to OnError as
 * MemberNotFoundException, with a localized text where one applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enigma.Exceptions;
using Enigma.Helpers;
using Quatetro.Domains;
using Quatetro.Listener;
using Quatetro.Services;
using Quatetro.Services.Network.Radar;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Plugin.Connectivity;

namespace Quatetro.ViewModels.Radar
{
    public class MembersListViewModel : BaseJobPaginatedViewModel
    {
        readonly IMemberListService _dataService;
        /// <summary>
        /// Shared by ShowProgressBar and the busy check in GetMoreMembersList, so setting
        /// ShowProgressBar also sets or clears this flag.
        /// </summary>
        bool m_IsNetworkBusy;
        List<RadarMember> m_MembersList;
        IViewCallbackListener _viewCallbackListener;

        public void SetCallbackListener(IViewCallbackListener viewCallbackListener)
        {
            _viewCallbackListener = viewCallbackListener;
        }

        public bool ShowProgressBar
        {
            get => m_IsNetworkBusy;
            set
            {
                m_IsNetworkBusy = value;
                RaisePropertyChanged(() => ShowProgressBar);
            }
        }

        /// <summary>
        /// Leaves Members and TempMembers as empty lists so later code can read Count and call
        /// AddRange without a null check.
        /// </summary>
        public MembersListViewModel(IMemberListService service)
        {
            _dataService = service;

            if (Members == null)
            {
                Members = new List<RadarMember>();
            }
            else
            {
                Members.Clear();
            }

            if (TempMembers == null)
            {
                TempMembers = new List<RadarMember>();
            }
            else
            {
                TempMembers.Clear();
            }
        }

        public List<RadarMember> Members
        {
            get => m_MembersList;
            set
            {
                m_MembersList = value;
                RaisePropertyChanged(() => Members);
            }
        }


        List<RadarMember> _tempMembers;
        public List<RadarMember> TempMembers
        {
            get { return _tempMembers; }
            set
            {
                _tempMembers = value;
                RaisePropertyChanged(() => TempMembers);
            }
        }

        public IMvxCommand ItemSelectedCommand
        {
            get
            {
                return new MvxCommand<RadarMember>(ShowMember);
            }
        }

        public IMvxCommand LoadMoreCommand
        {
            get
            {
                return new MvxCommand(GetMoreMembersList);
            }
        }

        public async void ShowMember(RadarMember radarMem)
        {
            // UserId must hold a numeric string, since it is parsed with int.Parse.
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter { Member_ID = int.Parse(radarMem.UserId) });
        }

        public void LoadData()
        {
            try
            {
                TempMembers = _dataService.GetData();
            }
            catch (Exception e)
            {
                OnError(e);
            }
        }

        public async void GetMoreMembersList()
        {
            // Offline, a localized connection error is reported and no request is made.
            if (!CrossConnectivity.Current.IsConnected)
            {
                var languageService = Mvx.IoCProvider.Resolve<ILangService>();
                OnError(new MemberNotFoundException(languageService.GetText("error_connection_failure", "global", "Quatetro")));
                return;
            }

            if (!m_IsNetworkBusy)
            {
                // The copy is taken before the request so the appended list is a new instance;
                // assigning it raises the TempMembers change, which adding to the existing list
                // would not.
                List<RadarMember> temp_list = new List<RadarMember>();
                temp_list.AddRange(TempMembers);

                try
                {
                    if (TempMembers.Count > 0)
                    {
                        ShowProgressBar = true;
                        m_IsNetworkBusy = true;
                        // The offset is the count already held: with 20 members loaded the service
                        // is asked from offset 20, and 10 returned give a new list of 30.
                        List<RadarMember> radarMembers = await _dataService.GetMoreMembersList(TempMembers.Count);
                        // This also clears the busy flag, through the shared field, so the next
                        // page can be requested.
                        ShowProgressBar = false;

                        if (radarMembers.Count > 0)
                        {
                            temp_list.AddRange(radarMembers);
                            TempMembers = temp_list;

                            _viewCallbackListener.MemberListUpdated();
                        }
                    }
                    else
                    {
                        // With no members loaded there is no offset to page from, so a localized
                        // "no members" error is reported instead of a request.
                        var languageService = Mvx.IoCProvider.Resolve<ILangService>();
                        OnError(new MemberNotFoundException(languageService.GetText("no_members", "RadarViewModel", "Quatetro")));
                    }
                }
                catch (Exception e)
                {
                    // Any failure is rewrapped as MemberNotFoundException with the original
                    // message, and the busy flag is cleared so a later call can retry.
                    OnError(new MemberNotFoundException(e.Message));
                    m_IsNetworkBusy = false;
                    ShowProgressBar = false;
                }
            }
        }
    }
}
