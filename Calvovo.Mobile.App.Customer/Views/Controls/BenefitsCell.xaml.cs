/*
 * Lays out one row of the benefits list in code once the XAML elements exist. AdaptForIdiom sets
 * per-idiom margins, a fixed row height, font sizes and absolute positions for three stacked
 * labels, the oiBox strip, an icon and removeIcon. Most lengths are a per-idiom base number
 * multiplied by SizingUtilities.WidthRatio, so the layout scales with screen width. The cell's
 * Height is built from the same numbers, so the row and its content agree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class BenefitsCell : TransparentViewCell, IAdaptForIdiom
    {
        public BenefitsCell()
        {
            // InitializeComponent has to run first because it creates the elements named in the
            // XAML (container, the three labels, oiBox, icon and removeIcon). AdaptForIdiom would
            // throw null references without them.
            InitializeComponent();

            AdaptForIdiom();
        }

        /// <summary>
        /// Backed by a bindable property so XAML bindings can set it. It accepts any object and
        /// defaults to null.
        /// </summary>
        public static readonly BindableProperty CommandContextProperty = BindableProperty.Create("CommandContext", typeof(object), typeof(BenefitsCell), default(object));

        public object CommandContext
        {
            get { return GetValue(CommandContextProperty); }
            set { SetValue(CommandContextProperty, value); }
        }

        public void AdaptForIdiom()
        {
            // Left and right margins are copied from BenefitsPage.CommonHorizontalMargin for every
            // idiom, and only top and bottom vary. On tablets top and bottom scale with
            // WidthRatio, while the phone values stay fixed.
            Thickness commonMargins = BenefitsPage.CommonHorizontalMargin;

            container.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(commonMargins.Left, 7.1, commonMargins.Right, 9.0),
                Phone = new Thickness(commonMargins.Left, 8.6, commonMargins.Right, 11.0),
                SmallTablet = new Thickness(commonMargins.Left, SizingUtilities.WidthRatio * 14.625, commonMargins.Right, 9.6675 * SizingUtilities.WidthRatio),
                Tablet = new Thickness(commonMargins.Left, SizingUtilities.WidthRatio * 20.5, commonMargins.Right, 11.89 * SizingUtilities.WidthRatio),
            };

            // fixedHeight is the content height without margins, and the margin's top plus bottom
            // is added below. Example with the Phone values and WidthRatio 1: 88.42 + (8.6 + 11.0)
            // = 108.02.
            double fixedHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 72.94,
                Phone = 88.42,
                SmallTablet = 107.5425,
                Tablet = 143.39,
            };
            // This reads container.Margin back, so it must come after the margin is assigned
            // above. Otherwise the previous margin's thickness would be added instead.
            Height = fixedHeight + container.Margin.VerticalThickness;

            //Common constants used to calculate the elements' position and size.
            double textXPosition = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 89.10,
                Phone = 108.0,
                SmallTablet = 131.325,
                Tablet = 175.10
            };
            // This is the width left for the labels: screen width minus the text's left offset,
            // both outer margins and a per-idiom right gap. Example with the Phone values,
            // WidthRatio 1, a 375-wide screen and margins of 16 per side: 375 - 108 - 32 - 14 =
            // 221.
            double labelWidth = CrossDisplay.ScreenWidth - textXPosition - commonMargins.HorizontalThickness - SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 12, //Space between the end of the container and the end of the labels that follow. 
                Phone = 14,
                SmallTablet = 16.5,
                Tablet = 22.0
            };

            identifierLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 11,
                Phone = 12,
                SmallTablet = 13.5,
                Tablet = 18.0
            };
            double identifierYPosition = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 7.9,
                Phone = 12.0,
                SmallTablet = 14.625,
                Tablet = 19.5
            };
            // The three labels share textXPosition and labelWidth, so they form one left-aligned
            // column and differ only in Y. Their heights are left to AutoSize, and flag None makes
            // every other bound an absolute value rather than a fraction.
            AbsoluteLayout.SetLayoutBounds(identifierLabel, new Rectangle(textXPosition, identifierYPosition, labelWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(identifierLabel, AbsoluteLayoutFlags.None);

            nameLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 14,
                Phone = 19,
                SmallTablet = 22.5,
                Tablet = 30.0
            };
            double nameYPosition = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 22.9,
                Phone = 29,
                SmallTablet = 35.25,
                Tablet = 47.0
            };
            AbsoluteLayout.SetLayoutBounds(nameLabel, new Rectangle(textXPosition, nameYPosition, labelWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(nameLabel, AbsoluteLayoutFlags.None);

            statusLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 11,
                Phone = 12,
                SmallTablet = 13.5,
                Tablet = 18.0
            };
            double statusYPosition = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 46.5,
                Phone = 60.0,
                SmallTablet = 72.975,
                Tablet = 97.3
            };
            AbsoluteLayout.SetLayoutBounds(statusLabel, new Rectangle(textXPosition, statusYPosition, labelWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(statusLabel, AbsoluteLayoutFlags.None);

            double oiBoxWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 10.29,
                Phone = 12.47,
                SmallTablet = 15.165,
                Tablet = 20.22
            };
            // Y 0 and height 1 are proportional, so oiBox runs the full height of the layout at
            // its left edge. Its width stays an absolute, WidthRatio-scaled value.
            AbsoluteLayout.SetLayoutBounds(oiBox, new Rectangle(0, 0, oiBoxWidth, 1));
            AbsoluteLayout.SetLayoutFlags(oiBox, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);

            double iconSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 43.72,
                Phone = 53.0,
                SmallTablet = 64.4625,
                Tablet = 85.95
            };
            double iconXMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 23.9,
                Phone = 33.0,
                SmallTablet = 35.25,
                Tablet = 47.0
            };
            // A proportional Y of 0.5 centres the square icon vertically whatever the row height.
            // X is an absolute offset from the left.
            AbsoluteLayout.SetLayoutBounds(icon, new Rectangle(iconXMargin, 0.5, iconSize, iconSize));
            AbsoluteLayout.SetLayoutFlags(icon, AbsoluteLayoutFlags.YProportional);

            //Common constants used to calculate the size and position of the remove button.
            Point iconSizeRatio = new OnIdiomExtended<Point>
            {
                Phone = new Point(0.045466 * CrossDisplay.ScreenWidth, 0.028875 * CrossDisplay.ScreenHeight),
                Tablet = new Point(0.026830 * CrossDisplay.ScreenWidth, 0.023370 * CrossDisplay.ScreenHeight)
            };
            Point iconPositionRatio = new OnIdiomExtended<Point>
            {
                Phone = new Point(0.02933 * CrossDisplay.ScreenWidth, 0.012144 * CrossDisplay.ScreenHeight),
                Tablet = new Point(0.015527 * CrossDisplay.ScreenWidth, 0.0089070 * CrossDisplay.ScreenHeight)
            };

            // Unlike the other elements, removeIcon is sized and placed from fractions of the full
            // screen width and height, not from WidthRatio. Each Point carries the horizontal
            // value in X and the vertical one in Y. Example with the Phone values on a 375 by 667
            // screen: about 17.05 wide and 19.26 high, at (11.0, 8.1).
            AbsoluteLayout.SetLayoutBounds(removeIcon, new Rectangle(iconPositionRatio.X, iconPositionRatio.Y, iconSizeRatio.X, iconSizeRatio.Y));
            AbsoluteLayout.SetLayoutFlags(removeIcon, AbsoluteLayoutFlags.None);
        }
    }
}
