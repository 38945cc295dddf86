/*
 * Sizes and spaces a cell that holds a name label, two status labels and an accent strip, turning
 * per-device design values into measures scaled by SizingUtilities.WidthRatio. The scaled values
 * are fixed as fields when the cell is built. AdaptForIdiom, which the constructor runs right
 * after InitializeComponent, then applies them to the named XAML elements.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class AbsenceHistoryProtectionCell : TransparentViewCell, Abstractions.IAdaptForIdiom
	{
		private readonly double AccentWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 6.75, 
			Phone = 9, 
			SmallTablet = 11.25,
			Tablet = 15
		};
        
		private readonly double LabelX = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 19.5, 
			Phone = 26,
			SmallTablet = 36.975,
			Tablet = 49.3
		};

		/// <summary>
		/// Serves as both the name label's top margin and the status container's bottom margin, so
		/// the text block gets the same inset above and below.
		/// </summary>
		private readonly double NameLabelY = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 9.75,
			Phone = 13,
			SmallTablet = 15.9,
			Tablet = 21.2
		};

		private readonly double NameFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 10.5, 
			Phone = 14,
			SmallTablet = 15,
			Tablet = 20
		};

		private readonly double Spacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 9, 
			Phone = 11,
			SmallTablet = 9.6675,
			Tablet = 11.89
		};

		private readonly double StatusFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 9, 
			Phone = 12,
			SmallTablet = 12,
			Tablet = 16
		};
        
		public AbsenceHistoryProtectionCell ()
		{
			InitializeComponent ();
			AdaptForIdiom ();
		}

		public void AdaptForIdiom ()
		{
			// The horizontal margin comes from the detail page's shared constant, so the cell
			// keeps the same side inset as that page.
			container.Margin = new Thickness (AbsenceHistoryDetailPage.CommonMarginX, 0);

			spacerRow.Height = Spacing;

			nameLabel.Margin = new Thickness (LabelX, NameLabelY, LabelX, 0);

			nameLabel.FontSize = NameFontSize;

			statusContainer.Margin = new Thickness (LabelX, 0, LabelX, NameLabelY);

			statusLabel1.FontSize = StatusFontSize;
            
			statusLabel2.FontSize = StatusFontSize;

			// The accent strip's width is scaled the same way as the text measures.
			cardAccent.WidthRequest = AccentWidth;
		}
	}
}
