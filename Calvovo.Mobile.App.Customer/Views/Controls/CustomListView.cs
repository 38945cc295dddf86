/*
 * ListView subclass that takes its caching strategy through the constructor and holds one integer
 * property, HeaderPixelsNotVisibleY, which defaults to 0 with one-way binding; no code here writes
 * it.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomListView : ListView
    {
        /// <summary>
        /// The strategy is passed straight to the base ListView.
        /// </summary>
        public CustomListView(ListViewCachingStrategy strategy) : base(strategy)
        {
        }

        public static BindableProperty HeaderPixelsNotVisibleYProperty = BindableProperty.Create(
            propertyName: nameof(HeaderPixelsNotVisibleY),
            returnType: typeof(int),
            declaringType: typeof(CustomListView),
            defaultValue: 0,
            defaultBindingMode: BindingMode.OneWay);

        public int HeaderPixelsNotVisibleY
        {
            get => (int)GetValue(HeaderPixelsNotVisibleYProperty);

            set => SetValue(HeaderPixelsNotVisibleYProperty, value);
        }
    }
}
