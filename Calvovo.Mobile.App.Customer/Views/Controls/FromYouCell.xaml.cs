/*
 * Sizes a message cell's container, title and subtitle from the width ratio and the device idiom,
 * right after the constructor builds the XAML elements. Later ratio or idiom changes don't reach
 * an existing cell unless AdaptForIdiom is called again. The cell also exposes a bindable
 * CommandContext.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class FromYouCell : TransparentViewCell, IAdaptForIdiom
    {
        #region CommandContext
        /// <summary>
        /// The bindable property stores the new value itself; no change callback writes it back.
        /// </summary>
        public static readonly BindableProperty CommandContextProperty = BindableProperty.Create(nameof(CommandContext), typeof(object), typeof(FromYouCell), null, BindingMode.OneWay);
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
        #endregion

        public FromYouCell()
        {
            // Must run before AdaptForIdiom, which sets properties on the named elements this call
            // creates.
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            var scaleFactor = SizingUtilities.WidthRatio;
            var commonMargin = LettersAndDocumentsPage.CommonHorizontalMargin;

            // Left and right come from the page-wide margin unscaled, while top and bottom are
            // scaled; at a ratio of 1.5 they become 10.2 and 12.
            container.Margin = new Thickness(commonMargin.Left, scaleFactor * 6.8, commonMargin.Right, scaleFactor * 8);

            // Only Left, Top and Right of this inset are read below, so its Bottom of 0 is unused.
            Thickness inSetMargin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(scaleFactor * 15.8, scaleFactor * 14.1, scaleFactor * 15.8, 0),
                Phone = new Thickness(scaleFactor * 19, scaleFactor * 23, scaleFactor * 19, 0),
                SmallTablet = new Thickness(scaleFactor * 40.95, scaleFactor * 24, scaleFactor * 40.95, 0),
                Tablet = new Thickness(scaleFactor * 54.6, scaleFactor * 32, scaleFactor * 54.6, 0)
            };
            titleLabel.FontSize = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 19,
                SmallTablet = 19.5,
                Tablet = 26
            };
            // Becomes the title's bottom margin, which is the gap between title and subtitle; on a
            // Phone at ratio 1 it is 9.
            double spacing = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 8.6,
                Phone = 9,
                SmallTablet = 10.65,
                Tablet = 14.2
            };
            titleLabel.Margin = new Thickness(inSetMargin.Left, inSetMargin.Top, inSetMargin.Right, spacing);

            subtitleLabel.FontSize = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 12,
                SmallTablet = 14,
                Tablet = 16
            };

            double bottomSpacing = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 13.4,
                Phone = 15.4,
                SmallTablet = 20.8725,
                Tablet = 27.3
            };
            // The subtitle shares the title's side insets and has no top margin, since the title's
            // bottom margin already separates the two. It ends with the scaled bottom gap.
            subtitleLabel.Margin = new Thickness(inSetMargin.Left, 0, inSetMargin.Right, bottomSpacing);
        }
    }
}
