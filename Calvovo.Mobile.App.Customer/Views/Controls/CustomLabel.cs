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

        /// <summary>
        /// The font size to come back to. Label itself never reads this value.
        /// </summary>
        public double OriginalFontSize { get; set; }

        /// <summary>
        /// A font size per idiom with its own choice for small phones; it converts to the size
        /// for this device.
        /// </summary>
        public class LabelFontSize
        {
            public OnIdiomExtended<double> SmallPhone { get; set; }

            public OnIdiomExtended<double> Phone { get; set; }

            public static implicit operator double(LabelFontSize fontSize) =>
                SizingUtilities.IsSmallPhone() ? fontSize.SmallPhone : fontSize.Phone;
        }
    }
}
