/*
 * Lets the user set the radar's age range and gender filter, and writes each change into Settings
 * the moment it happens; there is no save step. Init looks up the views and hooks the three gender
 * rows to the select methods. It then configures the slider from the saved ages and restores the
 * saved gender, so the screen opens showing the stored filter. GetRange rebuilds the age label
 * from the slider's current values whenever it is needed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;

using Joker.Droid.Utils;
using Joker.Utils;

using Quatetro.ViewModels.Radar;
using Quatetro.Utils;
using RangeSlider;

namespace Quatetro.Droid.Views
{
	[Activity(
		NoHistory = false,
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	internal class FilterView : PawMenuBaseView<FilterViewModel>
	{
		#region FIELDS

		private RangeSliderView m_RangeSlider;
		private TextView m_TvAgeRange;

		private ImageView m_IvMale, m_IvFemale, m_IvOther;

		private Context m_Context;

		#endregion

		public FilterView() : base(Resource.Layout.filters_android)
		{
		}

		#region CUSTOM METHODS

		/// <summary>
		/// The base setup runs first so that ViewModel and the layout exist before the views are
		/// looked up.
		/// </summary>
		protected override void Init(Android.OS.Bundle savedInstanceState)
		{
			base.Init(savedInstanceState);
			Init();
		}

		private void Init()
		{
			m_Context = this;
			
			m_RangeSlider = FindViewById<RangeSliderView>(Resource.Id.rangeSeekBar);
			m_TvAgeRange = FindViewById<TextView>(Resource.Id.tv_age_range);

			RelativeLayout male = FindViewById<RelativeLayout>(Resource.Id.male);
			RelativeLayout female = FindViewById<RelativeLayout>(Resource.Id.female);
			RelativeLayout other = FindViewById<RelativeLayout>(Resource.Id.other);

			m_IvMale = FindViewById<ImageView>(Resource.Id.iv_male);
			m_IvFemale = FindViewById<ImageView>(Resource.Id.iv_female);
			m_IvOther = FindViewById<ImageView>(Resource.Id.iv_other);

			male.Click += (sender, e) =>
			{
				SelectMale();
			};

			female.Click += (sender, e) =>
			{
				SelectFemale();
			};

			other.Click += (sender, e) =>
			{
				SelectBothGender();
			};

			SetupRangeSlider();
			// This runs after the slider setup and re-selects the saved gender, which writes the
			// same value back to Settings and shows its indicator.
			SetGenderValue(Settings.RadarGenderFilter);
            ((App)Application).IsRequiredLoadingDialog = true;
        }

		private void SetupRangeSlider()
		{
			//Range of 18 to 100
			m_RangeSlider.MinValue = 18;
			m_RangeSlider.MaxValue = 100;
			//Saved/default values
			m_RangeSlider.LeftValue = Settings.RadarMinAge;
			m_RangeSlider.RightValue = Settings.RadarMaxAge;

			// Keeps the two thumbs from sitting on the same value: saved ages of 30 and 30 are
			// shown as 30 to 31.
			if (m_RangeSlider.LeftValue == m_RangeSlider.RightValue)
			{
				m_RangeSlider.RightValue = m_RangeSlider.LeftValue + 1;
			}

			m_TvAgeRange.Text = GetRange();

			// Each move is saved to Settings at once, and the equal-thumbs rule is applied again
			// after every change on either side.
			m_RangeSlider.LeftValueChanged += (value) =>
			{
				m_TvAgeRange.Text = GetRange();
				Settings.RadarMinAge = (int)value;
				Console.WriteLine("Left value: {0}", value);

				if (m_RangeSlider.LeftValue == m_RangeSlider.RightValue)
				{
					m_RangeSlider.RightValue = m_RangeSlider.LeftValue + 1;
				}
			};
			m_RangeSlider.RightValueChanged += (value) =>
			{
				m_TvAgeRange.Text = GetRange();
				Settings.RadarMaxAge = (int)value;
				Console.WriteLine("Right value: {0}", value);

				if (m_RangeSlider.LeftValue == m_RangeSlider.RightValue)
				{
					m_RangeSlider.RightValue = m_RangeSlider.LeftValue + 1;
				}
			};
		}

		/// <summary>
		/// Only "M", "F" and the empty string are recognised; any other value selects nothing, so
		/// all three indicators stay as the layout set them.
		/// </summary>
		private void SetGenderValue(string radarGenderFilter)
		{
			if (radarGenderFilter.Equals("M"))
			{
				SelectMale();
			}
			else if (radarGenderFilter.Equals("F"))
			{
				SelectFemale();
			}
			else if (radarGenderFilter.Equals(""))
			{
				SelectBothGender();
			}
		}

		/// <summary>
		/// Each select method stores its code and makes exactly one of the three indicator images
		/// visible.
		/// </summary>
		private void SelectMale()
		{
			Settings.RadarGenderFilter = "M";
			m_IvMale.Visibility = Android.Views.ViewStates.Visible;
			m_IvFemale.Visibility = Android.Views.ViewStates.Gone;
			m_IvOther.Visibility = Android.Views.ViewStates.Gone;
		}

		private void SelectFemale()
		{
			Settings.RadarGenderFilter = "F";
			m_IvMale.Visibility = Android.Views.ViewStates.Gone;
			m_IvFemale.Visibility = Android.Views.ViewStates.Visible;
			m_IvOther.Visibility = Android.Views.ViewStates.Gone;
		}

		private void SelectBothGender()
		{
			Settings.RadarGenderFilter = "";
			m_IvMale.Visibility = Android.Views.ViewStates.Gone;
			m_IvFemale.Visibility = Android.Views.ViewStates.Gone;
			m_IvOther.Visibility = Android.Views.ViewStates.Visible;
		}

		private string GetRange()
		{
			// The localized "age_hint" text is a format string that takes the left value and then
			// the right value, both cast to whole numbers.
			return string.Format(ViewModel.TextSource.GetText("age_hint"), (int)m_RangeSlider.LeftValue, (int)m_RangeSlider.RightValue);
		}

		#endregion
	}
}
