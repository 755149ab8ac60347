/*
 * Maps a bound value to whether it equals the converter parameter, and back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Brimeto.Ribbon.Sheeets {
    public class ComparisonConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A null value gives null rather than false.
            return value?.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // On false, Binding.DoNothing leaves the source untouched.
            return value != null && value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
