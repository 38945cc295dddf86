/*
 * Sizes and positions one row of a leave-time table, with a leave-type label, an available-hours
 * value over a backing box, a taken-hours value and an underline. Each OnIdiomExtended block holds
 * one number per device size class and becomes a plain double when assigned. The constructor loads
 * the markup first, then AdaptForIdiom sets the font sizes and row height, then
 * AdaptComputationBox places every child in the AbsoluteLayout. Both steps write to named
 * elements, so neither can run before InitializeComponent.
 */
namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    using Views.Abstractions;
    using Views.Models;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class AvailableTimeCell : TransparentViewCell, IAdaptForIdiom
    {
        /// <summary>
        /// Bindable flag that defaults to false and flows one way from the binding source into the
        /// cell.
        /// </summary>
        public static readonly BindableProperty IsFMLAProperty = BindableProperty.Create(
            nameof(IsFMLA),
            typeof(bool),
            typeof(AvailableTimeCell),
            false,
            BindingMode.OneWay);

        private static readonly double _labelTextFontSize = new OnIdiomExtended<double>
        {
            SmallPhone = 11,
            Phone = 12,
            SmallTablet = 14,
            Tablet = SizingUtilities.HeightRatio * 18
        };

        /// <summary>
        /// Shared font size for all three value labels, including the leave-type label; the tablet
        /// entry scales with HeightRatio.
        /// </summary>
        private static readonly double _labelValueFontSize = new OnIdiomExtended<double>
        {
            SmallPhone = 14,
            Phone = 14,
            SmallTablet = 18,
            Tablet = SizingUtilities.HeightRatio * 23
        };

        public bool IsFMLA
        {
            get => (bool)GetValue(IsFMLAProperty);
            set => SetValue(IsFMLAProperty, value);
        }

        private double adaptedWidth = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth;
        private double adaptedHeight = CrossDisplay.ScreenHeight / SizingUtilities.DesignHeight;
        /// <summary>
        /// Placeholder row height, replaced with the real per-idiom height in AdaptForIdiom.
        /// </summary>
        private double height = new OnIdiomExtended<double>();

        public AvailableTimeCell()
        {
            // Must run first because the later calls write to elements that the markup creates.
            InitializeComponent();
            AdaptForIdiom();
            AdaptComputationBox();
        }

        public void AdaptForIdiom()
        {
            leaveTypeLabel.FontSize = _labelValueFontSize;
            hoursAvailableValue.FontSize = _labelValueFontSize;
            hoursTakenValue.FontSize = _labelValueFontSize;

            // SmallPhone and Phone rows are 50 tall, and tablet rows are 80, or 80 times
            // HeightRatio on a full tablet.
            height = new OnIdiomExtended<double> {
                SmallPhone = 50,
                Phone = 50,
                SmallTablet = 80,
                Tablet = 80 * SizingUtilities.HeightRatio
            };
            // The height goes to both the inner container and the cell so that the list row and
            // its content match.
            container.HeightRequest = height;
            this.Height = height;
        }

        private void AdaptComputationBox()
        {
            // Shared top offset for the three text labels, so that they line up on one baseline
            // row.
            double accountEdgePadding = new OnIdiomExtended<double>
            {
                SmallPhone = 2,
                Phone = 3,
                SmallTablet = 3,
                Tablet = 6
            };

            #region Leave Type Label

            double topPadding = new OnIdiomExtended<double>
            {
                SmallPhone = 20,
                Phone = 13,
                SmallTablet = 21,
                Tablet = SizingUtilities.HeightRatio * 30
            };

            double leaveTypeXPadding = new OnIdiomExtended<double>
            {
                SmallPhone = 19,
                Phone = 24 * SizingUtilities.WidthRatio,
                SmallTablet = 30,
                Tablet = 40 * SizingUtilities.WidthRatio
            };

            double leaveTypeWidth = new OnIdiomExtended<double>
            {
                SmallPhone = 100,
                Phone = 125,
                SmallTablet = 150,
                Tablet = 180 * SizingUtilities.WidthRatio
            };

            // With the flags set to None, x, y and width are absolute units and the height is
            // sized to the text.
            AbsoluteLayout.SetLayoutBounds(leaveTypeLabel, new Rectangle(
                leaveTypeXPadding, accountEdgePadding, leaveTypeWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(leaveTypeLabel, AbsoluteLayoutFlags.None);

            #endregion

            #region Hours Available

            double rightColumnLabelWidth = new OnIdiomExtended<double>
			{
                SmallPhone = 50,
                Phone = 51,
                SmallTablet = 65,
                Tablet = 80 * SizingUtilities.WidthRatio
            };

            double rightColumnLeftPadding = new OnIdiomExtended<double>
            {
                SmallPhone = 123,
                Phone = 159 * SizingUtilities.WidthRatio,
                SmallTablet = 186,
                Tablet = 263 * SizingUtilities.WidthRatio
            };

            AbsoluteLayout.SetLayoutBounds(hoursAvailableValue, new Rectangle(
                rightColumnLeftPadding, accountEdgePadding, rightColumnLabelWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(hoursAvailableValue, AbsoluteLayoutFlags.None);

            #endregion

            #region Box

            // The box starts a little left of the available-hours column and spans the label width
            // plus a margin. On SmallPhone it starts at 123 - 9 = 114 and is 12 + 50 = 62 wide, so
            // it ends at 176, which is before the taken-hours column at 191.
            double xBoxOffset = rightColumnLeftPadding - new OnIdiomExtended<double>
            {
                SmallPhone = 9,
                Phone = 13,
                SmallTablet = 15,
                Tablet = 15 * SizingUtilities.WidthRatio
            };

            // The box starts at the top of the row while the labels sit at accountEdgePadding, so
            // the box also covers the space above the text.
            double yBoxOffset = 0;

            double boxOffSetHeight = new OnIdiomExtended<double>
            {
                SmallPhone = 23,
                Phone = 28,
                SmallTablet = 33,
                Tablet = SizingUtilities.HeightRatio * 44
            };

            double boxOffSetWidth = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 25,
                SmallTablet = 28,
                Tablet = 30 * SizingUtilities.WidthRatio
            } + rightColumnLabelWidth;

            AbsoluteLayout.SetLayoutBounds(hoursAvailableBox, new Rectangle(
                xBoxOffset, yBoxOffset, boxOffSetWidth, boxOffSetHeight));
            AbsoluteLayout.SetLayoutFlags(hoursAvailableBox, AbsoluteLayoutFlags.None);

            #endregion

            #region Hours Taken

            double thirdColumnLeftPadding = new OnIdiomExtended<double>
            {
                SmallPhone = 191,
                Phone = 228 * SizingUtilities.WidthRatio,
                SmallTablet = 290,
                Tablet = 397 * SizingUtilities.WidthRatio
            };

            // The taken-hours value reuses the available-hours label width, so the two numeric
            // columns are the same width.
            AbsoluteLayout.SetLayoutBounds(hoursTakenValue, new Rectangle(
                thirdColumnLeftPadding, accountEdgePadding, rightColumnLabelWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(hoursTakenValue, AbsoluteLayoutFlags.None);

            #endregion

            #region Underline

            double underlineXPadding = new OnIdiomExtended<double>
            {
                SmallPhone = 19,
                Phone = 24,
                SmallTablet = 29.5,
                Tablet = 39.5 * SizingUtilities.WidthRatio
            };

            // The underline sits below the label row. On SmallPhone, y is 2 + 28 = 30.
            double underlineYPadding = accountEdgePadding + new OnIdiomExtended<double>
            {
                SmallPhone = 28,
                Phone = 31.5,
                SmallTablet = 42,
                Tablet = 49 * SizingUtilities.HeightRatio
            };

            // Only the width is proportional: 0.85 means 85% of the layout's width, while x, y and
            // the auto height stay absolute.
            AbsoluteLayout.SetLayoutBounds(underline, new Rectangle(
                underlineXPadding, underlineYPadding, 0.85, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(underline, AbsoluteLayoutFlags.WidthProportional);

            #endregion
        }
    }
}
