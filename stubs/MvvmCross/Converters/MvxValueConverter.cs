// Stand-in for MvvmCross 6 (not served here): typed value converters for bindings.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert((TFrom)value, targetType, parameter, culture);

        /// <summary>
        /// An un-overridden Convert gives default(TTo) in this stub, where MvvmCross throws
        /// NotImplementedException.
        /// </summary>
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => default(TTo);
    }
}

namespace MvvmCross.Converters
{
    /// <summary>
    /// The converters bindings name (e.g. "AccountTypeIcon"), kept by name.
    /// </summary>
    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        public readonly System.Collections.Generic.Dictionary<string, IMvxValueConverter> Converters = new System.Collections.Generic.Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter) => Converters[name] = converter;
    }
}
