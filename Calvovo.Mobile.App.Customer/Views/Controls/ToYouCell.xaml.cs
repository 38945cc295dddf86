/*
 * Lays out a message cell with a title, subtitle, date, attachment icon, separator and accent box,
 * all scaled by the width ratio and chosen per device idiom. The constructor builds the XAML
 * elements and applies these sizes once. Unlike FromYouCell's inset, this one has no right value,
 * and the text rows reuse its left value on both sides.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class ToYouCell : TransparentViewCell, IAdaptForIdiom
    {
        #region CommandContext
        public static readonly BindableProperty CommandContextProperty = BindableProperty.Create(nameof(CommandContext), typeof(object), typeof(ToYouCell), null, BindingMode.OneWay);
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

        public ToYouCell()
        {
            // Must run before AdaptForIdiom, which writes to the named elements created here.
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            var scaleFactor = SizingUtilities.WidthRatio;
            var commonMargin = LettersAndDocumentsPage.CommonHorizontalMargin;

            container.Margin = new Thickness(commonMargin.Left, scaleFactor * 6.8, commonMargin.Right, scaleFactor * 8);

            // Right is 0 and never read. Left, Top and Bottom feed the title, subtitle and date
            // margins below.
            Thickness inSetMargin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(scaleFactor * 15.8, scaleFactor * 14.1, 0, scaleFactor * 13.4),
                Phone = new Thickness(scaleFactor * 19, scaleFactor * 23, 0, scaleFactor * 18.4),
                SmallTablet = new Thickness(scaleFactor * 40.95, scaleFactor * 24, 0, scaleFactor * 20.475),
                Tablet = new Thickness(scaleFactor * 54.6, scaleFactor * 32, 0, scaleFactor * 27.3)
            };
            titleLabel.FontSize = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 19,
                SmallTablet = 19.5,
                Tablet = 26
            };
            titleLabel.Margin = new Thickness(inSetMargin.Left, inSetMargin.Top, inSetMargin.Left, 0);

            subtitleLabel.FontSize = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 12,
                SmallTablet = 14,
                Tablet = 16
            };

            double topSpacing = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 8.6,
                Phone = 9,
                SmallTablet = 10.65,
                Tablet = 14.2
            };
            // topSpacing is applied as the subtitle's bottom margin and sets the gap before the
            // date.
            subtitleLabel.Margin = new Thickness(inSetMargin.Left, 0, inSetMargin.Left, topSpacing);


            // Copies the subtitle's size, so this must follow the assignment above; on a Phone at
            // ratio 1 both are 12.
            dateLabel.FontSize = subtitleLabel.FontSize;
            // The inset's Bottom closes the text block, for example 18.4 on a Phone at ratio 1.
            dateLabel.Margin = new Thickness(inSetMargin.Left, 0, inSetMargin.Left, inSetMargin.Bottom);


            // Height and width each apply their own multiplier on top of the ratio. On a Phone at
            // ratio 1 the icon is about 24.07 high and 69 wide.
            attachmentIcon.HeightRequest = scaleFactor * 1.37 * new OnIdiomExtended<double>
            {
                SmallPhone = 14.58,
                Phone = 17.57,
                SmallTablet = 18.3375,
                Tablet = 24.45
            };
            attachmentIcon.WidthRequest = scaleFactor * 3.45 * new OnIdiomExtended<double>
            { 
                SmallPhone = 16.59,
                Phone = 20,
                SmallTablet = 20.8725,
                Tablet = 27.83
            };

            double lineSpacing = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 11.4,
                Phone = 13.75,
                SmallTablet = 14.325,
                Tablet = 19.1
            };
            // The separator has no horizontal margin and gets lineSpacing above and below.
            attachmentSeparator.Margin = new Thickness(0, lineSpacing);

            accentBox.WidthRequest = scaleFactor * new OnIdiomExtended<double>
            {
                SmallPhone = 7.47,
                Phone = 9,
                SmallTablet = 9.39,
                Tablet = 12.52
            };
        }
    }
}
