/*
 * Formats bound dates as year.month.day text for WPF display, e.g. 5 March 2021 as "2021.03.05",
 * and passes edited values back unchanged.
 */
using System;
using System.Windows.Data;

namespace kontirdotnet
{
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                DateTime adat = System.Convert.ToDateTime(value);
                // DateTime.MinValue, the default for an unset DateTime, shows as blank instead of
                // "0001.01.01".
                if (adat == DateTime.MinValue) return string.Empty;
                return System.Convert.ToDateTime(value).ToString("yyyy.MM.dd");
            }
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    
}
