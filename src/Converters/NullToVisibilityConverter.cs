/*
 * Maps a reference to a Visibility. Any non-null value gives Visible, and null gives Hidden when
 * the parameter is "1", otherwise Collapsed. Only the forward direction is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Configurator.Converters
{
    public class NullToVisibilityConverter : IValueConverter
    {
        // Конвертация
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is cast to string, so it must be a string or null; null picks
            // Collapsed.
            if ((string)parameter == "1")
                return (value != null ? Visibility.Visible : Visibility.Hidden);
            else
                return (value != null ? Visibility.Visible : Visibility.Collapsed);
        }
        // Обратная конвертация
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }    
}
