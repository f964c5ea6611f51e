/*
 * Lets the user pick the radar search location on a map. The location can come from a place
 * search, from tapping or dragging a pin, or from the last known device position. Init wires up
 * the search box, the clear icon and the save button, and asks the map fragment for the map;
 * OnMapReady then places the starting pin. Tapping the map or dragging the pin moves the single
 * marker and reverse-geocodes its position into m_UserLocation, which the save button's label
 * shows. Saving copies the marker position into the radar filter settings and the locality name
 * into App, then closes the screen.
 */
using System;
using Android.App;
using Result = Android.App.Result;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Location.Places.UI;
using Android.OS;
using Android.Widget;
using Joker;
using Joker.Droid.Utils;
using Joker.Utils;
using Quatetro.Droid.Utils;
using Quatetro.RadarWebService.WebService;
using Quatetro.ViewModels.Radar;
using Quatetro.Utils;
using MvvmCross;
using Quatetro.Services;
using Quatetro.Droid.Views.Radar;

namespace Quatetro.Droid.Views
{
	[Activity(NoHistory = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	internal class LocationSelectView : PawMenuBaseView<LocationSelectViewModel>, IOnMapReadyCallback
	{
		#region FIELDS

		private AutoCompleteTextView m_TxtSearch;
		private MapFragment m_MapFragment;
		private GoogleMap m_GoogleMap;
		private Button m_BtnLocationUpdate;
		/// <summary>
		/// The single pin on the map; MarkOnMap replaces it, and its position is what the save
		/// button stores.
		/// </summary>
		private Marker m_MapMarker;

		/// <summary>
		/// Locality name that is shown on the save button and handed to App on save; it is empty
		/// when the current location is in use.
		/// </summary>
		private string m_UserLocation = string.Empty;
		readonly string TAG = "LocationSelectView";
		private const int PLACE_AUTO_COMPLETE_REQUEST_CODE = 1;
		readonly int m_MapZoomLevel = 14;
		private Context m_Context;
		#endregion

		public LocationSelectView() : base(Resource.Layout.location_select)
		{
		}

		protected override void Init(Bundle savedInstanceState)
		{
			base.Init(savedInstanceState);
			Init();
		}

		/// <summary>
		/// Handles the result of the place search that OpenPlaceAutoCompleteActivity started,
		/// matched by its request code.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == PLACE_AUTO_COMPLETE_REQUEST_CODE)
			{
				if (resultCode == Result.Ok)
				{
					global::Android.Gms.Location.Places.IPlace place = PlaceAutocomplete.GetPlace(this, data);
					// The name and the coordinates are applied separately, so a place that has
					// only one of them still updates that part.
					if (place.NameFormatted != null)
					{
						string locality = place.NameFormatted.ToString();

						m_UserLocation = locality;
						UpdateButtonText(m_UserLocation);
					}
					if (place.LatLng != null)
					{	
						var latLng = place.LatLng;
						// ResetMarker uses m_GoogleMap, which is set only after OnMapReady has
						// run.
						ResetMarker(latLng.Latitude, latLng.Longitude);
					}
				}
				else if (resultCode == Result.Canceled)
				{
					global::Android.Gms.Location.Places.UI.PlaceAutocomplete.GetStatus(this, data);
				}
			}
		}
		#region CUSTOM METHODS

		private void Init()
		{
			m_Context = this;

			m_TxtSearch = FindViewById<AutoCompleteTextView>(Resource.Id.txt_search);
			m_TxtSearch.Click += (sender, args) =>
			{
				OpenPlaceAutoCompleteActivity();
			};

			ImageView imgClearText = FindViewById<ImageView>(Resource.Id.img_clear);
			imgClearText.Click += (sender, args) =>
			{
				HandleClickCurrentLocation();
			};

			this.m_BtnLocationUpdate = FindViewById<Button>(Resource.Id.btn_location_update);
			this.m_BtnLocationUpdate.Click += (sender, args) =>
			{
				HandleClickLocationUpdate();
			};

			// When no locality is saved, the button shows the localized current-location text
			// instead of a place name.
			if (((App)Application).UserLocation.Equals(string.Empty))
			{
				UpdateButtonText(ViewModel.TextSource.GetText("current_location"));
			}
			else
			{
				UpdateButtonText(((App)Application).UserLocation);
			}

			m_MapFragment = (MapFragment)this.FragmentManager.FindFragmentById(Resource.Id.map);
			// The map arrives later through OnMapReady; until then m_GoogleMap is null.
			m_MapFragment.GetMapAsync(this);
            ((App)Application).IsRequiredLoadingDialog = true;
        }

		private void HandleClickCurrentLocation()
		{
			//Try To Set Last Location
			string lastUserLat = Settings.UserLastLat;
			string lastUserLong = Settings.UserLastLong;
			// Nothing happens when no last device latitude is stored; only the latitude is checked
			// before both strings are converted.
			if (!lastUserLat.Equals(""))
			{
				var currentLocation = new LatLng(UtilityDroid.GetInstance().ConvertStringToDouble(lastUserLat), UtilityDroid.GetInstance().ConvertStringToDouble(lastUserLong));
				if (m_GoogleMap != null)
				{
					ResetMarker(currentLocation.Latitude, currentLocation.Longitude);
				}

				this.m_TxtSearch.Text = string.Empty;
				this.m_UserLocation = string.Empty;

				// Zero filter coordinates mean there is no manual location; OnMapReady treats them
				// as unset.
				Settings.RadarLatFilter = 0d;
				Settings.RadarLongFilter = 0d;

				UpdateButtonText(ViewModel.TextSource.GetText("current_location"));
			}
		}

		private void HandleClickLocationUpdate()
		{
			// Without a marker nothing is written to the filter, but the manual flag is still set
			// and the screen still closes.
			if (m_MapMarker != null)
			{
				Settings.RadarLatFilter = m_MapMarker.Position.Latitude;
				Settings.RadarLongFilter = m_MapMarker.Position.Longitude;

				//Send to radar view
				((App)Application).UserLocation = this.m_UserLocation;
				RadarView.UpdateLocationHeader();
				
			}
            ((App)Application).IsSetLocationManually = true;
            Finish();
		}

		private void ResetMarker(double lat, double lng)
		{
			var latLng = new LatLng(lat, lng);
			UpdateCameraPosition(latLng);
			MarkOnMap(latLng);
		}

		private void MarkOnMap(LatLng pos)
		{
			// Marker changes run on the UI thread, and the previous marker is removed first so the
			// map never shows two pins.
			this.RunOnUiThread(() =>
			{
				var markerOptions = new MarkerOptions();
				markerOptions.SetPosition(pos);
				markerOptions.Draggable(true);
				markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_pin_loc));
				if (m_MapMarker != null)
				{
					m_MapMarker.Remove();
				}
				m_MapMarker = m_GoogleMap.AddMarker(markerOptions);
			});
		}

