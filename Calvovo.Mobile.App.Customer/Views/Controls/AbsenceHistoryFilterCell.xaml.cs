/*
 * Drives a filter row whose toggle state flips on tap or is set by the direction of a horizontal
 * pan. AdaptForIdiom runs once after the XAML elements exist and scales the row height, label font
 * size and container padding. IsToggled binds two-way by default, so each gesture result is
 * written back to its bound source.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class AbsenceHistoryFilterCell : TransparentViewCell, Abstractions.IAdaptForIdiom
	{
		public static readonly BindableProperty CommandContextProperty = BindableProperty.Create ("CommandContext",
			typeof(object),
			typeof(AbsenceHistoryFilterCell),
			default(object),
			BindingMode.OneWay);

		public static readonly BindableProperty IsToggledProperty = BindableProperty.Create ("IsToggled", 
			typeof(bool), 
			typeof(AbsenceHistoryFilterCell),
			false,
			defaultBindingMode: BindingMode.TwoWay);
		
		public static readonly BindableProperty TextProperty = BindableProperty.Create ("Text",
			typeof(string), 
			typeof(AbsenceHistoryFilterCell),
			default(string),
			BindingMode.TwoWay);
		
		public static readonly double DesignHeight = new OnIdiomExtended<double>
		{
			SmallPhone = 34, 
			Phone = 54
		};

		public const string ToggleSelectedCommand = "ToggleSelectedCommand";

		/// <summary>
		/// Computed during field initialization, before the constructor body runs, so AdaptForIdiom
		/// can apply it to the label.
		/// </summary>
		private double FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			SmallPhone = 11.25, 
			Phone = 15,
			SmallTablet = 16.5,
			Tablet = 22
		};

		/// <summary>
		/// Horizontal offset of the pan in progress; it is zero between gestures.
		/// </summary>
		private double panPositionX = 0.0;

		public AbsenceHistoryFilterCell ()
		{
			InitializeComponent ();
			AdaptForIdiom ();
		}

		public void AdaptForIdiom ()
		{
			var height = CrossDisplay.ScreenWidth * DesignHeight / SizingUtilities.DesignWidth;

			Height = height;

			label.FontSize = FontSize;

			container.Padding = new Thickness (AbsenceHistoryFilterPage.CommonMarginX, 0);
		}

		public object CommandContext 
		{
			get { return GetValue (CommandContextProperty); }
			set { SetValue (CommandContextProperty, value); }
		}

		public bool IsToggled
		{
			// Reads the stored value as text and compares it to "true" ignoring case; a null value
			// falls back to "False" and so reads as false.
			get{ return (GetValue (IsToggledProperty)?.ToString() ?? false.ToString()).ToLower().Equals (true.ToString().ToLower()); }
			set{ SetValue (IsToggledProperty, value); }
		}
		
		public string Text 
		{
			get { return (string)GetValue (TextProperty); }
			set { SetValue (TextProperty, value); }
		}

		void Handle_PanUpdated (object sender, PanUpdatedEventArgs e)
		{
			switch (e.StatusType) {
				case GestureStatus.Running:
					panPositionX = e.TotalX;
					break;
				case GestureStatus.Completed:
					// Only a net rightward pan turns the toggle on; e.g. a TotalX of 40 sets true,
					// while -40 or 0 sets false.
					IsToggled = panPositionX > 0;
					panPositionX = 0.0;
					break;
				case GestureStatus.Canceled:
					panPositionX = 0.0;
					break;
				default:
					// Started and any other states leave the offset untouched.
					return;
			}
		}

		void Handle_Tapped (object sender, EventArgs e)
		{
			IsToggled = !IsToggled;
		}
    }
}
