/*
 * Lays out a filter page as an AbsoluteLayout with three stacked parts: a navigation header at the
 * top, a two-label header block below it, and a list area that fills the screen down to the tab
 * bar. The constructor builds the XAML controls first, so AdaptForIdiom can size and place them.
 * It then adds safe-area padding. Every size is a per-idiom number multiplied by
 * SizingUtilities.WidthRatio.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class AbsenceHistoryFilterPage : ContentPage, IAdaptForIdiom
	{
		/// <summary>
		/// Computed once when the type loads. For example, a Phone value of 37.5 with a WidthRatio
		/// of 2 gives 75.
		/// </summary>
		public static readonly double CommonMarginX = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 28.125,
			Phone = 37.5,
			SmallTablet = 189,
			Tablet = 252
		};

		public static readonly double CommonMarginY = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 18.75,
			Phone = 25,
			SmallTablet = 37.5,
			Tablet = 50
		};

		/// <summary>
		/// Height of the two-label block. AdaptListView also adds it to the navigation header
		/// height to find where the list starts.
		/// </summary>
		private double HeaderHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 112.5,
			Phone = 150,
			SmallTablet = 166.5,
			Tablet = 222
		};

		private double Header1FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 13.5,
			Phone = 18,
			SmallTablet = 21,
			Tablet = 28
		};

		private double Header2FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 9.75,
			Phone = 13,
			SmallTablet = 14.25,
			Tablet = 19
		};

		public AbsenceHistoryFilterPage()
		{
			InitializeComponent();

			AdaptForIdiom();

			CrossDisplay.AddSafeAreaPadding(this);
		}

		public void AdaptForIdiom()
		{
			AdaptNavigationHeader();

			// The block begins right below the navigation header. Only the width is proportional
			// (1 means full width), so y and height are in device units.
			AbsoluteLayout.SetLayoutBounds(headerContainer, new Rectangle(0, CustomHeader.HeaderHeight, 1, HeaderHeight));
			AbsoluteLayout.SetLayoutFlags(headerContainer, AbsoluteLayoutFlags.WidthProportional);
			headerLabel1.Margin = new Thickness(CommonMarginX, CommonMarginY, CommonMarginX, 0);
			headerLabel2.Margin = new Thickness(CommonMarginX, 0, CommonMarginX, 0);
			headerLabel1.FontSize = Header1FontSize;
			headerLabel2.FontSize = Header2FontSize;

			AdaptListView();
		}

		private void AdaptNavigationHeader()
		{
			AbsoluteLayout.SetLayoutBounds(navHeader, new Rectangle(0, 0, 1, CustomHeader.HeaderHeight));
			AbsoluteLayout.SetLayoutFlags(navHeader, AbsoluteLayoutFlags.WidthProportional);

			// A proportional x of 1 pins the button to the right edge and y 0 to the top, with the
			// button sized to its content.
			AbsoluteLayout.SetLayoutBounds(rightHeaderButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(rightHeaderButton, AbsoluteLayoutFlags.PositionProportional);

			// Proportional 0.5, 0.5 centres the title within the header.
			AbsoluteLayout.SetLayoutBounds(navHeaderLabel, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(navHeaderLabel, AbsoluteLayoutFlags.PositionProportional);
		}

		private void AdaptListView()
		{
			double listViewTop = CustomHeader.HeaderHeight + HeaderHeight;

			// Each inset falls back to 0 when CrossDisplay.Current is null.
			int safeAreaInsetTop = CrossDisplay.Current?.SafeAreaInsetTop ?? 0;
			int safeAreaInsetBottom = CrossDisplay.Current?.SafeAreaInsetBottom ?? 0;
			// For example, a screen height of 800, a top of 210, a tab bar of 50 and insets of 44
			// and 34 leave a list height of 462.
			double listViewHeight = CrossDisplay.ScreenHeight - listViewTop - PrimaryNavigationPage.TabBarHeight - safeAreaInsetTop - safeAreaInsetBottom;

			AbsoluteLayout.SetLayoutBounds(listAreaContainer, new Rectangle(0, listViewTop, 1, listViewHeight));
			AbsoluteLayout.SetLayoutFlags(listAreaContainer, AbsoluteLayoutFlags.WidthProportional);

			// The two-value Thickness puts CommonMarginX on the left and right and CommonMarginY
			// on the top and bottom.
			applyFilterButton.Margin = new Thickness(CommonMarginX, CommonMarginY);
		}
	}
}
