/*
 * Builds a button, sized to PrimaryNavigationPage.TabBarHeight, whose enabled state follows a
 * bound ICommand and whose selection is shown by fading stacked images and two side gradients.
 * Replacing Command unhooks the old command's CanExecuteChanged in OnPropertyChanging and hooks
 * the new one in OnCommandChanged. OnCommandChanged also copies CanExecute into IsEnabled at once,
 * and a new CommandParameter re-evaluates it. When enabled, Handle_Tapped toggles IsSelected if
 * SelectOnTap is on, then raises Tapped, and any IsSelected change runs the fades. AdaptForIdiom
 * sizes and places the parts once, from the constructor.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class NavBarButton : AbsoluteLayout, IAdaptForIdiom
    {
        public NavBarButton()
        {
            InitializeComponent();

            // AdaptForIdiom positions image, imageSelected, both gradients and textLabel, all
            // created by InitializeComponent, so it must come second.
            AdaptForIdiom();
        }

        /// <summary>
        /// The change callback only subscribes to the new command. Unsubscribing the old one
        /// happens earlier, in OnPropertyChanging, while Command still returns the old value.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(NavBarButton), null, propertyChanged: (bindable, oldValue, newValue) => ((NavBarButton)bindable).OnCommandChanged());
        /// <summary>
        /// A new parameter can change what CanExecute returns, so IsEnabled is recomputed through
        /// the same handler the command's event uses.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(NavBarButton), null, propertyChanged: (bindable, oldvalue, newvalue) => ((NavBarButton)bindable).CommandCanExecuteChanged(bindable, EventArgs.Empty));
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create("IconSource", typeof(ImageSource), typeof(NavBarButton));
        /// <summary>
        /// The callback awaits the fades, but the property system does not wait for it. The value
        /// is already stored when SetValue returns, and the animations finish afterwards.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(NavBarButton), false, propertyChanged: async (bindable, oldvalue, newvalue) => await ((NavBarButton)bindable).OnIsSelectedChanged());
        public static readonly BindableProperty SelectedIconSourceProperty = BindableProperty.Create("SelectedIconSource", typeof(ImageSource), typeof(NavBarButton));
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(NavBarButton));

        /// <summary>
        /// The event starts with an empty handler, so it is never null, even with no subscribers.
        /// </summary>
        public event EventHandler Tapped = (e, a) => { };

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set
            {
                //Wrap this in an IsEnabled check because we only ever want to set this using user gestures, and not programmatically.
                if (!IsEnabled)
                    return;

                // Only this CLR setter carries the IsEnabled guard. XAML bindings and direct
                // SetValue calls write IsSelectedProperty without passing through it.
                SetValue(IsSelectedProperty, value);
            }
        }

        public ImageSource SelectedIconSource
        {
            get { return (ImageSource)GetValue(SelectedIconSourceProperty); }
            set { SetValue(SelectedIconSourceProperty, value); }
        }

        /// <summary>
        /// This is a plain CLR property, not bindable, so XAML can set it as a literal but cannot
        /// bind it. It defaults to false, so taps leave IsSelected alone unless it is turned on.
        /// </summary>
        public bool SelectOnTap { get; set; }
        
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected override void OnPropertyChanging(string propertyName = null)
        {
            // This runs before the new Command is stored, so the getter still returns the old
            // command. Removing the handler here stops a replaced command from changing this
            // button's IsEnabled.
            if (propertyName == CommandProperty.PropertyName)
            {
                if (Command != null)
                    Command.CanExecuteChanged -= CommandCanExecuteChanged;
            }

            base.OnPropertyChanging(propertyName);
        }

        #region Bindable Property Functions

        void CommandCanExecuteChanged(object sender, EventArgs eventArgs)
        {
            // With no Command, IsEnabled keeps whatever value it already has.
            if (Command != null)
                IsEnabled = Command.CanExecute(CommandParameter);
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            // Taps while disabled are dropped. The rest is marshalled onto the main thread because
            // changing IsSelected starts UI animations.
            if (IsEnabled)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The toggle comes before Tapped, so handlers already see the new IsSelected.
                    // If the button is disabled between the tap and the dispatched call, the
                    // setter's guard ignores the toggle but Tapped still fires.
                    if (SelectOnTap)
                        IsSelected = !IsSelected;

                    Tapped?.Invoke(sender, e);
                });
            }
        }

        void OnCommandChanged()
        {
            if (Command != null)
            {
                // Subscribe first, then call the handler once, so IsEnabled matches the new
                // command immediately rather than on its first CanExecuteChanged.
                Command.CanExecuteChanged += CommandCanExecuteChanged;

                CommandCanExecuteChanged(this, EventArgs.Empty);
            }
        }

        Task OnIsSelectedChanged()
        {
            // All four fades start together, and the returned task ends with the last one.
            // Selecting fades both gradients to 0.75, imageSelected to 1 and image to 0;
            // deselecting reverses this, so the two images cross-fade in place.
            return Task.WhenAll(
                leftGradient.FadeTo(IsSelected ? 0.75 : 0),
                rightGradient.FadeTo(IsSelected ? 0.75 : 0),
                imageSelected.FadeTo(IsSelected ? 1 : 0),
                image.FadeTo(IsSelected ? 0 : 1)
            );
        }

        #endregion

        public void AdaptForIdiom()
        {
            // HeightRequest is set first because the text label's height at the end of this method
            // is computed from it.
            HeightRequest = PrimaryNavigationPage.TabBarHeight;
            WidthRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 62.42,
                Phone = 68,
                SmallTablet = 77.71,
                Tablet = 104.17
            };

            var imageSize = new OnIdiomExtended<double>
            {
                SmallPhone = 23.42,
                Phone = 25,
                SmallTablet = 28.74,
                Tablet = 38.30
            };
            var imageY = new OnIdiomExtended<double>
            {
                SmallPhone = 12.6,
                Phone = 11,
                SmallTablet = 12.6,
                Tablet = 16.90
            };
            // Both images get identical bounds, centred horizontally by the proportional X of 0.5.
            // The selected and normal icons therefore occupy one spot, and the fade swaps them.
            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, imageY, imageSize, imageSize));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.XProportional);
            AbsoluteLayout.SetLayoutBounds(imageSelected, new Rectangle(0.5, imageY, imageSize, imageSize));
            AbsoluteLayout.SetLayoutFlags(imageSelected, AbsoluteLayoutFlags.XProportional);

            var gradientWidth = new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 15,
                Tablet = 15
            };
            AbsoluteLayout.SetLayoutBounds(leftGradient, new Rectangle(0, 0, gradientWidth, 1));
            AbsoluteLayout.SetLayoutFlags(leftGradient, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);
            AbsoluteLayout.SetLayoutBounds(rightGradient, new Rectangle(1, 0, gradientWidth, 1));
            AbsoluteLayout.SetLayoutFlags(rightGradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);

            // The left gradient sits at x 0 and the right at proportional x 1, flush with the
            // right edge. Shifting each by its own width, 15 in each listed idiom, moves both just
            // outside the button, one per side, at full height.
            leftGradient.TranslationX = -gradientWidth;
            rightGradient.TranslationX = gradientWidth;

            textLabel.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 9.0,
                Phone = 11,
                SmallTablet = 12.0,
                Tablet = 15
            };
            var textY = new OnIdiomExtended<double>
            {
                SmallPhone = 38.90,
                Phone = 39,
                SmallTablet = 44.80,
                Tablet = 59.70
            };
            // The label spans the full width and runs from textY to the bottom. Example with the
            // Phone values and a TabBarHeight of 56: height 56 - 39 = 17.
            AbsoluteLayout.SetLayoutBounds(textLabel, new Rectangle(0, textY, 1, HeightRequest - textY));
            AbsoluteLayout.SetLayoutFlags(textLabel, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.XProportional);
        }
    }
}
