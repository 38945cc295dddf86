using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// A date written with the format in the parameter (for example "MMMM d, yyyy"); a string is
	/// read as a date first. Anything else is returned as it is.
	/// </summary>
	public class FormattedDateTimeStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string text && DateTime.TryParse(text, culture, DateTimeStyles.None, out DateTime parsed))
			{
				value = parsed;
			}

			return value is DateTime date ? date.ToString(parameter as string, culture) : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
