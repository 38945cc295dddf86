/*
 * Code-behind that sizes a grid of four tile buttons, their icons and labels, a photo-count badge
 * and two editors from screen dimensions per device idiom. The constructor runs idiom adaptation
 * once, after the XAML elements exist. AdaptForIdiom sets the sizes shared across idioms,
 * AdaptForSmallTablet reuses the tablet layout, and the phone methods add nothing.
 * ShowCategoryPicker moves focus to the category picker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Services;
using Prism.Navigation;
using Prism.Mvvm;
using Calvovo.Mobile.IServices.Common.Constants;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class UploadDocumentPage : ContentPage, IAdaptForIdiomComplex
	{
		#region Constructors

		public UploadDocumentPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because the adapt methods write to named XAML
			// elements that are null before it.
			this.AdaptForIdiomComplex();

			CrossDisplay.AddSafeAreaPadding(this, false, true, false, false);
		}

		#endregion

		#region Functions

		public void AdaptForIdiom()
		{
			// Example: a Phone idiom on a 375-wide screen gives 375 × 0.39733 ≈ 149.0 wide, and
			// the next line gives ≈ 133.6 high.
			double thumbWidth = CrossDisplay.ScreenWidth * (new OnIdiomExtended<double>() { SmallPhone = 0.38125, Phone = 0.39733, Tablet = 0.21855 });
			// Height is a fixed fraction of width, so all four tiles share the same aspect ratio.
			double thumbHeight = 0.89634 * thumbWidth;

			dropShadowDocument.WidthRequest = thumbWidth;
			dropShadowGallery.WidthRequest = thumbWidth;
			dropShadowTakePhoto.WidthRequest = thumbWidth;
			dropShadowReviewPhotos.WidthRequest = thumbWidth;

			dropShadowDocument.HeightRequest = thumbHeight;
			dropShadowGallery.HeightRequest = thumbHeight;
			dropShadowTakePhoto.HeightRequest = thumbHeight;
			dropShadowReviewPhotos.HeightRequest = thumbHeight;


			AdaptButtonIcon(imageDocument);
			AdaptButtonIcon(imageGallery);
			AdaptButtonIcon(imageTakePhoto);
			AdaptButtonIcon(imageReviewPhotos);

			AdaptButtonLabel(labelDocument);
			AdaptButtonLabel(labelGallery);
			AdaptButtonLabel(labelTakePhoto);
			AdaptButtonLabel(labelReviewPhotos);


			double badgeHeight = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() { SmallPhone = 22.13, Phone = 22.13, SmallTablet = 29.115, Tablet = 38.82 });

			badgePhotoCount.HeightRequest = badgeHeight;
			labelPhotoCount.FontSize = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() { SmallPhone = 12.0, Phone = 12.0, SmallTablet = 15.75, Tablet = 21.0 });
			// The label is one unit narrower than the badge and shifted right by a one-unit left
			// margin, so together they span exactly the badge height.
			labelPhotoCount.WidthRequest = badgeHeight - 1;
			labelPhotoCount.Margin = new Thickness(1.0, 0.0, 0.0, 0.0);

			// With PositionProportional, 0.925 and 0.10 are fractions of the parent layout's size,
			// while the badge keeps its own auto size.
			AbsoluteLayout.SetLayoutBounds(badgePhotoCount, new Rectangle(0.925, 0.10, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(badgePhotoCount, AbsoluteLayoutFlags.PositionProportional);
		}

		public void AdaptForPhone()
		{
		}

		public void AdaptForSmallPhone()
		{
		}

		/// <summary>
		/// Small tablets get the same margins and font sizes as tablets.
		/// </summary>
		public void AdaptForSmallTablet()
		{
			AdaptForTablet();
		}

		public void AdaptForTablet()
		{
			// Each side margin is 27.636% of the screen width, which leaves about 44.7% (1 − 2 ×
			// 0.27636) for the centred content.
			double editorMargin = CrossDisplay.ScreenWidth * 0.27636;
			gridTakeReview.Margin = new Thickness(editorMargin, 30.0, editorMargin, 30.0);
			gridCategoryNoteUpload.Margin = new Thickness(editorMargin, 30.0, editorMargin, 30.0);

			labelHelperText.FontSize = 18.0;

			editorCategory.LabelFontSize = 18.0;
			editorCategory.InputFontSize = 22.0;

			editorNotes.LabelFontSize = 18.0;
			editorNotes.InputFontSize = 22.0;
		}

		private void AdaptButtonIcon(Xamarin.Forms.Image image)
		{
			// This is the side of a square icon. Only its position is proportional, so on a
			// 375-wide Phone it is 375 × 0.18832 ≈ 70.6 units.
			double thumbHeight = CrossDisplay.ScreenWidth * (new OnIdiomExtended<double>() { SmallPhone = 0.18096, Phone = 0.18832, Tablet = 0.10359 });
			AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, 0.35, thumbHeight, thumbHeight));
			AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
		}

		private void AdaptButtonLabel(Xamarin.Forms.Label label)
		{
			// On tablets the font scales with screen height, for example 0.01464 × 1024 ≈ 15.0.
			// Phones use fixed sizes.
			label.FontSize = new OnIdiomExtended<double>() { SmallPhone = 11, Phone = 14, Tablet = 0.01464 * CrossDisplay.ScreenHeight };
			AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0.5, 0.9262, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
		}

		private void ShowCategoryPicker(object sender, EventArgs e)
		{
			categoryPicker.Focus();
		}

		#endregion
	}
}
