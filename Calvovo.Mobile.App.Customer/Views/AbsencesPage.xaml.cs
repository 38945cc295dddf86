/*
 * Sizes and fills the absences page for the current device class. The constructor loads the XAML
 * layout and then calls AdaptForIdiom. That method assigns per-idiom values for the spacer row,
 * the header, menu and button images, the label font sizes, and the bottom grid's column widths
 * and spacing. Each OnIdiomExtended value is assigned straight to a view property or cast to
 * double, so one set of SmallPhone, Phone, SmallTablet and Tablet entries drives each size.
 * Safe-area padding and the tab bar margin are added last, after every element has its sizes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.IServices.Common;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class AbsencesPage : ContentPage, IAdaptForIdiom
	{
		#region --XAML STYLE--
		/// <summary>
		/// Label styles that pair a colour with an Open Sans weight; they are public instance
		/// fields, so each page instance builds its own Style objects.
		/// </summary>
		public Style subtitleStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter() { Property = Label.TextColorProperty, Value = Colors.DarkishBlue  },
				new Setter() { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansRegular}
			}
		};
		public Style titleStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter() { Property = Label.TextColorProperty, Value = Colors.DarkishBlue  },
				new Setter() { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansLight}
			}
		};
		public Style noActiveLeaveLabelStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter() { Property = Label.TextColorProperty, Value = Colors.Slate},
				new Setter() { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBoldItalic},
				new Setter() { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
				new Setter() { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center},
			}
		};
		#endregion

		public AbsencesPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because the named XAML elements used below
			// (spacerRow, headerImage, bottomGrid and the rest) are only assigned there.
			AdaptForIdiom();
		}

		public void AdaptForIdiom()
		{
			var spacerRowHeight = new OnIdiomExtended<GridLength>()
            {
				SmallPhone = new GridLength(55),
                Phone = new GridLength(100),
			};
			spacerRow.Height = spacerRowHeight;

			headerImage.Source = new OnIdiomExtended<ImageSource>()
			{
				Phone = "myLeaveHeader.png",
				Tablet = "myLeaveHeaderWide.png",
			};

			pageTitle.FontSize = CrossDisplay.TitleFontSize;
			pageTitle.Margin = CustomHeader.CommonHorizontalMargin;

			// FontSize and OriginalFontSize nest one per-idiom table inside another; every
			// OriginalFontSize entry is smaller than its FontSize counterpart, for example 26
			// against 30 under Phone/Phone.
			noActiveLeaveMessage.FontSize = new CustomLabel.LabelFontSize()
			{
				SmallPhone = new OnIdiomExtended<double>
				{
					SmallPhone = 20,
					Phone = 20,
					SmallTablet = 25,
					Tablet = 30,
				},
				Phone = new OnIdiomExtended<double>
				{
					SmallPhone = 24,
					Phone = 30,
					SmallTablet = 35,
					Tablet = 45,
				},
			};
			noActiveLeaveMessage.OriginalFontSize = new CustomLabel.LabelFontSize()
			{
				SmallPhone = new OnIdiomExtended<double>
				{
					SmallPhone = 18,
					Phone = 18,
					SmallTablet = 22,
					Tablet = 28,
				},
				Phone = new OnIdiomExtended<double>
				{
					SmallPhone = 22,
					Phone = 26,
					SmallTablet = 32,
					Tablet = 40,
				},
			};

			var gridDimension = new OnIdiomExtended<double>()
			{
				SmallPhone = 130,
				Phone = 194,
				SmallTablet = 361.75,
				Tablet = 439.2,
			};
			// Android replaces the whole column-width table rather than single entries, so all
			// four device classes get the Android values there.
			if (Device.RuntimePlatform == Device.Android) 
			{
				gridDimension = new OnIdiomExtended<double>()
				{
					SmallPhone = 140.4,
					Phone = 181.1,
					SmallTablet = 377.6,
					Tablet = 455.2,
				};
			}
			// Both outer columns get the same width, taken from whichever table was chosen above.
			leftCol.Width = (double)gridDimension;
			rightCol.Width = (double)gridDimension;
			// This has to come after the Android override, because the Tablet spacing is derived
			// from gridDimension: 0.0342 × 439.2 ≈ 15.02 on iOS and 0.0342 × 455.2 ≈ 15.57 on
			// Android.
			var bottomGridColumnSpacing = new OnIdiomExtended<double>()
			{
				SmallPhone = SizingUtilities.DesignHeight / 54,
				Phone = SizingUtilities.DesignHeight / 54,
				SmallTablet = SizingUtilities.DesignHeight / 58,
				Tablet = 0.0342 * gridDimension,
			};
			bottomGrid.ColumnSpacing = bottomGridColumnSpacing;

			addAbsenceImage.Source = new OnIdiomExtended<ImageSource>()
			{
				Phone = "addAbsence.png", 
				Tablet = "addAbsenceWide.png",
			};
			addAbsenceLabel.FontSize = new OnIdiomExtended<double>()
			{
				Phone = 20,
				SmallTablet = 22,
				Tablet = 26,
			};

			availableLeaveTimeImage.Source = new OnIdiomExtended<ImageSource>()
			{
				Phone = "availableLeaveTime.png",
				Tablet = "availableLeaveTimeWide.png",
			};
			availableLeaveTimeLabel.FontSize = new OnIdiomExtended<double>()
			{
				Phone = 20,
				SmallTablet = 22,
				Tablet = 26,
			};

			absenceHistoryImage.Source = new OnIdiomExtended<ImageSource>()
			{
				Phone = "absenceHistory.png",
				Tablet = "absenceHistoryWide.png",
			};
			absenceHistoryLabel.FontSize = new OnIdiomExtended<double>()
			{
				Phone = 20,
				SmallTablet = 22,
				Tablet = 26,
			};

			searchButton.Source = new OnIdiomExtended<ImageSource>()
			{
				Phone = "searchIcon.png",
				Tablet = "searchIconWidetop.png",
			};

			backButton.Source = new OnIdiomExtended<ImageSource>()
			{
				SmallPhone = "backIcon.png",
				Tablet = "backIconWide.png",
			};
			// Both keys use the same header margins.
			backButton.Margin = new OnIdiomExtended<Thickness>() { SmallPhone = CustomHeader.customHeaderDestopMargins, Tablet = CustomHeader.customHeaderDestopMargins };

			// Runs last, so the padding and tab bar margin are added on top of the sizes set
			// above.
			CrossDisplay.AddSafeAreaPadding(this, top: true, left: true, right: true, bottom: true);
			CrossDisplay.AddTabBarMargin(Content);
		}
	}
}
