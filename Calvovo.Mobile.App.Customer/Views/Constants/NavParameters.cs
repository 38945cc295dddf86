/*
 * Navigation parameter keys, each holding its own constant name through nameof.
 */
namespace Calvovo.Mobile.App.Customer.Views.Constants
{
	public static class NavParameters
	{
		public const string HardwareBackButtonPressed = nameof(HardwareBackButtonPressed);
	}
}
