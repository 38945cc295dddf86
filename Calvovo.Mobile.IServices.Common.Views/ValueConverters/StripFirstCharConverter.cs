/*
 * One-way converter that drops the first character of a string; null, non-strings and strings of
 * length 0 or 1 become empty, and converting back throws.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace Calvovo.Mobile.IServices.Common.Views.ValueConverters
{
	public class StripFirstCharConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var source = value as string;
			// For example "#42" gives "42", while "#" gives "".
			if (source?.Length > 1)
			{
				return source.Remove(0, 1);
			}
			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}
	}
}
