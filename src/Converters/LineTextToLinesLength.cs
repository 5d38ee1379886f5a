using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Configurator.Converters
{
    public class LineTextToLinesLength : IValueConverter
    {
        // Конвертация
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a string or null. Null and unknown values fall to the default
            // and give 20.
            switch ((string)parameter)
            {
                case "0":
                    // Split always yields at least one element, so index 0 exists even for empty
                    // text: "abc" gives 17 and "" gives 20. A null value throws.
                    return 20 - ((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[0].Length;
                case "1":
                    if (((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Length > 1)
                    {
                        return 20 - ((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[1].Length;
                    }
                    else
                    {
                        return 20;
                    }
                case "2":
                    if (((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Length > 2)
                    {
                        return 20 - ((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[2].Length;
                    }
                    else
                    {
                        return 20;
                    }
                case "3":
                    if (((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Length > 3)
                    {
                        // The last line has room for 19 characters, not 20.
                        return 19 - ((string)value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[3].Length;
                    }
                    else
                    {
                        return 19;
                    }
                default:
                    return 20;
            }
        }
        // Обратная конвертация
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
