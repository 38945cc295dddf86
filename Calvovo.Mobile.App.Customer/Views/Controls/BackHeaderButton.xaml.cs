/*
 * Back button for the page header: a grid whose height, icon size and layout are adapted to the
 * device idiom. The constructor calls AdaptForIdiomComplex, and so does every change of
 * SizeForHeader, next to the IAdaptForIdiomComplex members this class implements. AdaptForIdiom
 * sets the header height and the icon size. The phone methods fix the width and centre the icon,
 * while the tablet methods add a label beside the icon through AdaptForTabletCommon.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackHeaderButton : CommandableGrid, IAdaptForIdiomComplex
    {
        /// <summary>
        /// The changed callback reruns the idiom adaptation, so changing SizeForHeader after
        /// construction reapplies the sizes; the old and new values are not read.
        /// </summary>
        public static readonly BindableProperty SizeForHeaderProperty = BindableProperty.Create(nameof(SizeForHeader),
            typeof(bool), typeof(BackHeaderButton), default(bool), BindingMode.OneWay, null, (bindable, oldvalue, newvalue) =>
            {
                (bindable as BackHeaderButton).AdaptForIdiomComplex();
            });

        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon),
            typeof(ImageSource), typeof(RightHeaderButton), null);

        /// <summary>
        /// Assigned only in AdaptForTabletCommon, so it stays null unless a tablet method has run.
        /// </summary>
        Label backHeaderLabel;

        public BackHeaderButton()
        {
            InitializeComponent();

            this.AdaptForIdiomComplex();
        }

        public bool SizeForHeader
        {
            get { return (bool)GetValue(SizeForHeaderProperty); }
            set { SetValue(SizeForHeaderProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public void AdaptForIdiom()
        {
            HeightRequest = CustomHeader.HeaderHeight;

            // Icon edge length per idiom; the width below gets the same values, so the icon stays
            // square.
            icon.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 19.33,
                Phone = 19.33,
                SmallTablet = 20,
                Tablet = 22
            };

            icon.WidthRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 19.33,
                Phone = 19.33,
                SmallTablet = 20,
                Tablet = 22
            };
        }

        public void AdaptForPhone()
        {
            WidthRequest = 70;
            icon.HorizontalOptions = LayoutOptions.Center;
        }

        public void AdaptForSmallPhone()
        {
            WidthRequest = 62;
            icon.HorizontalOptions = LayoutOptions.Center;
        }

        public void AdaptForSmallTablet()
        {
            // Right margin is half the header height minus half the icon height, both read from
            // values AdaptForIdiom set; with a height of 60 and a 20 icon that gives 30 - 10 = 20.
            AdaptForTabletCommon(14, HeightRequest / 2 - icon.HeightRequest / 2);
        }

        public void AdaptForTablet()
        {
            AdaptForTabletCommon(16, 42);
        }

        void AdaptForTabletCommon(double fontSize, double rightMargin)
        {
            backHeaderLabel = new Label
            {
                FontSize = fontSize,
                FontFamily = Fonts.OpenSansSemiBold,
                TextColor = Colors.Cerulean,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Each call adds a new label at column 1, row 0; its text is not set here.
            Children.Add(backHeaderLabel, 1, 0);

            ColumnSpacing = 0;
            // Needs a first column defined in the XAML, which is sized to the icon's width;
            // ColumnSpacing 0 keeps the label right next to the icon.
            ColumnDefinitions[0].Width = new GridLength(icon.WidthRequest);

            // Fixes nasty textlayout asymmetric position issue.
            // Probably caused by Label default postition:CenterAndExpand
            Margin = new Thickness(0, 0, rightMargin, 0);
        }
    }
}
