/*
 * Lays out the benefits page with absolute positions computed per device class, and fades between
 * a large header and a compact one as the list scrolls. The constructor loads the XAML and runs
 * AdaptForIdiom. It then subscribes to the list view's HeaderPixelsNotVisibleY changes to
 * cross-fade headerImage and smallHeader, and it clears each selection. AdaptForIdiom positions
 * the large header (AdaptHeaderContent) and the compact header (AdaptSmallHeaderContent). Both
 * style a shadow strip through AdaptShadowGradient using the shared HeaderShadowHeight.
 * AdaptForIdiom then overrides some bounds and adds safe-area and tab-bar spacing.
 * Handle_Refreshing ends any refresh immediately.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class BenefitsPage: ContentPage, IAdaptForIdiom
	{	
		#region --DESIGN UI--
		public static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double>() 
		{
			SmallPhone = 25.75,
			Phone = 26.5,
			SmallTablet = SizingUtilities.DesignWidth * (0.21),
			Tablet = SizingUtilities.DesignWidth * (0.21),
		};
		/// <summary>
		/// Only the horizontal sides get the margin, scaled by WidthRatio; Left and Right are
		/// equal, so HorizontalThickness is twice Left.
		/// </summary>
		public static readonly Thickness CommonHorizontalMargin =  new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

		/// <summary>
		/// Compares against the literal "Android", giving 10 there and 12 on every other platform;
		/// this height feeds the header container, the gradient strips and the fade range.
		/// </summary>
		public static readonly double HeaderShadowHeight = (Device.RuntimePlatform.Equals("Android")) ? 10 : 12;
		#endregion

		#region --CONSTRUCTORS--
		public BenefitsPage()
		{
			InitializeComponent();
			AdaptForIdiom();

			benefitsListView.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
			{
				if(e.PropertyName.Equals(CustomListView.HeaderPixelsNotVisibleYProperty.PropertyName))
				{
					if (benefitsListView.HeaderPixelsNotVisibleY <= 0)
					{
						smallHeader.Opacity = 0;
						headerImage.Opacity = 1;
					}
					else
					{
						// The fade range is the header height left after removing the compact
						// header and the shadow. For example, with a 249 container, a 60 small
						// header and a 12 shadow, the range is 177. At 88.5 hidden pixels the
						// opacity is 0.5, and the image is 0.5 too. Xamarin.Forms clamps Opacity
						// to 0–1, so past the range the compact header stays fully opaque.
						var adjustedMaxHeight = headerContainer.Height - smallHeader.Height - HeaderShadowHeight;
						smallHeader.Opacity = benefitsListView.HeaderPixelsNotVisibleY / adjustedMaxHeight;
						headerImage.Opacity = 1 - smallHeader.Opacity;
						// The compact header's shadow shows only once it is fully opaque.
						smallHeaderGradient.IsVisible = smallHeader.Opacity >= 1;
					}
				}
			};

			benefitsListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) => 
			{
				if(e.SelectedItem != null){
					// Clearing the selection fires ItemSelected again with null, which the check
					// above ignores. This stops the handler from looping and lets the same row be
					// tapped again.
					if (sender is ListView listView) listView.SelectedItem = null;
				}
			};
		}

		public void AdaptForIdiom()
		{
			AdaptHeaderContent();
			AdaptSmallHeaderContent();

			// The list fills the entire absolute layout, since all four bounds are proportional.
			AbsoluteLayout.SetLayoutBounds(benefitsListView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(benefitsListView, AbsoluteLayoutFlags.All);

			var headerImageHeight = new OnIdiomExtended<double>()
			{
				SmallPhone = 114,
				Phone = 155,
				SmallTablet = 189.65,
				Tablet = 253,
			};
			// This replaces the AutoSize height set in AdaptHeaderContent, which runs earlier, so
			// the fixed per-idiom height is what takes effect.
			AbsoluteLayout.SetLayoutBounds(headerImage, new Rectangle(0, 0, 1, headerImageHeight));
			AbsoluteLayout.SetLayoutFlags(headerImage, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);

			// Absolute bounds: x equals the left margin, y is 3% of screen height, and the width
			// is the screen width minus both margins (375 − 2 × 26.5 = 322 on a 375-wide phone
			// with WidthRatio 1).
			var messageLabelBounds = new Rectangle(CommonHorizontalMargin.Left, 0.03 * CrossDisplay.ScreenHeight, CrossDisplay.ScreenWidth - CommonHorizontalMargin.HorizontalThickness, AbsoluteLayout.AutoSize);
			AbsoluteLayout.SetLayoutBounds(messageLabel, messageLabelBounds);
			AbsoluteLayout.SetLayoutFlags(messageLabel, AbsoluteLayoutFlags.None);

			CrossDisplay.AddSafeAreaPadding(this, top: true, left: true, right: true, bottom: true);
			CrossDisplay.AddTabBarMargin(Content);
		}

		void AdaptHeaderContent()
		{
			AdaptShadowGradient(headerGradient);

			var headerContainerHeight = new OnIdiomExtended<double>() 
			{
				SmallPhone = 182 + HeaderShadowHeight,
				Phone = 237 + HeaderShadowHeight,
				SmallTablet = 285 + HeaderShadowHeight,
				Tablet = 380 + HeaderShadowHeight
			};
			// The shadow height is added to each design height, so the gradient anchored at the
			// container's bottom edge fits below the header content.
			headerContainer.HeightRequest = headerContainerHeight; 
			AbsoluteLayout.SetLayoutBounds(headerContainer, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(headerContainer, AbsoluteLayoutFlags.All);

			headerImage.Source = new OnIdiomExtended<ImageSource>()
			{
				Phone = "benefitsHeader.png",
				Tablet = "benefitsHeaderWide.png"
			};
			AbsoluteLayout.SetLayoutBounds(headerImage, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(headerImage, AbsoluteLayoutFlags.WidthProportional);

			headerLabel.FontSize = new OnIdiomExtended<double>()
			{
				SmallPhone = 33,
				Phone = 44,
				SmallTablet = 52,
				Tablet = 70,
			};
			var headerLabelLeftOffset = CommonHorizontalMargin.Left;
			var headerLabelTopOffset = new OnIdiomExtended<double>()
			{
				SmallPhone = 121,
				Phone = 159,
				SmallTablet = 190,
				Tablet = 253,
			};
			AbsoluteLayout.SetLayoutBounds(headerLabel, new Rectangle(headerLabelLeftOffset, headerLabelTopOffset, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(headerLabel, AbsoluteLayoutFlags.None);

			var buttonWidthHeight = new OnIdiomExtended<double>()
			{
				SmallPhone = 34,
				Phone = 44,
				SmallTablet = 54,
				Tablet = 72,
			};
			// Right-aligns the button so its right gap equals the left margin. For example, 375 −
			// 26.5 − 44 = 304.5 for a phone.
			var buttonLeftOffset = CrossDisplay.ScreenWidth - headerLabelLeftOffset - buttonWidthHeight; 
			var buttonTopOffset = new OnIdiomExtended<double>()
			{
				SmallPhone = 118.9,
				Phone = 156.5,
				SmallTablet = 186.9,
				Tablet = 249.4,
			};
			AbsoluteLayout.SetLayoutBounds(newButton, new Rectangle(buttonLeftOffset, buttonTopOffset, buttonWidthHeight, buttonWidthHeight));
			AbsoluteLayout.SetLayoutFlags(newButton, AbsoluteLayoutFlags.None);

			newLabel.FontSize = new OnIdiomExtended<double>()
			{
				SmallPhone = 8,
				Phone = 12,
				SmallTablet = 13.5,
				Tablet = 18,
			};
			// Places the caption just under the button: Phone gives 156.5 + 44 + 4 = 204.5.
			var newLabelTopOffset = buttonTopOffset + buttonWidthHeight + new OnIdiomExtended<double>()
			{
				SmallPhone = 3,
				Phone = 4,
				SmallTablet = 4.5,
				Tablet = 6,
			};
			// The caption shares the button's left offset and width, so it sits in the same
			// column.
			AbsoluteLayout.SetLayoutBounds(newLabel, new Rectangle(buttonLeftOffset, newLabelTopOffset, buttonWidthHeight, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(newLabel, AbsoluteLayoutFlags.None);

			var headerLineHeight = new OnIdiomExtended<double>()
			{
				SmallPhone = 53.59,
				Phone = 69,
				SmallTablet = 83.88,
				Tablet = 111.89,
			};
			// The 2-unit-wide divider sits a fixed distance left of the button and starts slightly
			// above it.
			var headerLineLeftOffset = buttonLeftOffset - new OnIdiomExtended<double>()
			{
				SmallPhone = 18.3,
				Phone = 23.5,
				SmallTablet = 28.575,
				Tablet = 38.1,
			};
			var headerLineTopOffset = buttonTopOffset - new OnIdiomExtended<double>()
			{
				SmallPhone = 1.5,
				Phone = 2,
				SmallTablet = 2.4,
				Tablet = 3.25,
			};
			AbsoluteLayout.SetLayoutBounds(headerLine, new Rectangle(headerLineLeftOffset, headerLineTopOffset, 2, headerLineHeight));
			AbsoluteLayout.SetLayoutFlags(headerLine, AbsoluteLayoutFlags.None);

			// X = 1 and Y = 0 in proportional mode pin the auto-sized search button to the
			// top-right corner.
			AbsoluteLayout.SetLayoutBounds(searchButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(searchButton, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.XProportional);
		}

		void AdaptShadowGradient(SimpleLinearGradientBox gradient)
		{
			// Only Android and iOS change the gradient colour; any other platform keeps the colour
			// set in XAML.
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
					gradient.StartColor = Colors.CalvovoSkyLight5;
					gradient.Opacity = 0.4;
					break;
				case Device.iOS:
					gradient.StartColor = Color.FromHex("#BDC3DAE7");
					break;
			}

			// Y = 1 proportional anchors the strip to the bottom edge of its parent, and its
			// height is HeaderShadowHeight.
			AbsoluteLayout.SetLayoutBounds(gradient, new Rectangle(0, 1, 1, HeaderShadowHeight));
			AbsoluteLayout.SetLayoutFlags(gradient, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);
		}

		void AdaptSmallHeaderContent()
		{
			var smallHeaderWidthHeight = CustomHeader.HeaderHeight;
			AbsoluteLayout.SetLayoutBounds(smallHeader, new Rectangle(0, 0, 1, smallHeaderWidthHeight));
			AbsoluteLayout.SetLayoutFlags(smallHeader, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);

			// The compact header's button is 71.25% of the header height and square.
			double smallButtonWidthHeight = 0.7125 * smallHeaderWidthHeight;
			var smallHeaderNewButtonLeftOffset = new OnIdiomExtended<double>()
			{
				SmallPhone = CommonHorizontalMargin.Left,
				Phone = CommonHorizontalMargin.Left,
				SmallTablet = 21.5,
				Tablet = 42,
			};
			// X is absolute per idiom, and Y = 0.5 proportional centres the button vertically in
			// the compact header.
			AbsoluteLayout.SetLayoutBounds(smallHeaderNewButton, new Rectangle(smallHeaderNewButtonLeftOffset, 0.5, smallButtonWidthHeight, smallButtonWidthHeight));
			AbsoluteLayout.SetLayoutFlags(smallHeaderNewButton, AbsoluteLayoutFlags.YProportional);

			// Unlike the large header label, this font size is scaled by WidthRatio.
			smallHeaderLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>()
			{
				SmallPhone = 25,
				Phone = 25,
				SmallTablet = 27,
				Tablet = 35,
			};

			AdaptShadowGradient(smallHeaderGradient);
			// Shifts the strip down by its own height, so it hangs just below the compact header
			// instead of overlapping it.
			smallHeaderGradient.TranslationY = HeaderShadowHeight;
		}

		void Handle_Refreshing(object sender, EventArgs e)
		{
			// No data is reloaded here; setting IsRefreshing to false stops the pull-to-refresh
			// indicator at once.
			benefitsListView.IsRefreshing = false;
		}
		#endregion
	}
}
