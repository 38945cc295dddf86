/*
 * Builds a grid control with a top label, a bottom label and a chevron, all sized from screen
 * width. AdaptForIdiom runs once from the constructor after the XAML is loaded and sets the
 * height, label margins, chevron size and font sizes. When the binding context changes, it derives
 * automation IDs for both labels from the control's own AutomationId.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class ChevronTwoLabelButton : CommandableGrid, Abstractions.IAdaptForIdiom
	{
		public static readonly BindableProperty BottomTextProperty = BindableProperty.Create ("BottomText", typeof(string), typeof(ChevronTwoLabelButton));

		public static readonly BindableProperty TopTextProperty = BindableProperty.Create ("TopText", typeof(string), typeof(ChevronTwoLabelButton));

		public static readonly double CommonMarginX = new OnIdiomExtended<double>
		{
			SmallPhone = 15, 
			Phone = 20, 
			SmallTablet = 79.05,
			Tablet = 105.4
		};

		public static readonly double DesignHeight = new OnIdiomExtended<double>
		{
			SmallPhone = 61,
			Phone = 66,
			SmallTablet = 82.5,
			Tablet = 110
		};

		public ChevronTwoLabelButton ()
		{
			InitializeComponent ();
			AdaptForIdiom ();
		}

		public string BottomText
		{
			get{ return (string)GetValue (BottomTextProperty); }
			set{ SetValue (BottomTextProperty, value); }
		}

		public string TopText
		{
			get{ return (string)GetValue (TopTextProperty); }
			set{ SetValue (TopTextProperty, value); }
		}

		public void AdaptForIdiom ()
		{
			var height = CrossDisplay.ScreenWidth * DesignHeight / SizingUtilities.DesignWidth;

			// Equals screen width over design width, because height is DesignHeight times that
			// ratio; e.g. a Phone height of 99 against 66 gives 1.5, so the fonts become 19.5 and
			// 27.
			var heightRatio = height / DesignHeight;

			HeightRequest = height;

			labelContainer.Margin = new Thickness (CommonMarginX, 0);

			// The chevron height takes the design value unscaled; only its width is multiplied by
			// the benefit page's content ratio.
			chevron.HeightRequest = new OnIdiomExtended<double>
			{
				SmallPhone = 17.12, 
				Phone = 19.33,
				SmallTablet = 22.725,
				Tablet = 30.30
			};

			chevron.WidthRequest = BenefitDetailPage.ContentWidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 9.51,
				Phone = 10.74,
				SmallTablet = 12.6225,
				Tablet = 16.83
			};

			bottomLabel.FontSize = heightRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 10.4, 
				Phone = 13, 
				SmallTablet = 12, 
				Tablet = 16
			};

			topLabel.FontSize = heightRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 14.4, 
				Phone = 18, 
				SmallTablet = 15, 
				Tablet = 20
			};
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			// Runs only while the top label has no ID and the control has one, so later context
			// changes leave the IDs alone; e.g. "Save" gives "Save_Label" and "Save_BottomLabel".
			if (string.IsNullOrWhiteSpace (topLabel.AutomationId) && !string.IsNullOrWhiteSpace (AutomationId)) 
			{
				topLabel.AutomationId = string.Format ("{0}{1}", AutomationId, "_Label");
				bottomLabel.AutomationId = string.Format ("{0}{1}", AutomationId, "_BottomLabel");
			}
		}
	}
}