		private void UpdateCameraPosition(LatLng pos)
		{
			var builder = CameraPosition.InvokeBuilder();
			builder.Target(pos);
			// The fixed zoom level 14 is applied on every move, so any zoom the user set by hand
			// is reset whenever the pin moves.
			builder.Zoom(m_MapZoomLevel);
			var cameraUpdate = CameraUpdateFactory.NewCameraPosition(builder.Build());
			m_GoogleMap.AnimateCamera(cameraUpdate);
		}

		public void OnMapReady(GoogleMap googleMap)
		{
			m_GoogleMap = googleMap;
			m_GoogleMap.UiSettings.ZoomControlsEnabled = true;
			m_GoogleMap.MarkerDragEnd += MapOnMarkerDragEnd;
			m_GoogleMap.MapClick += OnMapClick;

			//Try To Set Last Location
			string lastUserLat = Settings.UserLastLat;
			string lastUserLong = Settings.UserLastLong;

			// A saved manual filter is used first, then the last device position; with neither,
			// the map opens with no pin. Only the latitude is tested, so a filter at exactly
			// latitude 0 counts as unset.
			if (Settings.RadarLatFilter != 0)
			{
				LatLng latLng = new LatLng(Settings.RadarLatFilter, Settings.RadarLongFilter);
				MarkOnMap(latLng);
				UpdateCameraPosition(latLng);
			}
			else if (!lastUserLat.Equals(""))
			{
				var currentLocation = new LatLng(UtilityDroid.GetInstance().ConvertStringToDouble(lastUserLat), UtilityDroid.GetInstance().ConvertStringToDouble(lastUserLong));
				MarkOnMap(currentLocation);
				UpdateCameraPosition(currentLocation);
			}
		}


