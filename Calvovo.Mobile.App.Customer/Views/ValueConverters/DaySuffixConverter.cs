using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// A day of the month with its English ordinal suffix: "1" gives "1st", "22" gives "22nd", "11"
	/// gives "11th". Anything that is not a number is returned as it is.
	/// </summary>
	public class DaySuffixConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!int.TryParse(value?.ToString(), out int day))
			{
				return value;
			}

			// 11, 12 and 13 take "th", unlike other numbers ending in 1, 2 or 3.
			var suffix = (day % 100 >= 11 && day % 100 <= 13) ? "th"
				: day % 10 == 1 ? "st"
				: day % 10 == 2 ? "nd"
				: day % 10 == 3 ? "rd"
				: "th";
			return $"{day}{suffix}";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
