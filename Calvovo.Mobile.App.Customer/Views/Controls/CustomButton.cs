/*
 * Button with extra bindable settings for content alignment, a gradient and a selected state;
 * apart from the toggle behaviour, the code here only stores them. When ToggleSelectedState
 * becomes true, the button subscribes its own Clicked handler, which flips SelectedState on each
 * click. When ToggleSelectedState becomes false, the handler is unsubscribed again.
 */
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomButton : Button
    {
        /// <summary>
        /// Both content alignments default to Center.
        /// </summary>
        public static readonly BindableProperty HorizontalContentAlignmentProperty = BindableProperty.Create(
            propertyName: nameof(HorizontalContentAlignment),
            returnType: typeof(TextAlignment),
            declaringType: typeof(CustomButton),
            defaultValue: TextAlignment.Center);

        public static readonly BindableProperty VerticalContentAlignmentProperty = BindableProperty.Create(
            propertyName: nameof(VerticalContentAlignment),
            returnType: typeof(TextAlignment),
            declaringType: typeof(CustomButton),
            defaultValue: TextAlignment.Center);

        /// <summary>
        /// Defaults to LeftRight.
        /// </summary>
        public static readonly BindableProperty GradientDirectionProperty = BindableProperty.Create(
            propertyName: nameof(GradientDirection),
            returnType: typeof(GradientOrientation),
            declaringType: typeof(CustomButton),
            defaultValue: GradientOrientation.LeftRight);

        /// <summary>
        /// Nullable colours default to null, so neither end of the gradient has a value until one
        /// is set.
        /// </summary>
        public static readonly BindableProperty GradientStartColorProperty = BindableProperty.Create(
            propertyName: nameof(GradientStartColor),
            returnType: typeof(Color?),
            declaringType: typeof(CustomButton),
            defaultValue: null);

        public static readonly BindableProperty GradientEndColorProperty = BindableProperty.Create(
            propertyName: nameof(GradientEndColor),
            returnType: typeof(Color?),
            declaringType: typeof(CustomButton),
            defaultValue: null);

        /// <summary>
        /// Defaults to false; it changes on click only while ToggleSelectedState is true, otherwise
        /// only when set directly.
        /// </summary>
        public static readonly BindableProperty SelectedStateProperty = BindableProperty.Create(
            propertyName: nameof(SelectedState),
            returnType: typeof(bool),
            declaringType: typeof(CustomButton),
            defaultValue: false);

        /// <summary>
        /// Bindable properties run this callback only when the value actually changes, so setting
        /// true twice does not subscribe the handler twice. With the default false, no handler is
        /// attached until the property is first set to true.
        /// </summary>
        public static readonly BindableProperty ToggleSelectedStateProperty = BindableProperty.Create(
            propertyName: nameof(ToggleSelectedState),
            returnType: typeof(bool),
            declaringType: typeof(CustomButton),
            defaultValue: false,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is CustomButton settings)
                {
                    if (settings.ToggleSelectedState)
                        settings.Clicked += settings.Control_Clicked;
                    else
                        settings.Clicked -= settings.Control_Clicked;
                }
            });

        public TextAlignment HorizontalContentAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        public TextAlignment VerticalContentAlignment
        {
            get { return (TextAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }

        public GradientOrientation GradientDirection
        {
            get { return (GradientOrientation)GetValue(GradientDirectionProperty); }
            set { SetValue(GradientDirectionProperty, value); }
        }

        public Color? GradientStartColor
        {
            get { return (Color?)GetValue(GradientStartColorProperty); }
            set { SetValue(GradientStartColorProperty, value); }
        }

        public Color? GradientEndColor
        {
            get { return (Color?)GetValue(GradientEndColorProperty); }
            set { SetValue(GradientEndColorProperty, value); }
        }

        public bool SelectedState
        {
            get { return (bool)GetValue(SelectedStateProperty); }
            set { SetValue(SelectedStateProperty, value); }
        }

        public bool ToggleSelectedState
        {
            get { return (bool)GetValue(ToggleSelectedStateProperty); }
            set { SetValue(ToggleSelectedStateProperty, value); }
        }

        /// <summary>
        /// Flipping goes through the bindable property, so bindings on SelectedState see each
        /// click: a button starting false becomes true, then false again.
        /// </summary>
        void Control_Clicked(object sender, System.EventArgs e)
        {
            SelectedState = !SelectedState;
        }
    }
}
