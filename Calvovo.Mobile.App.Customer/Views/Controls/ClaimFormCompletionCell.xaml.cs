/*
 * Sizes a transparent list cell for the current device idiom. Each dimension is picked from four
 * idiom values (small phone, phone, small tablet, tablet) and multiplied by
 * SizingUtilities.WidthRatio, then applied to the named container, image and label. The
 * constructor runs AdaptForIdiom once, right after InitializeComponent, which creates the named
 * elements it writes to.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class ClaimFormCompletionCell : TransparentViewCell, IAdaptForIdiom
	{
		public ClaimFormCompletionCell()
		{
			InitializeComponent();
            AdaptForIdiom();
		}

        public void AdaptForIdiom()
        {
            double horizontalMargin;
            // This is the horizontal margin only, and the vertical margin is zero; with a
            // WidthRatio of 1 a phone gets 26.5 on each side.
            horizontalMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 22f,
                Phone = 26.5f,
                SmallTablet = 200.4375f,
                Tablet = 267.25f
            };

            container.Margin = new Thickness(horizontalMargin, 0);

            double adaptedImageLength;

            adaptedImageLength = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 17.97,
                Phone = 21.05,
                SmallTablet = 24,
                Tablet = 32
            };

            // Width and height take the same value, so the image stays square.
            image.HeightRequest = adaptedImageLength;
            image.WidthRequest = adaptedImageLength;

            double labelFontSize;
            double leftMargin;
            double rightMargin;

            labelFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 13,
                Phone = 15,
                SmallTablet = 15.75,
                Tablet = 21
            };

            leftMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 15.75,
                Tablet = 21
            };

            rightMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 11,
                Phone = 13,
                SmallTablet = 14.25,
                Tablet = 19
            };

            // The value in leftMargin becomes the label's top margin and rightMargin its bottom
            // margin, while the left and right sides stay zero.
            label.Margin = new Thickness(0, leftMargin, 0, rightMargin);

            label.FontSize = labelFontSize;
        }
	}
}
