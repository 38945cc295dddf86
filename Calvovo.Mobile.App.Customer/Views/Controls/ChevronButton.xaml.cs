/*
 * A grid-based button whose height, padding, column width, chevron size, icon size and label font
 * size are set in code when it is constructed. Height grows in proportion to screen width. The
 * icon and label scale by the same factor as the height. The chevron and first column scale by
 * BenefitDetailPage.ContentWidthRatio instead.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class ChevronButton : CommandableGrid, IAdaptForIdiom
	{
		public static readonly BindableProperty IconSourceProperty =
			BindableProperty.Create(
				nameof(IconSource),
				typeof(ImageSource),
				typeof(ChevronButton));

		public static readonly BindableProperty TextProperty =
			BindableProperty.Create(
				nameof(Text),
				typeof(string),
				typeof(ChevronButton));

		/// <summary>
		/// Evaluated once per process; the OnIdiomExtended value is converted implicitly to a
		/// double.
		/// </summary>
		public static readonly double DesignHeight = new OnIdiomExtended<double>
										{
											SmallPhone = 42.5,
											Phone = 46,
											SmallTablet = 64,
											Tablet = 76.1
										};

		public ChevronButton()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because AdaptForIdiom writes to col1, chevron, icon
			// and label, which are null until the XAML has loaded.
			AdaptForIdiom();
		}

		public ImageSource IconSource
		{
			get
			{
				return (ImageSource)GetValue(IconSourceProperty);
			}
			set
			{
				SetValue(IconSourceProperty, value);
			}
		}

		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		public void AdaptForIdiom()
		{
			// Scales the design height by screen width over design width: when the screen is twice
			// the design width, the height doubles.
			double desiredControlHeight = (CrossDisplay.ScreenWidth * DesignHeight) / SizingUtilities.DesignWidth;
			// Works out to ScreenWidth / DesignWidth, so 1 on a screen exactly the design width.
			double screenRatio = desiredControlHeight / DesignHeight;

			HeightRequest = desiredControlHeight;

			Padding = BenefitDetailPage.CommonHorizontalMargin;

			col1.Width = BenefitDetailPage.ContentWidthRatio *
				new OnIdiomExtended<double>
				{
					SmallPhone = 32.3,
					Phone = 36,
					SmallTablet = 43.2,
					Tablet = 59.2
				};

			chevron.HeightRequest = BenefitDetailPage.ContentWidthRatio *
				new OnIdiomExtended<double>
				{
					SmallPhone = 17.12,
					Phone = 19.33,
					SmallTablet = 23.99,
					Tablet = 31.99
				};

			chevron.WidthRequest = BenefitDetailPage.ContentWidthRatio *
				new OnIdiomExtended<double>
				{
					SmallPhone = 9.51,
					Phone = 10.74,
					SmallTablet = 13.33,
					Tablet = 17.77
				};

			icon.HeightRequest = screenRatio *
				new OnIdiomExtended<double>
				{
					SmallPhone = 18.5,
					Phone = 21,
					SmallTablet = 26,
					Tablet = 34.63
				};

			// Keeps the icon wider than it is tall: a height of 21 gives a width of 24.
			icon.WidthRequest = icon.HeightRequest / 0.875;

			label.FontSize = screenRatio *
				new OnIdiomExtended<double>
				{
					SmallPhone = 12,
					Phone = 15,
					SmallTablet = 22,
					Tablet = 24
				};
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Derives the label's id only when the label has none of its own and the control has
			// one, so "Next" gives "Next_Label".
			if (string.IsNullOrWhiteSpace(label.AutomationId) && !string.IsNullOrWhiteSpace(AutomationId))
			{
				label.AutomationId = $"{AutomationId}_Label";
			}
		}
	}
}
