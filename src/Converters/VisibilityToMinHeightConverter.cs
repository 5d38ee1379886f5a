/*
 * Turns a Visibility into a height value. Visible gives 200.0, and Hidden or Collapsed give 0.0,
 * so a bound MinHeight reserves space only while the element is shown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Configurator.Converters
{
    public class VisibilityToMinHeightConverter : IValueConverter
    {
        // Конвертация
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is boxed as a double, the type MinHeight expects. A null or
            // non-Visibility value makes the unboxing throw.
            if ((Visibility)value == Visibility.Visible)
            {
                return 200.0;
            }
            else
            {
                return 0.0;
            }
        }
        // Обратная конвертация
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
