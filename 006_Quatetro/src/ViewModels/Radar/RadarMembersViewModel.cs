/*
 * Holds the members shown on the radar and a list of selected members, filled from
 * IRadarMemberService.GetData at construction and again by GetRadarMembers. Tapping a member sets
 * ShowMemberViewModel and navigates to MemberViewModel with the member's numeric UserId. ClearData
 * empties both lists in place.
 */
using System;
using System.Collections.Generic;
using Quatetro.Domains;
using Quatetro.Services.Network.Radar;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using Quatetro.Utils;
using Enigma.Exceptions;
using Quatetro.ViewModels.Members;
using Plugin.Connectivity;
using Enigma.Helpers;
using MvvmCross;

namespace Quatetro.ViewModels.Radar
{
    public class RadarMembersViewModel : BaseJobPaginatedViewModel
    {
        IRadarMemberService _dataService;
        List<RadarMember> _members;
        string _radius;
        List<RadarMember> _selectedMembers;
        bool _showMemberViewModel;


        /// <summary>
        /// GetData runs here outside any try, so an exception from the service leaves the
        /// constructor; the empty list assigned to Members first is replaced by its result.
        /// </summary>
        public RadarMembersViewModel(IRadarMemberService service)
        {
            _dataService = service;
            Members = new List<RadarMember>();
            SelectedMembers = new List<RadarMember>();
            Members = _dataService.GetData();
        }

        #region  Properties

        public List<RadarMember> Members
        {
            get => _members;
            set
            {
                _members = value;
                RaisePropertyChanged(() => Members);
            }
        }

        public string Radius
        {
            get => _radius;
            set
            {
                _radius = value;
                RaisePropertyChanged(() => Radius);
            }
        }

        public List<RadarMember> SelectedMembers
        {
            get => _selectedMembers;
            set
            {
                _selectedMembers = value;
                RaisePropertyChanged(() => SelectedMembers);
            }
        }

        public IMvxCommand ItemClicked
        {
            get
            {
                return new MvxCommand<RadarMember>(ShowMember);
            }
        }

        public async void ShowMember(RadarMember radarMem)
        {
            // The flag is raised before navigation starts and is not reset anywhere in this class.
            ShowMemberViewModel = true;

            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter { Member_ID = int.Parse(radarMem.UserId) });
        }

        public bool ShowMemberViewModel
        {
            get => _showMemberViewModel;
            set
            {
                _showMemberViewModel = value;
                RaisePropertyChanged(() => ShowMemberViewModel);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Errors from the service are passed to OnError, and Members then keeps its previous list.
        /// </summary>
        public void GetRadarMembers()
        {
            try
            {
                Members = _dataService.GetData();
            }
            catch (Exception e)
            {
                OnError(e);
            }
        }

        /// <summary>
        /// Clear empties the existing lists without going through the setters, so no property
        /// change is raised for Members or SelectedMembers; a null list is skipped.
        /// </summary>
        public void ClearData()
        {
            if (Members != null)
            {
                Members.Clear();
            }
            if (SelectedMembers != null)
            {
                SelectedMembers.Clear();
            }
        }

        #endregion
    }
}
