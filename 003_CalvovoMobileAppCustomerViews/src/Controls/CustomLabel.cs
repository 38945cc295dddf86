using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomLabel : Label
    {
        /// <summary>
        /// Defaults to 0. Label itself never reads this value.
        /// </summary>
        public static readonly BindableProperty
            LineHeightProperty = BindableProperty.Create(
                nameof(LineHeight), typeof(double), typeof(CustomLabel), default(double));

        public double LineHeight
        {
            get { return (double)GetValue(LineHeightProperty); }
            set { SetValue(LineHeightProperty, value); }
        }
    }
}
