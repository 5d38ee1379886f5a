/*
 * Maps a bool binding value to a Visibility. True always gives Visible, and false gives Hidden or
 * Collapsed depending on the converter parameter; only the forward direction is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Configurator.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        // Конвертация
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parameter "1" gives Hidden, which keeps the layout space; any other parameter,
            // including null, gives Collapsed. A null or non-bool value makes the cast throw.
            if ((string)parameter == "1")
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            else
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            
        }
        // Обратная конвертация
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }    
}
