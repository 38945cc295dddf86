using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// A number written with the format in the parameter (for example "N2" or "C"); a string is
	/// read as a number first. Anything else is returned as it is.
	/// </summary>
	public class FormattedNumberConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string text && decimal.TryParse(text, NumberStyles.Any, culture, out decimal parsed))
			{
				value = parsed;
			}

			return value is IFormattable number ? number.ToString(parameter as string, culture) : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
