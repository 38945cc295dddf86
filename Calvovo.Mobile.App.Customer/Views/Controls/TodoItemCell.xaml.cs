using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class TodoItemCell : TransparentViewCell, Abstractions.IAdaptForIdiom
    {
        #region "Properties"

        /// <summary>
        /// Defaults to null and binds two-way. The changed callback writes the new value back
        /// through the CLR setter.
        /// </summary>
        public static readonly BindableProperty CommandContextProperty =
            BindableProperty.Create(
                "CommandContext",
                typeof(object),
                typeof(TodoItemCell),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as TodoItemCell).CommandContext = newValue);

        public object CommandContext
        {
            get { return GetValue(CommandContextProperty); }
            set { SetValue(CommandContextProperty, value); }
        }

        #endregion

        public TodoItemCell()
        {
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            var TodoItemsContentPage_CommmonHorizontalThickness = TodoItemsPage.CommonHorizontalMargin;

            // Thickness(h, v) sets both left and right to the page's left margin value. Only the
            // vertical part is scaled by WidthRatio.
            container.Margin = (Thickness)new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(TodoItemsContentPage_CommmonHorizontalThickness.Left,
                                                        SizingUtilities.WidthRatio * 6.8),
                Phone = new Thickness(TodoItemsContentPage_CommmonHorizontalThickness.Left,
                                                        SizingUtilities.WidthRatio * 10.8),
                Tablet = new Thickness(TodoItemsContentPage_CommmonHorizontalThickness.Left,
                                                        SizingUtilities.WidthRatio * 15)
            };
            // These are doubled design values, and unlike the other sizes in this cell they are
            // not multiplied by WidthRatio.
            var designVerticalMargin = new OnIdiomExtended<double>
            {
                SmallPhone = 35.71*2,
                Phone = 35.71*2,
                SmallTablet = 43.125*2,
                Tablet = 57.5*2
            };


            var actualVerticalMargin = (double)designVerticalMargin;
            // On Phone with a WidthRatio of 1, this is 71.42 + 2 × 10.8 = 93.02.
            var actualHeight = actualVerticalMargin + container.Margin.VerticalThickness;

            // in theory (at least with AbsoluteLayout), this should be (assuming no Padding) equal to the height of the
            // Cell itself
            container.HeightRequest = actualHeight;

            // The cell's own Height is given the same value as the container, so list rows match
            // the content.
            Height = actualHeight;

            // chevron icon

            var designDisclosureIconMargin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(
                    SizingUtilities.WidthRatio * 19.9,
                    0,
                    SizingUtilities.WidthRatio * 13.6,
                    0),
                Phone = new Thickness(
                    SizingUtilities.WidthRatio * 24,
                    0,
                    SizingUtilities.WidthRatio * 16.5,
                    0),
                Tablet = new Thickness(
                    SizingUtilities.WidthRatio * 54.6,
                    0,
                    SizingUtilities.WidthRatio * 28.1,
                    0)
            };
            
            // The icon sizes are fixed per idiom and are not scaled by WidthRatio.
            var designDisclosureIconSize = new OnIdiomExtended<Size>
            {
                SmallPhone = new Size(8.88, 19.33),
                Phone = new Size(10.74, 19.33),
                SmallTablet = new Size(12.3025, 26.78375),
                Tablet = new Size(14.06, 30.61)
            };

            var actualDisclosureIconMargin = (Thickness)designDisclosureIconMargin;
            var actualDisclosureIconSize = (Size)designDisclosureIconSize;


            // This is the chevron's absolute x position. Its right edge ends up one right margin
            // inside the page's content area. With a screen width of 375, page margins totalling
            // 40, a right margin of 16.5 and a width of 10.74, x = 307.76.
            var availableLabelWidth =
                CrossDisplay.ScreenWidth -
                TodoItemsContentPage_CommmonHorizontalThickness.HorizontalThickness -
                actualDisclosureIconMargin.Right -
                actualDisclosureIconSize.Width;

            // The y value of 0.5 is proportional because of the flag set next, which centres the
            // icon vertically. The x position, width and height are absolute.
            AbsoluteLayout.SetLayoutBounds(
                chevronIcon,
                new Rectangle(
                    availableLabelWidth,
                    0.5,
                    actualDisclosureIconSize.Width,
                    actualDisclosureIconSize.Height));

            AbsoluteLayout.SetLayoutFlags(chevronIcon, AbsoluteLayoutFlags.YProportional);

            // Value label

            var labelWidth = new OnIdiomExtended<double>
            {
                SmallPhone = CrossDisplay.ScreenWidth - TodoItemsContentPage_CommmonHorizontalThickness.HorizontalThickness - actualDisclosureIconMargin.HorizontalThickness - actualDisclosureIconSize.Width*2,
                Phone = CrossDisplay.ScreenWidth - TodoItemsContentPage_CommmonHorizontalThickness.HorizontalThickness - actualDisclosureIconMargin.HorizontalThickness - actualDisclosureIconSize.Width*2,
                Tablet = CrossDisplay.ScreenWidth - TodoItemsContentPage_CommmonHorizontalThickness.HorizontalThickness - actualDisclosureIconMargin.HorizontalThickness - actualDisclosureIconSize.Width*2
            };

            identifierLabel.FontSize = (double)new OnIdiomExtended<double>
            {
                SmallPhone = 13,
                Phone = 15,
                SmallTablet = 19.5,
                Tablet = 26
            };
            // The label is indented by the same amount as the chevron's left margin.
            identifierLabel.Margin = new Thickness(actualDisclosureIconMargin.Left, 0, 0, 0);

            // The label width uses the same formula for every idiom set: screen width minus the
            // page margins, both chevron margins and twice the chevron width. The height sizes
            // itself to the text.
            AbsoluteLayout.SetLayoutBounds(
                identifierLabel,
                new Rectangle(
                    0,
                    0.5,
                    (double)labelWidth,
                    AbsoluteLayout.AutoSize));

            // Only Y is proportional, so 0.5 centres the label vertically, while x and width stay
            // absolute.
            AbsoluteLayout.SetLayoutFlags(identifierLabel, AbsoluteLayoutFlags.YProportional);
        }
    }
}
