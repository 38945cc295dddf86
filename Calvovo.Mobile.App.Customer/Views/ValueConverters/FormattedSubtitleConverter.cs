using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// A subtitle put into the composite format in the parameter (for example "Since {0}"); without
	/// a parameter the value's text.
	/// </summary>
	public class FormattedSubtitleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return parameter is string format ? string.Format(culture, format, value) : value?.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
