using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Extensions
{
    internal static class AdaptForIdiomExtensions
    {
        /// <summary>
        /// Runs the view's common adaptation, then the one for this device's size, chosen as
        /// OnIdiomExtended chooses: small phone, small tablet, tablet, else phone.
        /// </summary>
        public static void AdaptForIdiomComplex(this IAdaptForIdiomComplex view)
        {
            view.AdaptForIdiom();

            if (SizingUtilities.IsSmallPhone())
                view.AdaptForSmallPhone();
            else if (SizingUtilities.IsSmallTablet())
                view.AdaptForSmallTablet();
            else if (Device.Idiom == TargetIdiom.Tablet)
                view.AdaptForTablet();
            else
                view.AdaptForPhone();
        }
    }
}
