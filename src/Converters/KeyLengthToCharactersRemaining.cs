/*
 * Multi-value converter that subtracts the second bound int from the first and returns the
 * difference as a string. For example, values 16 and 5 give "11".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Configurator.Converters
{
    public class KeyLengthToCharactersRemaining : IMultiValueConverter
    {
        // Конвертация
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed ints. A negative difference is returned as is, for example
            // 3 and 5 give "-2".
            return (((int)values[0])-((int)values[1])).ToString();
        }
        // Обратная конвертация
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
