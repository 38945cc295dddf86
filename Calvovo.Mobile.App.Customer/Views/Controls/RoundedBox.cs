/*
 * Extends BoxView with bindable border colour, border width, corner radius and a flag set choosing
 * which corners are rounded. The defaults are Color.Default, 0, 0 and all four corners. The class
 * only stores these values and draws nothing itself.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class RoundedBox : BoxView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create (
                propertyName: "BorderColor",
                returnType: typeof(Color),
                declaringType: typeof(RoundedBox),
                defaultValue: Color.Default
            );

        /// <summary>
        /// BorderWidth and CornerRadius are stored as int, unlike most Xamarin.Forms sizes, which
        /// are double.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create (
                propertyName: "BorderWidth",
                returnType: typeof(int),
                declaringType: typeof(RoundedBox),
                defaultValue: 0
            );

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create (
                propertyName: "CornerRadius",
                returnType: typeof(int),
                declaringType: typeof(RoundedBox),
                defaultValue: 0
            );

        public static readonly BindableProperty RoundedCornersProperty =
            BindableProperty.Create (
                propertyName: "RoundedCorners",
                returnType: typeof(BoxCorners),
                declaringType: typeof(RoundedBox),
                defaultValue: BoxCorners.AllCorners
            );


        /// <summary>
        /// Each corner is its own bit, so corners combine with |; for example, TopLeft | TopRight
        /// is 0b0011, the top two only. AllCorners sets all four bits, 0b1111, and is the
        /// RoundedCorners default.
        /// </summary>
        [Flags]
        public enum BoxCorners
        {
            TopLeft     = 0b00000001,
            TopRight    = 0b00000010,
            BottomLeft  = 0b00000100,
            BottomRight = 0b00001000,
            AllCorners  = 0b00001111
        }


        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public BoxCorners RoundedCorners
        {
            // The cast accepts any bit combination, including 0 for no corners, because a flags
            // enum can hold values with no named member.
            get { return (BoxCorners)GetValue(RoundedCornersProperty); }
            set { SetValue(RoundedCornersProperty, value); }
        }
    }
}
