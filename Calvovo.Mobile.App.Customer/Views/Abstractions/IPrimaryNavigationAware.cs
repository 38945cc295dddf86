/*
 * Lets views opt into primary navigation events and navigate to a path, modal and animated by
 * default.
 */
using System.Threading.Tasks;

namespace Calvovo.Mobile.App.Customer.Views.Abstractions
{
	public interface IPrimaryNavigationAware
	{
		bool ReceivesPrimaryNavigationEvents { get; }

		Task<bool> NavigateToPathAsync(string path, bool modal = true, bool animated = true);
	}
}
