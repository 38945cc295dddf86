using Calvovo.Mobile.IServices.Common.Abstractions;
using Microsoft.Practices.Unity;
using Prism.Unity;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    internal static partial class CrossDisplay
    {
        /// <summary>
        /// The page title size of Styles: 27 on a phone, scaled by the screen width.
        /// </summary>
        public static double TitleFontSize => SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 22,
            Phone = 27,
            SmallTablet = 40,
            Tablet = 54
        };

        /// <summary>
        /// The display the platform registered in the app's container.
        /// </summary>
        static IDisplay CreateDisplay() => ((PrismApplication)Application.Current).Container.Resolve<IDisplay>();
    }
}
