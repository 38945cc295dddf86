/*
 * Header button showing an icon, with a text label beside it on tablets. After loading the XAML,
 * the constructor runs the AdaptForIdiomComplex extension for the idiom adjustments below. Those
 * adjustments set the shared sizes, fix the width on phones, and add the label and margins on
 * tablets.
 */
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class RightHeaderButton : CommandableGrid, IAdaptForIdiomComplex
    {
        public static readonly BindableProperty
            IconProperty = BindableProperty.Create(
                nameof(Icon), typeof(ImageSource), typeof(RightHeaderButton)),
            TextProperty = BindableProperty.Create(
                nameof(Text), typeof(string), typeof(RightHeaderButton), defaultValue: string.Empty, propertyChanged: (bindable, oldvalue, newvalue) =>
                {
                    ((RightHeaderButton)bindable).OnRightButtonTextChange();
                });

        /// <summary>
        /// Only the tablet variants create it, so it stays null on phones.
        /// </summary>
        private Label searchLabel;

        public RightHeaderButton()
        {
            InitializeComponent();

            this.AdaptForIdiomComplex();
        }

        public ImageSource Icon
        {
            get { return (ImageSource)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public void AdaptForIdiom()
        {
            HeightRequest = CustomHeader.HeaderHeight;

            // The icon is square, with the same size in both directions: 19.33 on phones, 20 on
            // small tablets and 22 on tablets.
            icon.HeightRequest = (double)new OnIdiomExtended<double>
            {
                SmallPhone = 19.33,
                Phone = 19.33,
                SmallTablet = 20,
                Tablet = 22
            };

            icon.WidthRequest = (double)new OnIdiomExtended<double>
            {
                SmallPhone = 19.33,
                Phone = 19.33,
                SmallTablet = 20,
                Tablet = 22
            };
        }

        public void AdaptForPhone()
        {
            this.WidthRequest = 70;
            icon.HorizontalOptions = LayoutOptions.Center;
        }

        public void AdaptForSmallPhone()
        {
            this.WidthRequest = 62;
            icon.HorizontalOptions = LayoutOptions.Center;
        }

        public void AdaptForSmallTablet()
        {
            // Centres the icon's distance from the edge on the header height, for example 66 / 2 −
            // 20 / 2 = 23. It depends on AdaptForIdiom having set both requests first; with the
            // default −1 requests it gives 0.
            AdaptForTabletCommon(14, this.HeightRequest / 2 - icon.HeightRequest / 2);
        }

        public void AdaptForTablet()
        {
            AdaptForTabletCommon(16, 42);
        }

        private void AdaptForTabletCommon(double fontSize, double rightMargin)
        {
            searchLabel = new Label();
            searchLabel.SetBinding(
                Label.TextProperty, new Binding(nameof(this.Text), source: this));
            searchLabel.FontSize = fontSize;
            searchLabel.FontFamily = Fonts.OpenSansSemiBold;
            searchLabel.TextColor = Colors.Cerulean;
            searchLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            Children.Add(searchLabel, 1, 0);
            this.ColumnSpacing = 0;
            // Column 0 is fixed to the icon width, so the gap before the label comes only from
            // ColumnSpacing, which OnRightButtonTextChange adjusts.
            this.ColumnDefinitions[0].Width = new GridLength(icon.WidthRequest);
            this.Margin = new Thickness(0, 0, rightMargin, 0);
        }

        private void OnRightButtonTextChange()
        {
            // With empty text the spacing is removed so no gap trails the icon. ForceLayout
            // applies the new spacing at once.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (string.IsNullOrEmpty(Text))
                {
                    this.ColumnSpacing = 0;
                }
                else
                {
                    this.ColumnSpacing = SizingUtilities.IsSmallTablet() ? 6 : 8;
                }

                this.ForceLayout();
            }
        }
    }
}
