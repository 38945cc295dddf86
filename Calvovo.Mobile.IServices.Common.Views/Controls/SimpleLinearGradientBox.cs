/*
 * A BoxView that carries gradient settings as bindable properties. The start and end colours
 * default to Color.Default, and the direction defaults to TopLeftBottomRight. No property has a
 * change callback, so setting one only stores the value and raises the usual property-change
 * notifications.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public class SimpleLinearGradientBox : BoxView
    {
		public static readonly BindableProperty EndColorProperty = BindableProperty.Create ("EndColor", typeof (Color), typeof (SimpleLinearGradientBox), Color.Default, BindingMode.TwoWay);

		/// <summary>
		/// Direction along which the two colours blend, stored as a GradientOrientation value.
		/// </summary>
		public static readonly BindableProperty GradientDirectionProperty =
			BindableProperty.Create (
				"GradientDirection",
				typeof (GradientOrientation),
				typeof (SimpleLinearGradientBox),
				GradientOrientation.TopLeftBottomRight,
				BindingMode.TwoWay);

		public static readonly BindableProperty StartColorProperty = BindableProperty.Create ("StartColor", typeof(Color), typeof(SimpleLinearGradientBox),  Color.Default, BindingMode.TwoWay);

		public Color EndColor
		{
			get { return (Color)GetValue (EndColorProperty); }
			set { SetValue (EndColorProperty, value); }
		}

		public Color StartColor
		{
			get { return (Color)GetValue (StartColorProperty); }
			set { SetValue (StartColorProperty, value); }
		}

		public GradientOrientation GradientDirection
		{
			get { return (GradientOrientation)GetValue (GradientDirectionProperty); }
			set { SetValue (GradientDirectionProperty, value); }
		}
	}
}
