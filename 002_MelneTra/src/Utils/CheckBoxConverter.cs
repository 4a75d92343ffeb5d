/*
 * Combines several bound bool values into one tri-state check box value, and spreads the box's
 * value back to all of them.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Linq;

namespace MelneTra.Utils
{
    public class CheckBoxConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool hasTrue = values.Contains(true);
            bool hasFalse = values.Contains(false);

            // Mixed values give null, the indeterminate state. Values such as {true, true} give
            // true. Any set with no true, including an empty one, gives false.
            if (hasTrue && hasFalse)
            {
                return null;
            }
            else if (hasTrue)
            {
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            int count = targetTypes.Length;
            object[] result = new object[count];

            // Every target receives the same value, so ticking the box sets all sources to true.
            if ((bool)value)
            {
                for (int i = 0; i < count; i++)
                {
                    result[i] = true;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    result[i] = false;
                }
            }
            return result;
        }
    }
}
