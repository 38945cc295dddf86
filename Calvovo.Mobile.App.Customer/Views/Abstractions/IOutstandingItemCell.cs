/*
 * Lets an outstanding-item cell report which of the cell layout kinds it uses.
 */
using Calvovo.Mobile.App.Customer.Views.Models;

namespace Calvovo.Mobile.App.Customer.Views.Abstractions
{
	public interface IOutstandingItemCell
	{
		OutstandingItemTypeCell CellType { get; }
	}
}
