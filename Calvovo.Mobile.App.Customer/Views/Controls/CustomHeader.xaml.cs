/*
 * Builds the page header strip: an absolute layout holding the XAML-declared right button and
 * shadow gradient, with bindable properties for commands, icons and texts. The constructor binds
 * the back command to the binding context's NavigateBackCommand, loads the XAML, then places and
 * styles the parts for the current device. RightHeaderButton takes its height from HeaderHeight,
 * and HeaderShadowHeight both sizes the gradient and shifts it.
 */
using System.Windows.Input;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.ViewModels;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class CustomHeader : AbsoluteLayout, IAdaptForIdiom
    {
        public static readonly BindableProperty
            BackCommandProperty = BindableProperty.Create(
                nameof(BackCommand), typeof(ICommand), typeof(CustomHeader)),
            CommandProperty = BindableProperty.Create(
                nameof(Command), typeof(ICommand), typeof(CustomHeader)),
                                    CommandParameterProperty = BindableProperty.Create(
                                                    nameof(CommandParameter), typeof(object), typeof(CustomHeader)),
            RightHeaderButtonIconProperty = BindableProperty.Create(
                nameof(RightHeaderButtonIcon), typeof(ImageSource), typeof(CustomHeader)),
            BackHeaderButtonIconProperty = BindableProperty.Create(
                nameof(BackHeaderButtonIcon), typeof(ImageSource), typeof(CustomHeader)),
                                    RightButtonTextProperty = BindableProperty.Create(
                                                    nameof(RightButtonText), typeof(string), typeof(RightHeaderButton), string.Empty),
            ShowBackButtonProperty = BindableProperty.Create(
                nameof(ShowBackButton), typeof(bool), typeof(CustomHeader), true),
            TextProperty = BindableProperty.Create(
                nameof(Text), typeof(string), typeof(CustomHeader));

        /// <summary>
        /// The cast picks the value for the running device: 60 on phones of either size, 66 on a
        /// small tablet and 82 on a tablet.
        /// </summary>
        public static readonly double HeaderHeight = (double)new OnIdiomExtended<double>
        {
            SmallPhone = 60,
            Phone = 60,
            SmallTablet = 66,
            Tablet = 82
        };

        public static readonly double HeaderShadowHeight = Device.RuntimePlatform.Equals(Device.Android) ? 16 : 20;

        /// <summary>
        /// Side margins of content under the header, as the tab pages use them: 26.5 on a phone,
        /// scaled by the screen width.
        /// </summary>
        public static readonly Thickness CommonHorizontalMargin = BenefitsPage.CommonHorizontalMargin;

        /// <summary>
        /// Margin of a back button placed in a page's own header: the common side margin on the
        /// left.
        /// </summary>
        public static readonly Thickness customHeaderDestopMargins = new Thickness(CommonHorizontalMargin.Left, 0, 0, 0);

        public CustomHeader()
        {
            // Set before InitializeComponent, so the binding exists from the start. Its path
            // resolves against the inherited BindingContext, so any context exposing
            // NavigateBackCommand supplies the back command without extra markup.
            this.SetBinding(CustomHeader.BackCommandProperty,
                new Binding(nameof(PageViewModelBase.NavigateBackCommand)));

            InitializeComponent();

            // Must follow InitializeComponent, because AdaptForIdiom works on rightHeaderButton
            // and headerGradient, which the XAML load creates.
            AdaptForIdiom();
        }

        public ICommand BackCommand
        {
            get { return (ICommand)this.GetValue(BackCommandProperty); }
            set { this.SetValue(BackCommandProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        public bool ShowBackButton
        {
            get { return (bool)this.GetValue(ShowBackButtonProperty); }
            set { this.SetValue(ShowBackButtonProperty, value); }
        }

        public ImageSource RightHeaderButtonIcon
        {
            get { return (ImageSource)this.GetValue(RightHeaderButtonIconProperty); }
            set { this.SetValue(RightHeaderButtonIconProperty, value); }
        }

        public ImageSource BackHeaderButtonIcon
        {
            get { return (ImageSource)this.GetValue(BackHeaderButtonIconProperty); }
            set { this.SetValue(BackHeaderButtonIconProperty, value); }
        }

        public string RightButtonText
        {
            get { return (string)this.GetValue(RightButtonTextProperty); }
            set { this.SetValue(RightButtonTextProperty, value); }
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public void AdaptForIdiom()
        {
            // Proportional position (1, 0) with auto size pins the button to the top-right corner,
            // because an X of 1 lines up the child's right edge with the layout's right edge.
            AbsoluteLayout.SetLayoutBounds(rightHeaderButton, new Rectangle(1, 0,
                        AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            AbsoluteLayout.SetLayoutFlags(rightHeaderButton, AbsoluteLayoutFlags.PositionProportional);

            AdaptShadowGradient(headerGradient);

            // The layout bounds put the strip flush with the header's bottom edge, and shifting it
            // down by its own height moves it fully below the header. On Android, for example, it
            // moves 16 units down.
            headerGradient.TranslationY = HeaderShadowHeight;
        }

        private void AdaptShadowGradient(Calvovo.Mobile.IServices.Common.Views.Controls.SimpleLinearGradientBox gradient)
        {
            // Only Android and iOS get their own start colour, so other platforms keep what the
            // XAML set. Android also lowers the whole box's opacity to 0.2, while iOS sets only a
            // fixed colour.
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    gradient.StartColor = Colors.CalvovoSkyLight5;
                    gradient.Opacity = 0.2;
                    break;
                case "iOS":
                    gradient.StartColor = Color.FromHex("#33C3DAE7");
                    break;
            }

            // Position and width are proportional and height is absolute, so the strip spans the
            // full width, sits at the bottom (Y = 1) and is HeaderShadowHeight tall.
            AbsoluteLayout.SetLayoutBounds(gradient, new Rectangle(0, 1, 1, HeaderShadowHeight));
            AbsoluteLayout.SetLayoutFlags(gradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
        }
    }
}
