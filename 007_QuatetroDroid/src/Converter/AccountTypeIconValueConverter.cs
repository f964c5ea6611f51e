/*
 * Turns a member's account type into an Android drawable resource id for data binding. When the
 * binding parameter is the boolean true it picks a filled icon background, and otherwise an
 * outlined button background. Classic maps to blue, the moderator and admin types to yellow, and
 * Paytool and Premium to orange.
 */
using System;
using System.Globalization;
using static Quatetro.Domains.Member;
using MvvmCross.Converters;

namespace Quatetro.Droid.Converter
{
	public class AccountTypeIconValueConverter : MvxValueConverter<AccountTypes, int>
	{
        protected override int Convert(AccountTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            int bgResId = 0;
            // Any other account type yields 0, which is not a drawable id. The parameter must be a
            // boxed bool: the string "true" fails the is-bool test, so Premium with parameter
            // "true" gives btn_bg_outline_orange, not icon_bg_orange.
            switch (value)
            {
                case AccountTypes.Classic:
                    if (parameter is bool && (bool)parameter)
                    {
                        bgResId = Resource.Drawable.icon_bg_blue;
                    }
                    else
                    {
                        bgResId = Resource.Drawable.btn_bg_outline_blue;
                    }
                    break;
                case AccountTypes.Moderator:
                case AccountTypes.Inhouse_Moderator:
                case AccountTypes.Hidden_Inhouse_Moderator:
                case AccountTypes.Admin:
                    if (parameter is bool && (bool)parameter)
                    {
                        bgResId = Resource.Drawable.icon_bg_yellow;
                    }
                    else
                    {
                        bgResId = Resource.Drawable.btn_bg_outline_yellow;
                    }
                    break;
                case AccountTypes.Paytool:
                case AccountTypes.Premium:
                    if (parameter is bool && (bool)parameter)
                    {
                        bgResId = Resource.Drawable.icon_bg_orange;
                    }
                    else
                    {
                        bgResId = Resource.Drawable.btn_bg_outline_orange;
                    }
                    break;
                default:
                    bgResId = 0;
                    break;
            }
            return bgResId;
        }
    }
}
