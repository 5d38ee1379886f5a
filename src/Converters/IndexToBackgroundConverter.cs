/*
 * Implements IValueConverter but converts in neither direction. Convert and ConvertBack both throw
 * NotSupportedException, so any binding that applies it gets an exception instead of a value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Configurator.Converters
{
    public class IndexToBackgroundConverter : IValueConverter
    {
        // Конвертация
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        // Обратная конвертация
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
