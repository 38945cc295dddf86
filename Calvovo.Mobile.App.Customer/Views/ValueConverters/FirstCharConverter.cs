using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// The first character of a string, the complement of StripFirstCharConverter; null or empty
	/// input gives an empty string.
	/// </summary>
	public class FirstCharConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var source = value as string;
			return string.IsNullOrEmpty(source) ? string.Empty : source.Substring(0, 1);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
