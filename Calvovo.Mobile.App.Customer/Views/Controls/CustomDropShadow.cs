/*
 * Extends Frame with five nullable float bindable properties for a card shadow: elevation, blur,
 * horizontal and vertical offset, and opacity. Each wrapper only reads or writes its bindable
 * slot, so values can come from XAML, styles or bindings, and nothing in this class acts on them.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomDropShadow : Frame
    {
        /// <summary>
        /// Every property defaults to null rather than zero, so a value that was never set stays
        /// distinguishable from an explicit 0, such as a zero offset.
        /// </summary>
        public static readonly BindableProperty CardElevationProperty = BindableProperty.Create("CardElevation", typeof(float?), typeof(CustomDropShadow), null);

        public static readonly BindableProperty ShadowBlurProperty = BindableProperty.Create("ShadowBlur", typeof(float?), typeof(CustomDropShadow), null);

        public static readonly BindableProperty ShadowHeightOffsetProperty = BindableProperty.Create("ShadowHeightOffset", typeof(float?), typeof(CustomDropShadow), null);

        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create("ShadowOpacity", typeof(float?), typeof(CustomDropShadow), null);

        public static readonly BindableProperty ShadowWidthOffsetProperty = BindableProperty.Create("ShadowWidthOffset", typeof(float?), typeof(CustomDropShadow), null);

        public float? CardElevation
        {
            // The cast to float? passes null through unchanged while the default is still in
            // place.
            get { return (float?)GetValue(CardElevationProperty); }
            set { SetValue(CardElevationProperty, value); }
        }

        public float? ShadowBlur
        {
            get { return (float?)GetValue(ShadowBlurProperty); }
            set { SetValue(ShadowBlurProperty, value); }
        }

        public float? ShadowHeightOffset
        {
            get { return (float?)GetValue(ShadowHeightOffsetProperty); }
            set { SetValue(ShadowHeightOffsetProperty, value); }
        }

        public float? ShadowOpacity
        {
            get { return (float?)GetValue(ShadowOpacityProperty); }
            set { SetValue(ShadowOpacityProperty, value); }
        }

        public float? ShadowWidthOffset
        {
            get { return (float?)GetValue(ShadowWidthOffsetProperty); }
            set { SetValue(ShadowWidthOffsetProperty, value); }
        }
    }
}
