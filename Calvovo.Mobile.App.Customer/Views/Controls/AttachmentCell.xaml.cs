/*
 * Sizes an attachment list cell for the current device idiom. The constructor loads the XAML, then
 * AdaptForIdiom scales the column widths, row height, icon, label font and chevron by
 * SizingUtilities.WidthRatio. CommandContext is a bindable slot for any object carried by the
 * cell.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class AttachmentCell : TransparentViewCell, IAdaptForIdiom
	{
		public static readonly BindableProperty CommandContextProperty = BindableProperty.Create("CommandContext", typeof(object), typeof(FromYouCell), null, BindingMode.OneWay);
		public object CommandContext { get { return GetValue(CommandContextProperty); } set { SetValue(CommandContextProperty,value); } }		
		/// <summary>
		/// Inset in design units for each idiom, scaled once to screen units and applied to both
		/// sides of the container.
		/// </summary>
		private static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double>{ SmallPhone = 22, Phone = 26.5, SmallTablet = 115.5, Tablet = 154 };
		private static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

		public AttachmentCell ()
		{
			InitializeComponent ();

			AdaptForIdiom ();
		}

		public void AdaptForIdiom ()
		{
			container.Margin = CommonHorizontalMargin;
			col0.Width = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double>{ SmallPhone = 38.5, Phone = 45.5, SmallTablet = 47.5, Tablet = 50.5 };
			col2.Width = SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double>{ SmallPhone = 15.5, Phone = 18, SmallTablet = 36.3125, Tablet = 41.5 };
			
			row0.Height = new GridLength(SizingUtilities.WidthRatio * 
				new OnIdiomExtended<double>{SmallPhone = 53.1, Phone = 62, SmallTablet = 62, Tablet = 67});

			// The icon is 15% taller than its per-idiom design value; a Phone at ratio 1 gives
			// 17.57 × 1.15 ≈ 20.21. Its width fills the first column exactly.
			icon.HeightRequest = SizingUtilities.WidthRatio * 1.15 * 
				new OnIdiomExtended<double>{ SmallPhone = 14.58, Phone = 17.57, SmallTablet = 21.39375, Tablet = 24.45 };
			icon.WidthRequest = col0.Width.Value;

			label.FontSize =  SizingUtilities.WidthRatio * new OnIdiomExtended<double>{ SmallPhone = 13, Phone = 16, SmallTablet = 19.25, Tablet=22 };
			// The font family is also chosen per idiom: semibold on phones, regular on tablets.
			label.FontFamily = new OnIdiomExtended<string> { Phone = Fonts.OpenSansSemiBold, Tablet = Fonts.OpenSansRegular };

			chevron.HeightRequest = SizingUtilities.WidthRatio * new OnIdiomExtended<double>{SmallPhone = 16.57, Phone = 19.33, Tablet = 19.33};
			chevron.WidthRequest = SizingUtilities.WidthRatio * new OnIdiomExtended<double>{SmallPhone = 9.2, Phone = 10.74, Tablet = 10.74};
		}
	}
}
