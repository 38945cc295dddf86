/*
 * Outstanding-item cell kinds: no action, a date field, one action, or two actions.
 */
namespace Calvovo.Mobile.App.Customer.Views.Models
{
	public enum OutstandingItemTypeCell
	{
		NoActionCell,
		DateFieldCell,
		OneActionCell,
		TwoActionCell
	}
}
