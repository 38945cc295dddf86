/*
 * Lays out a payment list cell per device idiom, scaling most sizes by SizingUtilities.WidthRatio
 * and taking its horizontal margin from MyPaymentsPage.CommonHorizontalMargin. AdaptForIdiom is
 * called once from the constructor after InitializeComponent. It sets the cell height, the
 * container margin and height, the grid padding, the row and column sizes, the separator and the
 * label fonts. Some steps read values set by earlier ones: the separator margin and the second
 * column width are derived from the grid padding, so the order of assignments matters.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class MyPaymentsCell : TransparentViewCell, IAdaptForIdiom
	{
        public static readonly BindableProperty CommandContextProperty =
            BindableProperty.Create("CommandContext",
            typeof(object),
            typeof(BenefitsCell),
            default(object));

        /// <summary>
        /// Wraps CommandContextProperty so bindings and code read and write the same stored value.
        /// </summary>
        public object CommandContext
        {
            get
            {
                return GetValue(CommandContextProperty);
            }
            set
            {
                SetValue(CommandContextProperty, value);
            }
        }

        public MyPaymentsCell()
		{
			InitializeComponent();
            AdaptForIdiom();
		}

        public void AdaptForIdiom()
        {
            OnIdiomExtended<double> height = new OnIdiomExtended<double>
            {
                Phone = 85.42,
                SmallTablet = 115,
                Tablet = 122.61
            };

            double adaptedHeight = SizingUtilities.WidthRatio * (double)height;
            var margin = MyPaymentsPage.CommonHorizontalMargin;

            double topBottomMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                Phone = 8.30,
                Tablet = 10.20
            };
            // The cell height is the scaled row height plus twice topBottomMargin; on a phone with
            // a WidthRatio of 1 that is 85.42 + 16.6 = 102.02.
            Height = adaptedHeight + (2 * topBottomMargin);
            // The extra 2 * topBottomMargin is split unevenly, about 42% above and 58% below; for
            // 16.6 that gives 7.0 on top and 9.6 at the bottom. The left margin value is used for
            // both sides.
            container.Margin = new Thickness(margin.Left, (2 * topBottomMargin) * 0.421686747, margin.Left, (2 * topBottomMargin) * 0.578313253);
            container.HeightRequest = adaptedHeight + (2 * topBottomMargin);

            grid.Padding = new OnIdiomExtended<Thickness>()
            {
                Phone = new Thickness(SizingUtilities.WidthRatio * 17.5),
                SmallPhone = new Thickness(SizingUtilities.WidthRatio * 17.5),
                SmallTablet = new Thickness(SizingUtilities.WidthRatio * 42, SizingUtilities.WidthRatio * 26.25, 0, SizingUtilities.WidthRatio * 26.25),
                Tablet = new Thickness(SizingUtilities.WidthRatio * 48, SizingUtilities.WidthRatio * 30, 0, SizingUtilities.WidthRatio * 30)
            };

            // This must follow the grid padding assignment because it reads grid.Padding.Top. The
            // negative vertical margin lets the separator reach into the padding: on a phone with
            // a WidthRatio of 1 it is -(17.5 - 10.2) = -7.3 above and below.
            separator.Margin = new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(0),
                Phone = new Thickness(0, -(grid.Padding.Top - SizingUtilities.WidthRatio * 10.2)),
                Tablet = new Thickness(0, -(grid.Padding.Top - SizingUtilities.WidthRatio * 10.2))
            };

            separator.IsVisible = new OnIdiomExtended<bool>()
            {
                SmallPhone = false,
                Phone = true,
                Tablet = true
            };

            col1.Width = new OnIdiomExtended<GridLength>()
            {
                SmallPhone = GridLength.Auto,
                Phone = GridLength.Auto,
                Tablet = new GridLength(2, GridUnitType.Star)
            };

            // For the Tablet idiom this spacer column equals the grid's left padding, so it
            // depends on grid.Padding being set first; both phone idioms collapse it to zero.
            col2.Width = new GridLength((double)new OnIdiomExtended<double>()
            {
                SmallPhone = 0,
                Phone = 0,
                Tablet = grid.Padding.Left
            });

            // Only the tablet idioms give this column a width; both phone idioms get zero.
            col3.Width = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 0,
                Phone = 0,
                SmallTablet = 117.25,
                Tablet = 125.7
            };

            row0.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 25.0,
                Phone = 25.0,
                Tablet = 31.6
            };

            identifierLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 19,
                Phone = 19,
                Tablet = 22
            };

            amountLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 14,
                Phone = 14,
                Tablet = 17
            };

            postedLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 12,
                Phone = 12,
                Tablet = 14
            };

            postedLabel.Margin = new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(0, 0, 0, SizingUtilities.WidthRatio * 1.0),
                Phone = new Thickness(0, 0, 0, SizingUtilities.WidthRatio * 1.0),
                Tablet = new Thickness(0, 0, 0, SizingUtilities.WidthRatio * 1.5)
            };

            viewLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                Phone = 13,
                Tablet = 17
            };
        }
	}
}