		private async void MapOnMarkerDragEnd(object sender, GoogleMap.MarkerDragEndEventArgs e)
		{
			// The button stays disabled while the address lookup is awaited, so a stale label
			// can't be saved. The drag has already moved the marker, so here only the camera
			// follows it.
			m_BtnLocationUpdate.Enabled = false;
			UpdateCameraPosition(e.Marker.Position);
			///Update User Location Based On Long Lat	
			Quatetro.RadarWebService.ResponseModel.ReverseGeoCodeResponseModel response = await WebServiceMethods.GetAddressFromLatLng(e.Marker.Position.Latitude, e.Marker.Position.Longitude, this.Resources.GetString(Resource.String.radarAppKey));
			m_UserLocation = UtilityQuatetro.SharedInstance.GetLocalityFromReverseGeoCodeResponse(response);
			UpdateButtonText(m_UserLocation);
			m_BtnLocationUpdate.Enabled = true;
		}

		private async void OnMapClick(object sender, GoogleMap.MapClickEventArgs e)
		{
			m_BtnLocationUpdate.Enabled = false;
			UpdateCameraPosition(e.Point);
			MarkOnMap(e.Point);

			///Update User Location Based On Long Lat	
			Quatetro.RadarWebService.ResponseModel.ReverseGeoCodeResponseModel response = await WebServiceMethods.GetAddressFromLatLng(e.Point.Latitude, e.Point.Longitude, this.Resources.GetString(Resource.String.radarAppKey));
			m_UserLocation = UtilityQuatetro.SharedInstance.GetLocalityFromReverseGeoCodeResponse(response);

			// Unlike the drag handler, this replaces a null or empty lookup result with the
			// localized "no_location" text.
			if (m_UserLocation == null || (m_UserLocation != null && m_UserLocation.Equals("")))
			{
			    ILangService langService = Mvx.IoCProvider.Resolve<ILangService>();
				m_UserLocation = langService.GetText("no_location", "RadarViewModel", "Quatetro");
			}

			UpdateButtonText(m_UserLocation);
			m_BtnLocationUpdate.Enabled = true;
		}

		private void UpdateButtonText(string address)
		{
			// "btn_save_title" is a format string with one slot for the address.
			this.m_BtnLocationUpdate.Text = string.Format(ViewModel.TextSource.GetText("btn_save_title"), address);
		}

		private void OpenPlaceAutoCompleteActivity()
		{
			// Play Services failures are only logged under TAG, and the search screen does not
			// open.
			try
			{
				Intent intent = new PlaceAutocomplete.IntentBuilder(PlaceAutocomplete.ModeFullscreen).Build(this);
				this.StartActivityForResult(intent, PLACE_AUTO_COMPLETE_REQUEST_CODE);
			}
			catch (GooglePlayServicesRepairableException e)
			{
				UtilityDroid.GetInstance().ShowErrorLog(TAG, string.Empty, e.Message);
			}
			catch (GooglePlayServicesNotAvailableException e)
			{
				UtilityDroid.GetInstance().ShowErrorLog(TAG, string.Empty, e.Message);
			}
		}

		#endregion
	}
}
