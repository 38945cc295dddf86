/*
 * Contracts for views that rearrange their layout for the device idiom, with an internal variant
 * split by phone and tablet size.
 */
namespace Calvovo.Mobile.App.Customer.Views.Abstractions
{
	public interface IAdaptForIdiom
	{
		void AdaptForIdiom();
	}

	interface IAdaptForIdiomComplex : IAdaptForIdiom
	{
		void AdaptForPhone();
		void AdaptForSmallPhone();
		void AdaptForSmallTablet();
		void AdaptForTablet();
	}
}
