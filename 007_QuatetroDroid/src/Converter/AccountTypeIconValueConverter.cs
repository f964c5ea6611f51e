using System;
using System.Globalization;
using Quatetro.Domains.Member;
using MvvmCross.Converters;

namespace Quatetro.Droid.Converter
{
	/// <summary>
	/// Maps an account type to a background drawable. A true bool parameter selects the filled
	/// icon, and anything else selects the outline.
	/// </summary>
	public class AccountTypeIconValueConverter : MvxValueConverter<AccountTypes, int>
	{
        protected override int Convert(AccountTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            int bgRess = 0;
            switch (value)
            {
                case AccountTypes.Paid1DollarPerMonth:
                    if (parameter is bool && (bool)parameter)
                    {
                        bgRess = Resource.Drawable.icon_bg_blue;
                    }
                    else
                    {
                        bgRess = Resource.Drawable.btn_bg_outline_blue;
                    }
                    break;
                case AccountTypes.Paid3DollarsPerMonth:
                case AccountTypes.Paid5DollarsPerMonth:
                case AccountTypes.Paid8DollarsPerMonth:
                case AccountTypes.Paid9DollarsPerMonth:
                    if (parameter is bool && (bool)parameter)
                    {
                        bgRess = Resource.Drawable.icon_bg_yellow;
                    }
                    else
                    {
                        bgRess = Resource.Drawable.btn_bg_outline_yellow;
                    }
                    break;
                case AccountTypes.Paid4DollarsPerMonth:
                case AccountTypes.Paid2DollarsPerMonth:
                    if (parameter is bool && (bool)parameter)
                    {
                        bgRess = Resource.Drawable.icon_bg_orange;
                    }
                    else
                    {
                        bgRess = Resource.Drawable.btn_bg_outline_orange;
                    }
                    break;
                // Account types without a mapping return 0, meaning no resource.
                default:
                    bgRess = 0;
                    break;
            }
            return bgRess;
        }
    }
}
