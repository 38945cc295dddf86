/*
 * Sizes and spaces the claim-context page's title labels, benefit picker and picker image for the
 * current device idiom, then pads the page for the safe area. AdaptForIdiom runs from the
 * constructor right after InitializeComponent, because it writes to the named XAML controls.
 * Tablet font sizes scale with an estimated screen height, while phone sizes stay fixed.
 */
#region Usings
using System;

using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

#endregion

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class ClaimContextPage : ContentPage, IAdaptForIdiom
	{
		#region Constructors

		public ClaimContextPage()
		{
			InitializeComponent();
			AdaptForIdiom();
			CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
		}

		#endregion

		#region Implementation of IAdaptForIdiom

		public void AdaptForIdiom()
		{
			// Multiplying the screen width by a height-to-width ratio for each idiom gives an
			// estimated screen height. That estimate is passed to AdaptFontSizeForHeight as
			// deviceHeight.
			var screenHeightToWidthRatio = CrossDisplay.ScreenWidth * new OnIdiomExtended<double>
			{
				SmallPhone = 2.07812,
				Phone = 1.77866,
				SmallTablet = 4d / 3d,
				Tablet = 1.33398,
			};

			this.gridMainContainer.Margin = new OnIdiomExtended<Thickness>
			{
				Phone = new Thickness(30, 0),
				SmallPhone = new Thickness(30, 0),
				SmallTablet = new Thickness(100, 0),
				Tablet = new Thickness(200, 0)
			};

			this.labelTitle.FontSize = AdaptFontSizeForHeight(36, screenHeightToWidthRatio);
			this.labelSubTitle.FontSize = AdaptFontSizeForHeight(29, screenHeightToWidthRatio);
			this.labelTitleNoBenefits.FontSize = AdaptFontSizeForHeight(28, screenHeightToWidthRatio);
			this.labelSubTitleNoBenefits.FontSize = AdaptFontSizeForHeight(14, screenHeightToWidthRatio);

			this.editorBenefitPicker.LabelFontSize = AdaptFontSizeForHeight(15, screenHeightToWidthRatio);
			this.editorBenefitPicker.InputFontSize = AdaptFontSizeForHeight(15, screenHeightToWidthRatio);

			this.imagePickerSelectClaim.WidthRequest = CrossDisplay.ScreenWidth * new OnIdiomExtended<double>
			{
				SmallPhone = 0.03,
				Phone = 0.03,
				SmallTablet = 0.02,
				Tablet = 0.02
			};

			this.imagePickerSelectClaim.HeightRequest = CrossDisplay.ScreenWidth * new OnIdiomExtended<double>
			{
				SmallPhone = 0.025,
				Phone = 0.025,
				SmallTablet = 0.02,
				Tablet = 0.02
			};

			this.imagePickerSelectClaim.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, 0, 0, 15),
				Phone = new Thickness(0, 0, 0, 15),
				SmallTablet = new Thickness(0, 0, 0, 20),
				Tablet = new Thickness(0, 0, 0, 20)
			};
		}

		#endregion

		#region Methods

		/// <summary>
		/// Tablets scale the requested size by deviceHeight / 714. For example, a Tablet 768 wide
		/// gets a height of about 1024.5, so a title of 36 becomes about 51.7. Phones use the
		/// request as is, and small phones use 5 less (36 becomes 31).
		/// </summary>
		double AdaptFontSizeForHeight(double fontSizeRequest, double deviceHeight)
		{
			var defaultHeight = 714.0;
			var factor = fontSizeRequest / defaultHeight;

			return new OnIdiomExtended<double>
			{
				SmallPhone = fontSizeRequest - 5,
				Phone = fontSizeRequest,
				SmallTablet = deviceHeight * factor,
				Tablet = deviceHeight * factor,
			};
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Tapping the picker image gives focus to pickerBenefit, so the picker opens without a tap
		/// on the picker itself.
		/// </summary>
		void ShowPicker(object sender, EventArgs e) => this.pickerBenefit.Focus();

		#endregion
	}
}
