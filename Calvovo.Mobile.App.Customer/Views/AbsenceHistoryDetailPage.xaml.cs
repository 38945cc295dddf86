/*
 * Lays out the absence history detail page in code by placing four vertically stacked regions in
 * an AbsoluteLayout: the navigation header, a header block, a period strip and a list area. Every
 * size, margin and font size is a per-idiom base value multiplied by SizingUtilities.WidthRatio.
 * The constructor loads the XAML, then AdaptForIdiom runs one adapter per region, and then
 * CrossDisplay adds safe-area padding to the page. Each region's y is the sum of the fixed heights
 * above it, so changing one height constant moves every region below it.
 */
using System;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Device = Xamarin.Forms.Device;
using ScrollView = Xamarin.Forms.ScrollView;
using Calvovo.Mobile.App.Customer.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class AbsenceHistoryDetailPage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Public and static, so other types can read it; it is computed once when the type
        /// initialises. For example, the Phone base of 27 with a WidthRatio of 2 gives 54.
        /// </summary>
        public static readonly double CommonMarginX = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 20.25, Phone = 27.0, SmallTablet = 121.875, Tablet = 162.5};

        /// <summary>
        /// Instance fields are evaluated before the constructor body runs, so they are ready when
        /// AdaptForIdiom reads them. This height belongs to the header block and is separate from
        /// CustomHeader.HeaderHeight, which is the navigation bar's height.
        /// </summary>
        private readonly double HeaderHeight = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 120, Phone = 150, SmallTablet = 150, Tablet = 200};
        private readonly double ListHeaderSpacing = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 2.25, Phone = 3, SmallTablet = 21, Tablet = 28};
        private readonly double ListHeaderContainerHeight = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 133.5, Phone = 178, SmallTablet = 210, Tablet = 280};
        private readonly double CommonMarginY = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 22.5, Phone = 30.0, SmallTablet = 22.5, Tablet = 30.0};
        private readonly double PeriodHeight = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 41.25, Phone = 55.0, SmallTablet = 61.875, Tablet = 82.5};
        private readonly double HeaderTitleFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 22.5, Phone = 30, SmallTablet = 33.75, Tablet = 45};
        private readonly double SubtitleFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 9, Phone = 12, SmallTablet = 12, Tablet = 16};
        private readonly double SubtitleSpacing = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 10.875, Phone = 14.5, SmallTablet = 30, Tablet = 40};
        private readonly double SubtitleBottomMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 23.25, Phone = 31, SmallTablet = 21.75, Tablet = 29};
        private readonly double ReasonValueFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 10.5, Phone = 14, SmallTablet = 15, Tablet = 20};
        private readonly double StatusValueFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 9, Phone = 12, SmallTablet = 15, Tablet = 20};
        private readonly double ProtectionsTitleFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 12, Phone = 16, SmallTablet = 21, Tablet = 28};
        private readonly double ProtectionsDescriptionFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>  {SmallPhone = 9.75, Phone = 13, SmallTablet = 14.25, Tablet = 19};

        public AbsenceHistoryDetailPage()
        {
            // Must run before AdaptForIdiom, because it creates the named XAML elements that the
            // adapters set. Without it those fields would still be null.
            InitializeComponent();
            AdaptForIdiom();

            CrossDisplay.AddSafeAreaPadding(this, false, true, false, false);
        }

        /// <summary>
        /// Each adapter works out its own position from constants and static values and never reads
        /// another adapter's output, so the call order does not affect the results.
        /// </summary>
        public void AdaptForIdiom()
        {
            AdaptNavigationHeader();
            AdaptHeader();
            AdaptPeriod();
            AdaptListView();
        }

        void AdaptHeader()
        {
            // WidthProportional makes the width of 1 mean the full layout width, while x, y and
            // height stay in absolute units. The block starts right below the navigation header.
            AbsoluteLayout.SetLayoutBounds(headerContainer, new Rectangle(
                                                           x: 0,
                                                           y: CustomHeader.HeaderHeight,
                                                           width: 1,
                                                           height: HeaderHeight));
            AbsoluteLayout.SetLayoutFlags(headerContainer, AbsoluteLayoutFlags.WidthProportional);

            // The reason column gets two thirds of the width left between the side margins. For
            // example, a screen width of 375 and a margin of 27 give (375 - 54) / 3 * 2 = 214.
            double reasonColumnWidth = (CrossDisplay.ScreenWidth - (CommonMarginX * 2)) / 3 * 2;
            headerSubtitleColumn0.Width = reasonColumnWidth;

            headerTitle.Margin = new Thickness(CommonMarginX, 0);
            headerSubtitleContainer.Margin = new Thickness(left: CommonMarginX, top: 0, right: CommonMarginX, bottom: 0);

            headerTitle.FontSize = HeaderTitleFontSize;
            reasonTitle.FontSize = SubtitleFontSize;
            reasonValue1.FontSize = ReasonValueFontSize;
            reasonValue2.FontSize = ReasonValueFontSize;
            reasonValue3.FontSize = ReasonValueFontSize;
            statusTitle.FontSize = SubtitleFontSize;
            statusValue.FontSize = StatusValueFontSize;

            headerSubtitleContainer.ColumnSpacing = SubtitleSpacing;
        }

        void AdaptListView()
        {
            // The list starts below the navigation header, the header block and the period strip.
            double listContainerY = CustomHeader.HeaderHeight + HeaderHeight + PeriodHeight;

            // When CrossDisplay.Current is null, both insets count as 0.
            int safeInsetTop = CrossDisplay.Current?.SafeAreaInsetTop ?? 0;
            int safeInsetBottom = CrossDisplay.Current?.SafeAreaInsetBottom ?? 0;
            // The list fills whatever screen height is left after its top offset, the tab bar and
            // both safe-area insets. For example, 800 - 250 - 50 - 44 - 34 = 422.
            double listContainerHeight = CrossDisplay.ScreenHeight - listContainerY - PrimaryNavigationPage.TabBarHeight - safeInsetTop - safeInsetBottom;
            AbsoluteLayout.SetLayoutBounds(listAreaContainer, new Rectangle(
                                                              x: 0,
                                                              y: listContainerY,
                                                              width: 1,
                                                              height: listContainerHeight));
            AbsoluteLayout.SetLayoutFlags(listAreaContainer, AbsoluteLayoutFlags.WidthProportional);
            listHeaderTitle.FontSize = ProtectionsTitleFontSize;
            listHeaderDescription.FontSize = ProtectionsDescriptionFontSize;

            listHeaderTitle.Margin = new Thickness(CommonMarginX, 0);
            // Only the description gets a top margin, which sets the gap between it and the title
            // above.
            listHeaderDescription.Margin = new Thickness(left: CommonMarginX, top: ListHeaderSpacing, right: CommonMarginX, bottom: 0);
            listHeaderContainer.HeightRequest = ListHeaderContainerHeight;
        }

        void AdaptNavigationHeader()
        {
            // The navigation header sits at the top and spans the full width. Its height comes
            // from CustomHeader, and the other regions offset themselves by that same value.
            AbsoluteLayout.SetLayoutBounds(navHeader, new Rectangle(0, 0, 1, CustomHeader.HeaderHeight));
            AbsoluteLayout.SetLayoutFlags(navHeader, AbsoluteLayoutFlags.WidthProportional);

            // With PositionProportional, an x of 1 pins the button's right edge to the layout's
            // right edge. AutoSize lets the button size itself.
            AbsoluteLayout.SetLayoutBounds(rightHeaderButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(rightHeaderButton, AbsoluteLayoutFlags.PositionProportional);

            // Proportional 0.5, 0.5 centres the auto-sized label both ways within the navigation
            // header.
            AbsoluteLayout.SetLayoutBounds(navHeaderLabel,
                                           new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize,
                                                         AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(navHeaderLabel, AbsoluteLayoutFlags.PositionProportional);
        }

        void AdaptPeriod()
        {
            // The period strip starts directly below the header block.
            double periodY = CustomHeader.HeaderHeight + HeaderHeight;
            AbsoluteLayout.SetLayoutBounds(periodContainer, new Rectangle(
                                                            x: 0,
                                                            y: periodY,
                                                            width: 1,
                                                            height: PeriodHeight));
            AbsoluteLayout.SetLayoutFlags(periodContainer, AbsoluteLayoutFlags.WidthProportional);

            // Despite its name, this value is used as both height and width of the two icons, so
            // the icons are square.
            double iconMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {SmallPhone = 19.5, Phone = 26, SmallTablet = 29.25, Tablet = 39};
            // The offset is zero on phones, so there the icons line up with CommonMarginX. On
            // tablets they are indented further.
            double periodLiningMarginOffset = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {SmallPhone = 0, Phone = 0, SmallTablet = 78, Tablet = 104};
            double endDateMarginOffset = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {SmallPhone = 30, Phone = 40, SmallTablet = 45, Tablet = 60};
            double startContainerWidth = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {SmallPhone = 59.25, Phone = 79, SmallTablet = 258.375, Tablet = 344.5};
            double labelFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {SmallPhone = 11.25, Phone = 15, SmallTablet = 16.5, Tablet = 22};
            double smallFontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {SmallPhone = 9, Phone = 12, SmallTablet = 13.5, Tablet = 18};

            periodClockIcon.Margin = new Thickness(left: CommonMarginX + periodLiningMarginOffset, top: 0, right: 0, bottom: 0);
            periodClockIcon.HeightRequest = iconMargin;
            periodClockIcon.WidthRequest = iconMargin;
            periodCalendarIcon.Margin = new Thickness(left: CommonMarginX + periodLiningMarginOffset, top: 0, right: 0, bottom: 0);
            periodCalendarIcon.HeightRequest = iconMargin;
            periodCalendarIcon.WidthRequest = iconMargin;
            periodStartDateOnlyPrefixLabel.FontSize = labelFontSize;
            periodStartDateOnlyMainLabel.FontSize = labelFontSize;
            // Only on Android, the prefix label moves right and the main label moves left by a
            // quarter of the font size each. With a font size of 16, each moves 4 and the gap
            // between them shrinks by 8. TranslationX is applied after layout, so sibling
            // positions are unchanged.
            if (Device.RuntimePlatform.Equals(Device.Android))
            {
                periodStartDateOnlyPrefixLabel.TranslationX = labelFontSize / 4;
                periodStartDateOnlyMainLabel.TranslationX = -(labelFontSize / 4);
            }

            // The start time container and the start date label get the same left margin, so they
            // line up with each other. The end elements share endDateMarginOffset in the same way.
            periodStartDateTimesContainer.Margin = new Thickness(startContainerWidth, 0, 0, 0);
            periodStartDateTimeLabel1.FontSize = smallFontSize;
            periodStartDateTimeLabel2.FontSize = labelFontSize;

            periodEndDateTimesContainer.Margin = new Thickness(endDateMarginOffset, 0, 0, 0);
            periodEndDateTimeLabel1.FontSize = smallFontSize;
            periodEndDateTimeLabel2.FontSize = labelFontSize;
            
            // The date labels get the same font size and margins as the time containers, so the
            // two stay aligned whichever one the page shows.
            periodStartDateLabel.FontSize = labelFontSize;
            periodStartDateLabel.Margin = new Thickness(startContainerWidth, 0, 0, 0);
            periodEndDateLabel.FontSize = labelFontSize;
            periodEndDateLabel.Margin = new Thickness(endDateMarginOffset, 0, 0, 0);
        }
    }
}
