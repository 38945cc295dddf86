/*
 * Fits a delivery-preferences page to the device class it runs on. The constructor loads the XAML
 * view tree, then AdaptForIdiom replaces margins, spacer heights, font sizes, column widths and
 * label styles with per-idiom values. Each OnIdiomExtended block is assigned where a plain double,
 * Thickness or GridLength is expected, so it yields the single value for the current device.
 * Tablet values are base numbers scaled by SizingUtilities ratios, while phone values stay fixed.
 * Static fields hold the font sizes and Style objects that the delivery labels share.
 */
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class CommunicationPreferencesDeliveryPage : ContentPage, IAdaptForIdiom
	{
		public CommunicationPreferencesDeliveryPage()
		{
			// InitializeComponent must come first, because the named controls that AdaptForIdiom
			// writes to are only created by the XAML load.
			InitializeComponent();
			AdaptForIdiom();
		}

		public void AdaptForIdiom()
		{
			bannerMessage.LineHeight = Styles.formDisplaySubTextLineHeight;
			paperlessDeliveryLabel.Style = labelStyle;
			mailDeliveryLabel.Style = labelStyle;
			pleaseNoteMessageLabel.Style = pleaseNoteLabelStyle;
			bottomMessageLabel.Style = bottomMessageStyle;
			paperlessDeliveryMessageLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
			mailDeliveryMessageLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
			// Both message labels take the please-note font size directly rather than through a
			// style, so they match the small text beneath them.
			paperlessDeliveryMessageLabel.FontSize = _pleaseNoteLabelFontSize;
			mailDeliveryMessageLabel.FontSize = _pleaseNoteLabelFontSize;

			// Tablet margins scale with the screen; with a WidthRatio of 1.5 the Tablet side
			// margin becomes 240 * 1.5 = 360, while phones keep fixed values.
			infoStack.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(33, 22, 33, 20),
				Phone = new Thickness(34, 28, 34, 25),
				SmallTablet = new Thickness(180 * SizingUtilities.WidthRatio, 38 * SizingUtilities.HeightRatio, 180 * SizingUtilities.WidthRatio, 36 * SizingUtilities.HeightRatio),
				Tablet = new Thickness(240 * SizingUtilities.WidthRatio, 48 * SizingUtilities.HeightRatio, 240 * SizingUtilities.WidthRatio, 45 * SizingUtilities.HeightRatio)
			};

			// SmallTablet uses half of the scaled 75, so with a HeightRatio of 2 the spacer is 75
			// * 2 / 2 = 75.
			topSpacer.HeightRequest = new OnIdiomExtended<double>()
			{
				SmallPhone = 26,
				Phone = 29,
				SmallTablet = 75 * SizingUtilities.HeightRatio / 2,
				Tablet = 50 * SizingUtilities.HeightRatio
			};

			deliveryStack.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(20, 0),
                Phone = new Thickness(20, 0),
				SmallTablet = new Thickness(150 * SizingUtilities.WidthRatio, 0),
				Tablet = new Thickness(200 * SizingUtilities.WidthRatio, 0)
			};

			// One width object feeds the first column of both the paperless and mail rows, so
			// their icon columns line up.
			var col0Width = new OnIdiomExtended<GridLength>()
			{
				SmallPhone = 60,
				Phone = 60,
				SmallTablet = 78 * SizingUtilities.WidthRatio,
				Tablet = 104 * SizingUtilities.WidthRatio
			};
			paperlessCol0.Width = col0Width;
			mailCol0.Width = col0Width;

			paperlessDeliveryMessageLabel.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 5, 18, 0),
				Phone = new Thickness(0, 5, 18, 0),
				Tablet = new Thickness(0, 9, 31 * SizingUtilities.HeightRatio, 0)
			};
			mailDeliveryMessageLabel.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 5, 18, 0),
				Phone = new Thickness(0, 5, 18, 0),
				Tablet = new Thickness(0, 9, 31 * SizingUtilities.HeightRatio, 0)
			};
			mailSpacer.HeightRequest = new OnIdiomExtended<double>()
			{
				SmallPhone = 16.5,
				Phone = 16.5,
				Tablet = 28.5 * SizingUtilities.HeightRatio
			};

			// The chained assignment gives both underlines the same top gap.
			paperlessDeliveryUnderline.Margin = mailDeliveryUndeline.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 16, 0, 0),
				Phone = new Thickness(0, 16, 0, 0),
				Tablet = new Thickness(0, 28 * SizingUtilities.HeightRatio, 0, 0)
			};
			pleaseNoteMessageLabel.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(17, 24.5, 17, 0),
				Phone = new Thickness(17, 28.5, 17, 0),
				SmallTablet = new Thickness(30, 75 * SizingUtilities.HeightRatio / 2, 30, 0),
				Tablet = new Thickness(30, 50 * SizingUtilities.HeightRatio, 30, 0)
			};
			bottomMessageLabel.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(17, 5, 17, 0),
				Phone = new Thickness(17, 5, 17, 0),
				Tablet = new Thickness(30, 8.5 * SizingUtilities.HeightRatio, 30, 0)
			};
			textingStack.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(33, 0, 33, 20),
				Phone = new Thickness(34, 0, 34, 25),
				SmallTablet = new Thickness(180 * SizingUtilities.WidthRatio, 0, 180 * SizingUtilities.WidthRatio, 36 * SizingUtilities.HeightRatio),
				Tablet = new Thickness(240 * SizingUtilities.WidthRatio, 0, 240 * SizingUtilities.WidthRatio, 45 * SizingUtilities.HeightRatio)
			};

			// TranslationY only shifts where the entry is drawn, not its layout slot; with a
			// LabelFontSize of 14 the entry is drawn 14 units higher.
			var entryLabelHeight = flePhoneNumber.LabelFontSize;

			flePhoneNumber.TranslationY = -(double)(entryLabelHeight);

			questionLabel.FontSize = new OnIdiomExtended<double>()
			{
				SmallPhone = 12,
				Phone = 14,
				SmallTablet = 18 * SizingUtilities.HeightRatio,
				Tablet = 22 * SizingUtilities.HeightRatio,
			};
			indicatorLabel.FontSize = new OnIdiomExtended<double>()
			{
				SmallPhone = 12,
				Phone = 14,
				SmallTablet = 18 * SizingUtilities.HeightRatio,
				Tablet = 22 * SizingUtilities.HeightRatio,
			};
			indicatorLabel.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 24, 0, 0),
				Phone = new Thickness(0, 24, 0, 0),
				SmallTablet = new Thickness(0, 30 * SizingUtilities.HeightRatio, 0, 0),
				Tablet = new Thickness(0, 41 * SizingUtilities.HeightRatio, 0, 0)
			};
			questionLabel.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 15, 0, 0),
				Phone = new Thickness(0, 15, 0, 0),
				SmallTablet = new Thickness(0, 25 * SizingUtilities.HeightRatio, 0, 0),
				Tablet = new Thickness(0, 33 * SizingUtilities.HeightRatio, 0, 0)
			};
			gridIndicator.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 10, 0, 0),
				Phone = new Thickness(0, 10, 0, 0),
				SmallTablet = new Thickness(0, 15 * SizingUtilities.HeightRatio, 0, 0),
				Tablet = new Thickness(0, 20 * SizingUtilities.HeightRatio, 0, 0)
			};

			// The no and yes labels share one top padding value so they stay level with each
			// other.
			var gridNumPadding = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 5, 0, 0),
				Phone = new Thickness(0, 5, 0, 0),
				SmallTablet = new Thickness(0, 6 * SizingUtilities.HeightRatio, 0, 0),
				Tablet = new Thickness(0, 7 * SizingUtilities.HeightRatio, 0, 0)
			};
			noLabel.Margin = gridNumPadding;
			yesLabel.Margin = gridNumPadding;

			var gridLabelFontsize = new OnIdiomExtended<double>()
			{
				SmallPhone = 12,
				Phone = 14,
				SmallTablet = 18 * SizingUtilities.HeightRatio,
				Tablet = 22 * SizingUtilities.HeightRatio,
			};
			noLabel.FontSize = gridLabelFontsize;
			yesLabel.FontSize = gridLabelFontsize;

			// Unlike most tablet values here, these column widths are fixed numbers and are not
			// scaled by SizingUtilities.
			col1.Width = new OnIdiomExtended<GridLength>()
			{
				SmallPhone = 70,
				Phone = 70,
				SmallTablet = 80,
				Tablet = 90
			};
			// Scale shrinks the rendered switch without changing its layout size; 0.85 draws it at
			// 85 percent on small phones.
			indicatorSwitch.Scale = new OnIdiomExtended<double>() 
			{ 
				SmallPhone = 0.85,
				Phone = 0.9,
				Tablet = 1
			};

			submitButton.Margin = new OnIdiomExtended<Thickness>()
			{
				SmallPhone = new Thickness(0, 30, 0, 0),
				Phone = new Thickness(0, 30, 0, 0),
				SmallTablet = new Thickness(0, 45 * SizingUtilities.HeightRatio, 0, 0),
				Tablet = new Thickness(0, 50 * SizingUtilities.HeightRatio, 0, 0)
			};

			// The spacer reserves twice the tab bar height at the bottom; a 50-unit tab bar gives
			// 100 units of empty space.
			bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

			CrossDisplay.AddSafeAreaPadding(this, false, true, false, false);
		}

		/// <summary>
		/// Static readonly fields initialize in textual order, so this value must be declared above
		/// labelStyle; if it came after, the Setter would capture 0. Because the field is static,
		/// the idiom is resolved once, when the class is first used.
		/// </summary>
		private static readonly double _labelFontSize = new OnIdiomExtended<double>()
		{
			SmallPhone = 15,
			Phone = 20,
			SmallTablet = 24 * SizingUtilities.WidthRatio,
			Tablet = 26 * SizingUtilities.WidthRatio
		};
		/// <summary>
		/// One Style instance is shared by the paperless and mail heading labels, and by every page
		/// instance.
		/// </summary>
		private static readonly Style labelStyle = new Style(typeof(Label))
		{
			Setters =
				{
					new Setter
					{
						Property = Label.FontFamilyProperty,
						Value = Fonts.OpenSansRegular
					},
					new Setter
					{
						Property = Label.FontSizeProperty,
						Value = _labelFontSize
					},
					new Setter
					{
						Property = Label.TextColorProperty,
						Value = Colors.Cerulean
					}
				}
		};

		/// <summary>
		/// Declared above both styles that read it, for the same initialization-order reason as
		/// _labelFontSize. It is also assigned directly to the two delivery message labels.
		/// </summary>
		private static readonly double _pleaseNoteLabelFontSize = new OnIdiomExtended<double>()
		{
			SmallPhone = 12,
			Phone = 14,
			SmallTablet = 16 * SizingUtilities.WidthRatio,
			Tablet = 19 * SizingUtilities.WidthRatio
		};

		/// <summary>
		/// The Style targets CustomLabel because its LineHeight setter uses
		/// CustomLabel.LineHeightProperty.
		/// </summary>
		private static readonly Style pleaseNoteLabelStyle = new Style(typeof(CustomLabel))
		{
			Setters =
				{
					new Setter
					{
						Property = Label.FontFamilyProperty,
						Value = Fonts.OpenSansSemiBoldItalic
					},
					new Setter
					{
						Property = Label.FontSizeProperty,
						Value = _pleaseNoteLabelFontSize
					},
					new Setter
					{
						Property = Label.TextColorProperty,
						Value = Colors.BlueGrey
					},
					new Setter
					{
						Property = CustomLabel.LineHeightProperty,
						Value = Styles.formDisplaySubTextLineHeight
					}
				}
		};

		/// <summary>
		/// Identical to pleaseNoteLabelStyle except for the plain italic font, so the bottom
		/// message reads lighter than the note above it.
		/// </summary>
		private static readonly Style bottomMessageStyle = new Style(typeof(CustomLabel))
		{
			Setters =
				{
					new Setter
					{
						Property = Label.FontFamilyProperty,
						Value = Fonts.OpenSansItalic
					},
					new Setter
					{
						Property = Label.FontSizeProperty,
						Value = _pleaseNoteLabelFontSize
					},
					new Setter
					{
						Property = Label.TextColorProperty,
						Value = Colors.BlueGrey
					},
					new Setter
					{
						Property = CustomLabel.LineHeightProperty,
						Value = Styles.formDisplaySubTextLineHeight
					}
				}
		};
	}
}
