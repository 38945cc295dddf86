/*
 * Sizes and positions the quick links page's header and button cards from screen size, device
 * idiom and platform, and cross-fades a tall image header into a short header as the main scroll
 * view moves. The constructor loads the XAML, runs AdaptForIdiom once, then attaches a scroll
 * listener that drives the opacity of both headers. AdaptForIdiom sizes the two headers, which
 * share HeaderShadowHeight and the gradient styling in AdaptShadowGradient, and sets the wrap
 * layout, safe area and bottom spacer. Each button's icon, label and card are sized separately,
 * when their binding context changes, through Handle_BindingContextChanged.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

using Device = Xamarin.Forms.Device;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class QuickLinksPage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Shadow depth, 10 on Android and 12 elsewhere. It is added to the tall header height,
        /// used as the gradient height, shifts the small header gradient down and is taken off the
        /// fade distance in the scroll handler.
        /// </summary>
        public static readonly double HeaderShadowHeight = Device.RuntimePlatform.Equals("Android") ? 10 : 12;

		public QuickLinksPage ()
		{
			// Must run first, because every method below works on the named elements the XAML
			// creates.
			InitializeComponent ();

            AdaptForIdiom();

            // This was done in code because of complicated functionality
            scrollMain.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals(ScrollView.ScrollYProperty.PropertyName))
                {
                    // At the top, or in an overscroll bounce where ScrollY goes negative, the
                    // short header is hidden and the tall image fully shown, so a negative ratio
                    // never reaches the opacities.
                    if (scrollMain.ScrollY <= 0)
                    {
                        // Fix negative scrolling
                        shortHeader.Opacity = 0;
                        tallHeaderImage.Opacity = 1;
                    }
                    else
                    {
                        // Fade distance is the height difference of the headers less the shadow.
                        // Example: tall 300, short 60, Android shadow 10 gives 230, so ScrollY 115
                        // sets the short header to 0.5 and the image to 0.5.
                        double threshold = (tallHeader.Height - shortHeader.Height) - HeaderShadowHeight; // When do we start to show the short header?
                        shortHeader.Opacity = scrollMain.ScrollY / threshold;
                        // Reads the opacity just stored, so the two always sum to 1 while the
                        // short header is between 0 and 1.
                        tallHeaderImage.Opacity = 1 - shortHeader.Opacity;

                        // NOTE: This fixes a bug for some really fast scrollers where the gradient would
                        //       persist on the short header
                        smallHeaderGradient.IsVisible = shortHeader.Opacity < 1 ? false : true;
                    }
                }
            };
        }

        /// <summary>
        /// Runs once from the constructor. The header helpers run before the tall image bounds are
        /// set here, so these bounds, a height fixed as a share of screen height, replace the
        /// AutoSize height that AdaptHeaderContent gives the image.
        /// </summary>
        public void AdaptForIdiom()
        {
            // Header
            AdaptHeaderContent();
            AdaptSmallHeaderContent();
            AbsoluteLayout.SetLayoutBounds(tallHeaderImage, new Rectangle(0, 0, 1, CrossDisplay.ScreenHeight * ((double)(Device.Idiom == TargetIdiom.Tablet ? 0.1893 : 0.2324))));
            AbsoluteLayout.SetLayoutFlags(tallHeaderImage, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            // Buttons
            wrapLayout.Margin = new OnIdiomExtended<Thickness>()
            {
                Phone = new Thickness(15, 20 * SizingUtilities.HeightRatio),
                Tablet = new Thickness(120 * SizingUtilities.WidthRatio, 80 * SizingUtilities.HeightRatio)
            };

            // iPhone-specific
            CrossDisplay.AddSafeAreaPadding(this, false, true, false, false);
            // Leaves room of twice the tab bar height below the buttons so the last row can scroll
            // clear of the tab bar.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;
        }

        /// <summary>
        /// Adapts the button's icon to the screen
        /// </summary>
        private void AdaptButtonIcon(Image image)
        {
            // Always set the height and width of the image to a fraction of the screen
            double imageBounds = CrossDisplay.ScreenWidth * ((double)new OnIdiomExtended<double>()
            {
                Phone = 0.18832,
                Tablet = 0.09321,
                SmallPhone = 0.18096
            });
            // Square icon of absolute size, centred horizontally at a quarter of its parent's
            // height. Example: a 375 wide phone gives 375 × 0.18832 ≈ 70.6 per side.
            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, ((double)2/(double)8), imageBounds, imageBounds));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Adapts the button's label to the screen
        /// </summary>
        private void AdaptButtonLabel(Label label)
        {
            if (label == null)
            {
                // Null or blank labels are left as they are.
                return;
            }
            else if (string.IsNullOrWhiteSpace(label.Text))
            {
                return;
            }

            // We use the max screen coordinate
            double maxCoordinate = CrossDisplay.ScreenWidth * 1.334;

            // Update font size
            label.FontSize = ((double)new OnIdiomExtended<double>()
            {
                // Phones use fixed sizes, while tablets scale with maxCoordinate. Example: width
                // 768 gives 1024.5 and a font size of about 12.7.
                Phone = 14,
                Tablet = 0.01244 * maxCoordinate,
                SmallPhone = 11
            });

            // Adjust bounds
            double xBounds = 0.84;
            if(label.Text.Contains("\n"))
            {
                // xBounds is passed as the Y of the bounds; a label with a line break sits lower,
                // at 0.935 instead of 0.84, so both lines fit below the icon.
                xBounds = 0.935;
            }
            AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0.5, xBounds, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Adapts the card
        /// </summary>
        /// <param name="card"></param>
        private void AdaptCard(View card)
        {
            double safeMultiplier = (double)new OnIdiomExtended<double>()
            {
                Phone = 0.39733,
                Tablet = 0.17688,
                SmallPhone = 0.38125
            };
            
            // Card size follows screen width, with height 0.93288 of width. Example: a 375 wide
            // phone gives about 149 by 139.
            double imageWidth = CrossDisplay.ScreenWidth * safeMultiplier;
            double imageHeight = 0.93288 * imageWidth;

            card.WidthRequest = imageWidth;
            card.HeightRequest = imageHeight;
        }

        /// <summary>
        /// Adapt the content of the tall header
        /// </summary>
        private void AdaptHeaderContent()
        {
            // Shadow
            AdaptShadowGradient(headerGradient);

            // Wrapper
            tallHeader.HeightRequest = (double)new OnIdiomExtended<double>()
            {
                // The shadow height is added on top so the visible image area keeps its share of
                // the screen.
                Phone = (0.3559 * CrossDisplay.ScreenHeight) + HeaderShadowHeight,
                Tablet = (0.28 * CrossDisplay.ScreenHeight) + HeaderShadowHeight,
                SmallPhone = (0.32 * CrossDisplay.ScreenHeight) + HeaderShadowHeight,
            };
            AbsoluteLayout.SetLayoutBounds(tallHeader, new Rectangle(0, 0, 1, 1));
            // With All proportional and bounds 0,0,1,1 the wrapper fills its parent
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutFlags(tallHeader, AbsoluteLayoutFlags.All);

            // Image
            Image image = tallHeaderImage;
            image.Source = new OnIdiomExtended<ImageSource>()
            {
                Phone = ImageSource.FromFile("quickLinksHeader.png"),
                Tablet = ImageSource.FromFile("quickLinksHeaderWide.png")
            };
            AbsoluteLayout.SetLayoutBounds(tallHeaderImage, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(tallHeaderImage, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            // Label
            Label label = tallHeaderLabel;
            label.FontSize = (double)new OnIdiomExtended<double>()
            {
                Phone = 44,
                Tablet = 0.05239 * CrossDisplay.ScreenHeight,
                SmallPhone = 33,
            };

            double extraSpace = (double)new OnIdiomExtended<double>()
            {
                Phone = 0.24,
                Tablet = 0.1896,
                SmallPhone = 0.21,
            };

            // Y is an absolute offset, a share of screen height, while only X is proportional,
            // centring the title.
            AbsoluteLayout.SetLayoutBounds(tallHeaderLabel, new Rectangle(0.5, extraSpace * CrossDisplay.ScreenHeight, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(tallHeaderLabel, AbsoluteLayoutFlags.XProportional);
        }

        /// <summary>
        /// Adapts the shadow gradient to the current platform
        /// </summary>
        private void AdaptShadowGradient(Calvovo.Mobile.IServices.Common.Views.Controls.SimpleLinearGradientBox gradient)
        {
            // Only Android and iOS get a start colour; any other platform keeps the gradient's
            // current colour and opacity.
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    gradient.StartColor = Colors.CalvovoSkyLight5;
                    gradient.Opacity = .4;
                    break;
                case "iOS":
                    gradient.StartColor = Color.FromHex("#BDC3DAE7");
                    break;
            }

            // Pinned to the bottom of its parent at full width, with an absolute height equal to
            // the shadow height.
            AbsoluteLayout.SetLayoutBounds(gradient, new Rectangle(0, 1, 1, HeaderShadowHeight));
            AbsoluteLayout.SetLayoutFlags(gradient, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Adapts the content of the small header
        /// </summary>
        private void AdaptSmallHeaderContent()
        {
            double headerHeight = (double) new OnIdiomExtended<double>()
            {
                Phone = 60,
                Tablet = 82,
                SmallPhone = 60
            };
            AbsoluteLayout.SetLayoutBounds(shortHeader, new Rectangle(0, 0, 1, headerHeight));
            AbsoluteLayout.SetLayoutFlags(shortHeader, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            // Adjust the font size
            smallHeaderLabel.FontSize = (double) new OnIdiomExtended<double>()
            {
                Phone = 25,
                Tablet = .0262 * CrossDisplay.ScreenHeight,
                SmallPhone = 25
            };

            // Adjust the shadow
            AdaptShadowGradient(smallHeaderGradient);
            // Shifts the small header's shadow down by its own height.
            smallHeaderGradient.TranslationY = HeaderShadowHeight;
        }

        /// <summary>
        ///  Fired when any UI elements are about to be bound.
        ///  This function will apply resizing to the elements
        /// </summary>
        private void Handle_BindingContextChanged(object sender, System.EventArgs e)
        {
            if (sender == null)
            {
                // Otherwise the sender is sized by type; Image and Label must be tested before
                // View, since both are Views and would otherwise be sized as cards.
                return;
            }
            else if (sender is Image)
            {
                AdaptButtonIcon(sender as Image);
            }
            else if (sender is Label)
            {
                AdaptButtonLabel(sender as Label);
            }
            else if (sender is View)
            {
                AdaptCard(sender as View);
            }
        }
	}
}
