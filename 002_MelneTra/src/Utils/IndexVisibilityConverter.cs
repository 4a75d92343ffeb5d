using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MelneTra.Utils
{
    /// <summary>
    /// Shows the panel whose index, given as the parameter, is the bound VisibleIDX.
    /// </summary>
    public class IndexVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == parameter.ToString() ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
