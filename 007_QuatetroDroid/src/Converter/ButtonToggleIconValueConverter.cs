/*
 * Binding converter that maps a toggle state to a drawable id: true gives the checked toggle icon
 * and false the unchecked one.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;


namespace Quatetro.Droid.Converter
{
	public class ButtonToggleIconValueConverter : MvxValueConverter<bool, int>
	{
		protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value){
				return Resource.Drawable.ic_toggle_checked;
			}else{
				return Resource.Drawable.ic_toggle_unchecked;
			}
		}
	}
}
