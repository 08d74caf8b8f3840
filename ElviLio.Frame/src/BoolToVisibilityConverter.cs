/*
 * Converts a boxed bool to Visibility for WPF bindings. True gives Visible and false gives Hidden,
 * which keeps the element's layout space. A null value, or a target type other than Visibility,
 * yields null. ConvertBack applies the same mapping.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ElviLio.Frame
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            else if (targetType == typeof(Visibility))
            {
                // The unboxing cast throws InvalidCastException when the value is not a bool.
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            }

            return  null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            else if (targetType == typeof(Visibility))
            {
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            }

            return  null;
        }

    }
}
