/*
 * Formats a numeric string as a phone number, for example 5551234567 becomes (555) 123-4567.
 */
namespace Calvovo.Mobile.IServices.Common.Utilities
{
	public static class DataHelper
	{
		public static string FormatPhoneNumber(string phoneNumber)
		{
			return string.Format("{0:(###) ###-####}", double.Parse(phoneNumber));
		}
	}
}
