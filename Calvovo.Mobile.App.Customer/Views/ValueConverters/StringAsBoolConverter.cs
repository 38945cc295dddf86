using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// True when the text says "true" (any case), so a stored bool string can drive a switch.
	/// </summary>
	public class StringAsBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return bool.TryParse(value?.ToString(), out bool result) && result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
