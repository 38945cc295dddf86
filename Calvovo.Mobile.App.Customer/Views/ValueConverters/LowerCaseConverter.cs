/*
 * Lower-cases bound text using the binding's culture, one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.ValueConverters
{
	/// <summary>
	/// The text in lower case.
	/// </summary>
	public class LowerCaseConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null stays null; any other value is turned into text with ToString before lowering.
			return value?.ToString().ToLower(culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
