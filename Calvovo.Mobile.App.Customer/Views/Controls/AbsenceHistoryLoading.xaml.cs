/*
 * Lays out a loading panel whose grid rows, fonts, margins and close button are sized from
 * per-idiom design values scaled by SizingUtilities.WidthRatio, all applied once in the
 * constructor through AdaptForIdiom. The ShowLoading property collapses or restores one grid row
 * and, on iOS, makes the scroll view ignore touches. A tap on the close button is passed on to
 * subscribers on the main thread.
 */
using System;

using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class AbsenceHistoryLoading : AbsoluteLayout, IAdaptForIdiom
	{
		/// <summary>
		/// Starts with an empty handler, so the event always has at least one subscriber and
		/// raising it never meets a null delegate.
		/// </summary>
		public event EventHandler CloseButton_Tapped = delegate { };

		/// <summary>
		/// Defaults to true. The change callback runs only when the value actually changes, so row3
		/// keeps its XAML height until ShowLoading is first set to a different value.
		/// </summary>
		public static readonly BindableProperty ShowLoadingProperty = BindableProperty.Create("ShowLoading", typeof(bool), typeof(AbsenceHistoryLoading), true, BindingMode.OneWay, null, (bindable, oldvalue, newvalue) => { ((AbsenceHistoryLoading)bindable).OnShowLoadingChanged(); });

		public bool ShowLoading { get { return (bool)GetValue(ShowLoadingProperty);  } set { SetValue(ShowLoadingProperty, value); } }

		/// <summary>
		/// Margin in design units for each idiom; tablets use 31% of the design width instead of a
		/// fixed number. It is computed once, when the type is first used.
		/// </summary>
		public static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double>{ SmallPhone = 59.1, Phone = 74.5, SmallTablet = 0.31*SizingUtilities.DesignWidth, Tablet = 0.31*SizingUtilities.DesignWidth };
		/// <summary>
		/// Converted to screen units by WidthRatio and applied to the left and right sides, with no
		/// vertical margin.
		/// </summary>
		public static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

		public AbsenceHistoryLoading()
		{
			InitializeComponent();
			AdaptForIdiom();

			if ( Device.RuntimePlatform.Equals(Device.iOS) ) {
				// On iOS the scroll view's InputTransparent follows ShowLoading, so while loading
				// it lets touches pass through to the views beneath it.
				scrollView.SetBinding(InputTransparentProperty, new Binding("ShowLoading", source: this));
			}
		}

		public void AdaptForIdiom()
		{
			// Each row height is a per-idiom design value times WidthRatio. Row1 is floored
			// because it is made odd further down.
			row0.Height = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 69.3, Phone = 80, SmallTablet = 179.1, Tablet = 238.8 };
			row1.Height = Math.Floor(SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 99.42, Phone = 113, SmallTablet = 145.9425, Tablet = 194.59 });
			row2.Height = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 25.5, Phone = 29, SmallTablet = 37.425, Tablet = 49.9 };
			row4.Height = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 16.1, Phone = 18, SmallTablet = 24.15, Tablet = 32.2 };
			row6.Height = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 21.8, Phone = 23.5, SmallTablet = 31.95, Tablet = 42.6 };
			row8.Height = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 25, Phone = 29.5, SmallTablet = 38.1, Tablet = 50.8 };
			row10.Height = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 17.3, Phone = 18, SmallTablet = 23.25, Tablet = 31 };
			// Rows 12 and 14 reuse row10's height, so changing row10's values changes all three.
			row12.Height = row10.Height;
			row14.Height = row10.Height;
			row17.Height = PrimaryNavigationPage.TabBarHeight;

			var closeButtonImageSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone=16.78, Phone=19.31, SmallTablet=29.205, Tablet=38.94 };
			// The button is right-aligned by hand. For example, with WidthRatio 1 on a Phone and a
			// 375-wide screen, x = 375 - 19.31 - 33.3 = 322.39 and y = 30.
			var closeButtonX = CrossDisplay.ScreenWidth - closeButtonImageSize - SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone=23.5, Phone=33.3, SmallTablet=50.7, Tablet=67.6	};
			var closeButtonY = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone=21, Phone=30, SmallTablet=46.5, Tablet=62 };

			// The bounds are 10 larger than the image, which enlarges the tap area. With no layout
			// flags, the rectangle is read as absolute units, not proportions.
			AbsoluteLayout.SetLayoutBounds( closeButton, new Rectangle(closeButtonX, closeButtonY, closeButtonImageSize + 10, closeButtonImageSize + 10) );
			AbsoluteLayout.SetLayoutFlags( closeButton, AbsoluteLayoutFlags.None );

			closeButtonImage.WidthRequest = closeButtonImageSize;
			closeButtonImage.HeightRequest = closeButtonImageSize;

			// An even row1 height is raised to the next odd value, so 112 becomes 113. This must
			// run before the frame below copies the height.
			if ( !((row1.Height.Value % 2) > 0) )
				row1.Height = row1.Height.Value + 1;

			var imageSquareLength = row1.Height.Value;
			productIconFrame.HeightRequest = imageSquareLength;
			productIconFrame.WidthRequest = imageSquareLength;

			double productIconSquareLength = Math.Floor(SizingUtilities.WidthRatio *
				new OnIdiomExtended<double> { SmallPhone = 83.59, Phone = 95, SmallTablet = 123, Tablet = 163.59 });

			// The icon size is made odd like row1, so 114 becomes 115. Both squares are then odd
			// and their difference is even: 113 - 95 = 18 leaves 9 on each side of the icon.
			if ( !((productIconSquareLength % 2) > 0) )
				productIconSquareLength += 1;
				
			productIcon.HeightRequest = productIconSquareLength;
			productIcon.WidthRequest = productIconSquareLength;

			loadingLabel.FontSize = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 41, Phone = 47, SmallTablet = 60, Tablet = 80 };
			nameLabel.FontSize = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 20, Phone = 23, SmallTablet = 29.25, Tablet = 39 };
			secondaryUiStatusShortLabel.FontSize =  SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 16, Phone = 17, SmallTablet = 22.5, Tablet = 30 };
			statusExplanationLabel.FontSize = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double> { SmallPhone = 14, Phone = 15, SmallTablet = 17, Tablet = 20 };

			nameLabel.Margin = CommonHorizontalMargin;
			topSeparator.Margin = CommonHorizontalMargin;
			secondaryUiStatusShortLabel.Margin = CommonHorizontalMargin;
			statusExplanationLabel.Margin = CommonHorizontalMargin;
		}

		private void Handle_CloseButton_Tapped(object sender, EventArgs e)
		{
			// Raised through the main-thread dispatcher, so subscribers run on the UI thread and
			// receive the original sender and arguments.
			Device.BeginInvokeOnMainThread(()=>CloseButton_Tapped?.Invoke(sender, e));
		}

		private void OnShowLoadingChanged()
		{
			// Auto lets row3 size to its content while loading; 0 collapses it.
			row3.Height = ShowLoading ? GridLength.Auto : 0;
		}
	}
}
