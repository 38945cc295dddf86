/*
 * Lays out a transparent list cell whose height scales with screen width, and exposes one bindable
 * object, CommandContext, that flows one way from its source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class AbsenceHistoryCell : TransparentViewCell, Abstractions.IAdaptForIdiom
	{
		public static readonly BindableProperty CommandContextProperty = BindableProperty.Create ("CommandContext", 
			typeof(object), 
			typeof(AbsenceHistoryCell),
			default(object),
			BindingMode.OneWay);
		
		public static readonly double DesignHeight = new OnIdiomExtended<double>
		{
			SmallPhone = 61,
			Phone = 66,
			SmallTablet = 82.5,
			Tablet = 110
		};

		public AbsenceHistoryCell ()
		{
			InitializeComponent ();
			AdaptForIdiom ();
		}

		public void AdaptForIdiom ()
		{
			// Scales the design height by screen width over design width; e.g. with a screen twice
			// the design width, a design height of 66 gives a row height of 132.
			var height = CrossDisplay.ScreenWidth * DesignHeight / SizingUtilities.DesignWidth;

			Height = height;
		}

		public object CommandContext 
		{
			get { return GetValue (CommandContextProperty); }
			set { SetValue (CommandContextProperty, value); }
		}
    }
}
