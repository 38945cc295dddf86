/*
 * Sizes and positions every part of the payments page for the running device class, and wires the
 * page's list behaviour. The constructor runs AdaptForIdiom, which calls one helper per region
 * (large header, small header, direct deposit bar, most-recent payment). Each helper picks a
 * per-idiom design value, often scales it by SizingUtilities.WidthRatio, and writes AbsoluteLayout
 * bounds and flags or font sizes. After layout, the page adds safe-area and tab-bar padding. At
 * runtime, list scrolling crossfades the large header image into a compact header, and a tapped
 * row is deselected straight away.
 */
using System;

using Xamarin.Forms;
using Prism.Unity;
using Microsoft.Practices.Unity;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class MyPaymentsPage : ContentPage, Abstractions.IAdaptForIdiom
	{
		public static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double> ()
		{
			SmallPhone = 25.75,
			Phone = 20.75,
			SmallTablet = 125.25,
			Tablet = 167
		};
		/// <summary>
		/// Static, so it is computed once per process; for example, on Phone the horizontal margin
		/// is 20.75 × WidthRatio on each side.
		/// </summary>
		public static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);
		/// <summary>
		/// Height of both shadow gradients: 10 on Android, 12 on every other platform.
		/// </summary>
		private readonly double HeaderShadowHeight = Device.RuntimePlatform.Equals("Android") ? 10 : 12;
		/// <summary>
		/// Not scaled by WidthRatio; it is used as an absolute Y for the sub-header, the header
		/// gradient and the no-payments label, which lines all three up at the same offset.
		/// </summary>
		private readonly double PrimaryHeaderDesignHeight = new OnIdiomExtended<double>() { SmallPhone = 181.7, Phone = 237.4, SmallTablet = 291.525, Tablet = 388.7 };

		public MyPaymentsPage ()
		{
			// Must run before AdaptForIdiom, because the adapt methods use the named controls it
			// creates.
			InitializeComponent ();
			AdaptForIdiom ();
			// The footer is two tab bars tall so the last list rows can scroll clear of the tab
			// bar.
			footerContainer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

			// Scroll show/hide header (small header - show after listview hidddes )
			paymentsListView.PropertyChanged += (sender, e) => {
				// Ignores all other property changes on the list.
				if (e.PropertyName.Equals (CustomListView.HeaderPixelsNotVisibleYProperty.PropertyName)) {
					// At the top, or when overscrolled past it, the full image shows and the
					// compact header is hidden.
					if (paymentsListView.HeaderPixelsNotVisibleY <= 0) {
						smallHeader.Opacity = 0;
						headerImage.Opacity = 1;
					} else {
						// Scroll distance over which the compact header fades in. For example,
						// with a 300 header, a 60 small header and a 40 sub-header this is 200, so
						// scrolling 100 gives small header opacity 0.5 and image opacity 0.5; at
						// 200 or more the gradient appears.
						double maxHomeHeaderPixelsNotVisible = headerContainer.Height - smallHeader.Height - subHeaderContainer.Height;

						// set header opacity percentage based on list position
						smallHeader.Opacity = paymentsListView.HeaderPixelsNotVisibleY / (maxHomeHeaderPixelsNotVisible);
						// show header image if small header isn't fully visible
						headerImage.Opacity = 1 - smallHeader.Opacity;
						// show shadow gradient once small header is fully visible
						smallHeaderGradient.IsVisible = smallHeader.Opacity >= 1;
					}
				}
			};

			// Deselect list items once they are tapped
			paymentsListView.ItemSelected += (sender, e) => {
				// Setting SelectedItem to null below raises ItemSelected again with a null item;
				// returning here stops that second event from looping.
				if (e.SelectedItem == null) {
					return;  // don't do anything if we just de-selected the row.
				}

				// Deselect (unhighlight) the list item when they come back
				var listView = sender as ListView;
				if (listView != null) {
					listView.SelectedItem = null;
				}
			};
		}

		/// <summary>
		/// Also called by the constructor; the order matters because the safe-area padding is
		/// applied only after every region has its bounds.
		/// </summary>
		public void AdaptForIdiom()
		{
			AdaptHeaderContent ();
			AdaptSmallHeaderContent ();
			AdaptDirectDepositContent ();
			AdaptMostRecentContent ();

			// Payments List View
			AbsoluteLayout.SetLayoutBounds (paymentsListView, new Rectangle (0, 0, 1, 1));
			// Need to manually add AbsoluteLayoutFlags.All - binary or means you expect all of these flags after you enter the numeric equivalent
			AbsoluteLayout.SetLayoutFlags (paymentsListView, AbsoluteLayoutFlags.All);

			// Define New AbsoluteLayout Positions & Dimensions
			AbsoluteLayout.SetLayoutBounds (searchButton, new Rectangle (1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			// Proportional X of 1 pins the auto-sized search button to the right edge at the top.
			AbsoluteLayout.SetLayoutFlags (searchButton, AbsoluteLayoutFlags.PositionProportional);

			// Adjust for Safe Area after setting the new positions/dimensions
			CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);

			// Adjust for TabBar after Safe Area for SafeAreaPadding, which won't allow for Thickness = 0
			var padding = Padding;
			// Thickness is a struct, so it is copied, changed and assigned back; the tab bar
			// height is added on top of whatever bottom inset the safe-area call set.
			padding.Bottom += PrimaryNavigationPage.TabBarHeight;
			Padding = padding;
		}

		/// <summary>
		/// The container is pinned to the bottom (proportional Y 1), spans the full width and is as
		/// tall as the button's requested height, in absolute units.
		/// </summary>
		void AdaptDirectDepositContent ()
		{
			// get device-specific measurements & values
			double directDepositButtonHeight = directDepositButton.HeightRequest;

			// new position/dimensions
			AbsoluteLayout.SetLayoutBounds (directDepositContainer, new Rectangle (0, 1, 1, directDepositButtonHeight));
			AbsoluteLayout.SetLayoutFlags (directDepositContainer, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			// get device-specific measurements & values
			double directDepositChevronImageWidthAndHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () { SmallPhone = 8.08, Phone = 8.08, SmallTablet = 10.535, Tablet = 12.04 };
			double directDepositChevronImageRightMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () { SmallPhone = 19.2, Phone = 19.2, SmallTablet = 25.0075, Tablet = 28.58 };
			// On Phone the chevron sits at X 327.6 × WidthRatio; Y 0.5 is proportional, which
			// centres it vertically in the bar.
			double directDepositChevronImageX = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () { SmallPhone = 284.6, Phone = 327.6, SmallTablet = 630.0875, Tablet = 720.1 };

			// new position/dimensions
			AbsoluteLayout.SetLayoutBounds (directDepositChevronImage, new Rectangle (directDepositChevronImageX, 0.5, directDepositChevronImageWidthAndHeight, directDepositChevronImageRightMargin));
			AbsoluteLayout.SetLayoutFlags (directDepositChevronImage, AbsoluteLayoutFlags.YProportional);
		}

		void AdaptHeaderContent()
		{
			// get device-specific measurements & values
			double headerImageHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				// The image height scales with screen width, so the header keeps its design
				// aspect.
				SmallPhone = 124.7,
				Phone = 170,
				SmallTablet = 239.25,
				Tablet = 319
			};
	
			// new position/dimensions
			AbsoluteLayout.SetLayoutBounds(headerContainer, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (headerContainer, AbsoluteLayoutFlags.WidthProportional);
	
			// *** apply image source first because these properties rely on image's ratio to calculate themselves properly
			headerImage.Source = new OnIdiomExtended<ImageSource> () {
				Phone = ImageSource.FromFile ("myPaymentsHeader.png"), 
				Tablet = ImageSource.FromFile ("myPaymentsHeaderWide.png")
			};
			// The image is pinned at the top, spans the full width and uses the scaled height
			// above.
			AbsoluteLayout.SetLayoutBounds (headerImage, new Rectangle (0, 0, 1, headerImageHeight));
			AbsoluteLayout.SetLayoutFlags (headerImage, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
	
			// Header font sizes are not multiplied by WidthRatio, unlike the most-recent
			// section's.
			headerLabel.FontSize = new OnIdiomExtended<double> () {
				SmallPhone = 33,
				Phone = 44,
				SmallTablet = 52.5,
				Tablet = 70
			};
			OnIdiomExtended<double> headerLabelY = new OnIdiomExtended<double> () {
				SmallPhone = 120.8,
				Phone = 159,
				SmallTablet = 190.05,
				Tablet = 253.4
			};
			// Proportional X 0.5 centres the label horizontally; Y is an absolute design value.
			AbsoluteLayout.SetLayoutBounds (headerLabel, new Rectangle (0.5, headerLabelY, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (headerLabel, AbsoluteLayoutFlags.XProportional);
	
			double headerMarginRatio = 1.156626506;
			// On Phone this is 1.156626506 × 8.3 ≈ 9.6; on Tablet it is about 11.8. Only Phone and
			// Tablet are set here.
			double headerMargin = headerMarginRatio * (double)new OnIdiomExtended<double> () {
				Phone = 8.3,
				Tablet = 10.2
			};
	
			// Only bottom padding, giving space under the sub-header text.
			subHeaderContainer.Padding = new Thickness (0, 0, 0, headerMargin);
			AbsoluteLayout.SetLayoutBounds (subHeaderContainer, new Rectangle (0.5, PrimaryHeaderDesignHeight, 1, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (subHeaderContainer, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
	
			// Adjust gradient under sub header
			AdaptShadowGradient (headerGradient, PrimaryHeaderDesignHeight);
	
			OnIdiomExtended<double> noPaymentsLabelMargin = new OnIdiomExtended<double> () {
				SmallPhone = 32.6,
				Phone = 33.6,
				SmallTablet = 31.575,
				Tablet = 42.1
			};
			noPaymentsLabel.Margin = new Thickness(0, noPaymentsLabelMargin, 0, 0);
			// Three text lines, each separated by a newline span at font size 5 that acts as a
			// small vertical spacer.
			noPaymentsLabel.FormattedText = new FormattedString {
				Spans = {
					new Span {
						Text = AppResources.MyPayments_Label_NoBenefitsWithPayments1 + System.Environment.NewLine,
						FontFamily = Fonts.OpenSansSemiBoldItalic,
						FontSize = new OnIdiomExtended<double> () {
							SmallPhone = 15,
							Phone = 17,
							SmallTablet = 19.25,
							Tablet = 22
						}
					},
					new Span {
						Text = System.Environment.NewLine,
						FontSize =5
					},
					new Span {
						Text = AppResources.MyPayments_Label_NoBenefitsWithPayments2 + System.Environment.NewLine,
						FontFamily = Fonts.OpenSansItalic,
						FontSize = new OnIdiomExtended<double> () {
							SmallPhone = 13,
							Phone = 14,
							SmallTablet = 16.625,
							Tablet = 19
						}
					},
					new Span {
						Text = System.Environment.NewLine,
						FontSize =5
					},
					new Span {
						Text = AppResources.MyPayments_Label_NoBenefitsWithPayments3,
						FontFamily = Fonts.OpenSansItalic,
						FontSize = new OnIdiomExtended<double> () {
							SmallPhone = 13,
							Phone = 14,
							SmallTablet = 16.625,
							Tablet = 19
						}
					}
				}
			};
			// The label sits at the same Y as the sub-header and spans the full width, so it fills
			// the spot where list content would start.
			AbsoluteLayout.SetLayoutBounds(noPaymentsLabel, new Rectangle(0, PrimaryHeaderDesignHeight, 1, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(noPaymentsLabel, AbsoluteLayoutFlags.WidthProportional);
		}

		/// <summary>
		/// Unlike the header, every size in this section is scaled by WidthRatio.
		/// </summary>
		void AdaptMostRecentContent ()
		{
			mostRecentLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 13,
				Phone = 13,
				SmallTablet = 15.75,
				Tablet = 18
			};
			double mostRecentLabelMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 11.8,
				Phone = 11.1,
				SmallTablet = 16.1,
				Tablet = 18.4
			};
			mostRecentLabel.Margin = new Thickness (0, mostRecentLabelMargin, 0, 0);

			mostRecentPaymentLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 39,
				Phone = 39,
				SmallTablet = 48.125,
				Tablet = 55
			};
			mostRecentBenefitNameLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 14,
				Phone = 14,
				SmallTablet = 17.5,
				Tablet = 20
			};
			mostRecentBenefitTypeLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 12,
				Phone = 12,
				SmallTablet = 14,
				Tablet = 16
			};
			// The posted label and the posted date reuse the benefit type size, so all three
			// change together.
			mostRecentPostedLabel.FontSize = mostRecentBenefitTypeLabel.FontSize;
			mostRecentPostedDateLabel.FontSize = mostRecentBenefitTypeLabel.FontSize;
			mostRecentGridCol2.Width = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 9,
				Phone = 45,
				SmallTablet = 57.75,
				Tablet = 66
			};
			row4.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> () {
				SmallPhone = 15,
				Phone = 12.8,
				SmallTablet = 26.1625,
				Tablet = 29.9
			};

			// on SmallPhone, have to position Payment Post Date underneath Benefit Name
			if (SizingUtilities.IsSmallPhone ()) {
				// On SmallPhone the posted label moves to column 1, row 3 and the benefit name to
				// column 3, row 2, stacking them instead of placing them side by side; the
				// separator is hidden to match.
				Grid.SetColumn (mostRecentPostedLabel, 1);
				Grid.SetRow (mostRecentPostedLabel, 3);
				Grid.SetColumn (mostRecentBenefitNameLabel, 3);
				Grid.SetRow (mostRecentBenefitNameLabel, 2);
				Grid.SetColumn (mostRecentPostedLabel, 1);
				mostRecentSeparator.IsVisible = false;
			}
		}

		/// <summary>
		/// A posY of -1.0 is a sentinel for pinning the gradient to the bottom of its parent; any
		/// other value is used as an absolute Y. For example, the header passes
		/// PrimaryHeaderDesignHeight, while the small header passes nothing.
		/// </summary>
		void AdaptShadowGradient(SimpleLinearGradientBox gradient, double posY = -1.0)
		{
			// Android uses a palette colour at 0.4 opacity, iOS uses a fixed hex start colour, and
			// other platforms keep the values set in XAML.
			switch (Device.RuntimePlatform) {
			case Device.Android:
				gradient.StartColor = Colors.CalvovoSkyLight5;
				gradient.Opacity = 0.4;
				break;
			case Device.iOS:
				gradient.StartColor = Color.FromHex ("#BDC3DAE7");
				break;
			default:
				break;
			}

			// Compares against the sentinel with a tolerance instead of using ==.
			if (Math.Abs (posY - (-1.0)) < Double.Epsilon) {
				// Proportional Y 1 puts the gradient's bottom edge at the parent's bottom edge.
				AbsoluteLayout.SetLayoutBounds (gradient, new Rectangle (0, 1, 1, HeaderShadowHeight));
				AbsoluteLayout.SetLayoutFlags (gradient, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			} else {
				AbsoluteLayout.SetLayoutBounds (gradient, new Rectangle (0, posY, 1, HeaderShadowHeight));
				AbsoluteLayout.SetLayoutFlags (gradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
			}
		}

		void AdaptSmallHeaderContent()
		{
			// new position/dimensions
			AbsoluteLayout.SetLayoutBounds (smallHeader, new Rectangle (0, 0, 1, CustomHeader.HeaderHeight));
			// The compact header is pinned at the top, spans the full width and has the fixed
			// custom-header height.
			AbsoluteLayout.SetLayoutFlags (smallHeader, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			smallHeaderLabel.FontSize = new OnIdiomExtended<double> () {
				SmallPhone = 25, 
				Phone = 25, 
				SmallTablet = 27, 
				Tablet = 35 
			};

			AdaptShadowGradient (smallHeaderGradient);
			// Shifting the gradient down by its own height moves it from inside the bottom edge of
			// the small header to just below it, so it casts a shadow over the list.
			smallHeaderGradient.TranslationY = HeaderShadowHeight;
		}
	}
}
