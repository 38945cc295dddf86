/*
 * Builds the page where a benefit is given a name and sizes its parts for the current screen
 * class. The constructor loads the XAML and then runs AdaptForIdiom. Most sizes are design values
 * multiplied by the shared width ratio, so they grow or shrink with the screen. The title, limit,
 * note and name input are styled; the content container receives a shared horizontal margin and
 * the close button is placed at absolute coordinates. Safe-area padding is added to the page as
 * the last step.
 */
namespace Calvovo.Mobile.App.Customer.Views
{
	using System;
	using Calvovo.Mobile.App.Customer.Views.Abstractions;
	using Calvovo.Mobile.App.Customer.Views.Controls;
	using Calvovo.Mobile.IServices.Common.Views;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// The Page of New benefit Form - 2.5.
	/// </summary>
	public partial class NameYourBenefitPage : ContentPage, IAdaptForIdiom
	{
		/// <summary>
		/// Both values are computed once when the type is first used and are reused by every
		/// instance through the content container margin.
		/// </summary>
		private static readonly double CommonHorizontalDesignMargin = (double)new OnIdiomExtended<double>
		{ SmallPhone = 23.5,  Phone = 26.5,  SmallTablet = 154.125, Tablet = 205.5 };

		private static readonly Thickness CommonHorizontalMargin
		= new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

		/// <summary>
		/// Initializes a new instance of the <see cref="NameYourBenefitPage"/> class.
		/// </summary>
		public NameYourBenefitPage()
		{
			this.InitializeComponent();
			this.AdaptForIdiom();
		}

		/// <summary>
		/// Adapts UI layout and elements for the current hardware and screen size.
		/// </summary>
		public void AdaptForIdiom()
		{
			// This scaled spacing is used only as the title's bottom margin.
			double spacingDesign =
				new OnIdiomExtended<double>
			{ SmallPhone = 13.6, Phone = 17, SmallTablet = 36.75, Tablet = 49 };
			double spacing = SizingUtilities.WidthRatio * spacingDesign;

			// Title label
			{
				this.titleLabel.FontSize =
					SizingUtilities.WidthRatio
					* (double)new OnIdiomExtended<double>
				{ SmallPhone = 29, Phone = 35, SmallTablet = 51, Tablet = 68 };

				this.titleLabel.Margin = new Thickness(0, 0, 0, spacing);
			}

			// Limit Label
			{
				this.limitLabel.FontSize =
					SizingUtilities.WidthRatio
					* (double)new OnIdiomExtended<double>
				{ SmallPhone = 10, Phone = 12, SmallTablet = 14.25, Tablet = 19 };
			}

			// Note Label
			{
				double noteLabelFontSize =
					SizingUtilities.WidthRatio
					* (double)new OnIdiomExtended<double>
				{ SmallPhone = 12, Phone = 14, SmallTablet = 16.5, Tablet = 22 };

				// Two spans share one font size: a semibold-italic lead-in followed by a space,
				// then the note text in plain italic.
				this.noteLabel.FormattedText = new FormattedString
				{
					Spans =
					{
						new Span
						{
							FontFamily = Fonts.OpenSansSemiBoldItalic,
							FontSize = noteLabelFontSize,
							Text = AppResources.NameYourBenefit_Label_PleaseNote + " ",
						},
						new Span
						{
							FontFamily = Fonts.OpenSansItalic,
							FontSize = noteLabelFontSize,
							Text = AppResources.NameYourBenefit_Label_Note,
						},
					},
				};

				double noteLabelMarginDesign =
					new OnIdiomExtended<double>
				{ SmallPhone = 64.2, Phone = 75, SmallTablet = 97.5, Tablet = 130 };
				double noteLabelMargin =
					SizingUtilities.WidthRatio * noteLabelMarginDesign;

				// The top margin is half the bottom margin; on a phone at ratio 1 this gives 37.5
				// above and 75 below.
				double noteLabelTopMargin = noteLabelMargin * 0.5;
				double noteLabelBottomMargin = noteLabelMargin;

				this.noteLabel.Margin =
					new Thickness(
						0, noteLabelTopMargin, 0, noteLabelBottomMargin);
			}

			// Name Input & Limit Label
			{
				// Assigned before the margin on purpose, because the next statement reads it back
				// as the input's bottom margin.
				this.nameInput.SpaceBelowInput = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
				{ SmallPhone = 4, Phone = 6, SmallTablet = 7.8, Tablet = 10.4 };

				this.nameInput.Margin =
					new Thickness(0, 0, 0, nameInput.SpaceBelowInput);
			}

			// Content Container
			{
				this.contentContainer.Margin = CommonHorizontalMargin;
			}

			// Close Button
			{
				double width =
					SizingUtilities.WidthRatio
					* (double)new OnIdiomExtended<double>
				{ SmallPhone = 16.78, Phone = 19.31, SmallTablet = 29.205, Tablet = 38.94 };

				// Height equals width, so the button is always square.
				double height = width;

				// On phones the x design value comes from the content margin's left edge.
				double proportionalX =
					SizingUtilities.WidthRatio
					* (double)new OnIdiomExtended<double>
				{ Phone = CommonHorizontalMargin.Left, SmallTablet = 50.7, Tablet = 67.6 };

				double proportionalY =
					SizingUtilities.WidthRatio
					* (double)new OnIdiomExtended<double>
				{ SmallPhone = 21, Phone = 30, SmallTablet = 46.5, Tablet = 62 };

				AbsoluteLayout.SetLayoutBounds(
					this.closeButton,
					new Rectangle(proportionalX, proportionalY, width, height));
				// With no flags, all four rectangle values are absolute units, even though the
				// variables are named proportional.
				AbsoluteLayout.SetLayoutFlags(
					this.closeButton, AbsoluteLayoutFlags.None);
			}

			// Runs after all sizing and pads all four edges of the page for the safe area.
			CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
		}
	}
}
