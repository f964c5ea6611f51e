/*
 * Shows nearby members in a grid bound to MembersListViewModel, inside the radar screen. While
 * resumed it listens to the host RadarView's refresh event. Each refresh, and each member-list
 * callback from the view model, loads the members, fills in distance text and city, and publishes
 * the list to ViewModel.Members. The host activity must be a RadarView, because several methods
 * cast Activity to it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Gms.Maps.Model;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using Joker.Droid.Controls;
using Quatetro.Domains;
using Quatetro.Droid.Utils;
using Quatetro.Droid.Views.Radar;
using Quatetro.Listener;
using Quatetro.Utils;
using Quatetro.ViewModels.Radar;

namespace Quatetro.Droid.Fragments
{
	[MvxFragmentPresentationAttribute(typeof(RadarViewModel), Resource.Id.content_frame, PopBackStack = true)]
	[Android.Runtime.Register("quatetro.droid.fragments.MembersListFragment")]
	public class MembersListFragment : BaseFragment<MembersListViewModel>, IViewCallbackListener
	{
		private View m_View;
		private MvxGridViewScrollHelper m_MvxGridView;
		private List<RadarMember> m_ListMembers;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			m_View = this.BindingInflate(Resource.Layout.fragment_members_list, null);
			Init();

			return m_View;
		}

		public override void OnResume()
		{
			base.OnResume();
			((RadarView)Activity).RefreshRadarEvent += RadarView_RefreshEvent;
			// Subscribing here and unsubscribing in OnPause limits refreshes to the resumed state
			// and keeps the handler from being added twice.
			RefreshMembersList();
		}

		public override void OnPause()
		{
			base.OnPause();
			((RadarView)Activity).RefreshRadarEvent -= RadarView_RefreshEvent;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			ViewModel.TempMembers.Clear();
		}

		public override string UniqueImmutableCacheTag
		{
			get
			{
				return "MembersListFragment";
			}
		}

		private void Init()
		{
			m_MvxGridView = m_View.FindViewById<MvxGridViewScrollHelper>(Resource.Id.mvxGridView);

			// Registers this fragment so the view model can call MemberListUpdated.
			ViewModel.SetCallbackListener(this);
			UtilityDroid.GetInstance().HideProgressDialog();
		}

		private void RadarView_RefreshEvent(object sender)
		{
			RefreshMembersList();
		}

		private async Task RefreshMembersList()
		{
			// A latitude of exactly 0 is treated as no location yet, so nothing is loaded until
			// the radar has a position.
			if (((RadarView)Activity).GetUserLatLong().Latitude == 0)
			{
				return;
			}
			// Loading runs on a thread-pool thread. A non-empty list goes through distance
			// formatting, while a null or empty list is published as it is.
			await Task.Run(() =>
			{
				ViewModel.LoadData();
				m_ListMembers = ViewModel.TempMembers;
				if (m_ListMembers != null && m_ListMembers.Count > 0)
				{
					SetDistanceUnit(m_ListMembers);
				}
				else
				{
					ViewModel.Members = m_ListMembers;
				}
			});
		}

		private async Task SetDistanceUnit(List<RadarMember> listMembers)
		{
			listMembers = await AddDistanceUnit(listMembers);
			ViewModel.Members = listMembers;
			ViewModel.ShowProgressBar = false;
		}

		private async Task<List<RadarMember>> AddDistanceUnit(List<RadarMember> listMembers)
		{
			// Each member is handled on its own: a null entry is skipped and an exception is
			// logged, so one bad member does not stop the rest of the list.
			foreach (var radarMember in listMembers)
			{
				try
				{
					if (radarMember == null)
						continue;
					

					var userLatLong = ((RadarView)Activity).GetUserLatLong();
					// A member without coordinates gets a default LatLong so that a distance can
					// still be computed.
					if (radarMember.Coordinates == null)
						radarMember.Coordinates = new LatLong();
					
					double distance = UtilityDroid.GetInstance().CalculateDistanceLatLong(radarMember.Coordinates.Latitude, radarMember.Coordinates.Longitude, userLatLong.Latitude, userLatLong.Longitude);
					// Metric or imperial units are chosen from the device's country ISO code.
					// GetDistanceWithUnit returns the formatted text, and the numeric distance is
					// stored separately.
					bool useMetricSystem = UtilityQuatetro.IsMetricSystemSupported(((App)Activity.Application).GetDeviceCountryIso());
					double distanceVal = 0.0;
					string unitVal = "";
					radarMember.DistanceStr = UtilityQuatetro.GetDistanceWithUnit(distance, useMetricSystem, out distanceVal, out unitVal);
					radarMember.Distance = distance;

					// Falls back to City when CurrentCity is null or empty.
					if (radarMember.CurrentCity == null || radarMember.CurrentCity.Equals(string.Empty))
					{
						radarMember.CurrentCity = radarMember.City;
					}
				}
				catch (Exception ex)
				{
					UtilityDroid.GetInstance().ShowErrorLog("MemberListFragment", "AddDistanceUnit", ex.Message);
				}
			}
			return listMembers;
		}

		public void MemberListUpdated()
		{
			// Only a non-empty list is formatted here; unlike RefreshMembersList, an empty update
			// leaves ViewModel.Members unchanged.
			if (ViewModel.TempMembers != null && ViewModel.TempMembers.Count > 0)
			{
				SetDistanceUnit(ViewModel.TempMembers);
			}
		}
	}
}
