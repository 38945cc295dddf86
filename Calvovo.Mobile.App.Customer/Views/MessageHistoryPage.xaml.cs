/*
 * Lays out the message history page with sizes scaled from design values by the ratio of screen
 * width to design width. Margins and the no-messages label's style are computed once in the
 * constructor. The footer height is derived from the tab bar height, and pull-to-refresh is
 * stopped right away.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class MessageHistoryPage : ContentPage, IAdaptForIdiom
    {
        public MessageHistoryPage()
        {
            InitializeComponent();
            AdaptForIdiom();
            footerContainer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 1.5;            
        }

        public void AdaptForIdiom()
        {
            // With no SmallPhone entry, small phones also use 20, but their ratio is taken against
            // a 320 design width. A 414-wide phone gets 414 / 375 × 20 ≈ 22.1.
            double marginLeft = (SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 20,
                SmallTablet = 130,
                Tablet = 170
            });

            double marginTop = (SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 20,
                SmallTablet = 30,
                Tablet = 40
            });

            title.Margin = new Thickness(marginLeft, marginTop);
            labelNoMessages.Margin = new Thickness(marginLeft, marginTop);

            // A style built here replaces any style the label had. Its font size is 14 or 18,
            // scaled by the same width ratio.
            labelNoMessages.Style = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Colors.BlueGrey
                    },
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = Fonts.OpenSansRegular
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = (SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                        {
                            Phone = 14,
                            Tablet = 18
                        })
                    }
                }
            };

            CrossDisplay.AddSafeAreaPadding(this);
        }

        void Handle_Refreshing (object sender, System.EventArgs e)
        {
            // Refresh ends at once, and this handler reloads nothing.
            messagesListView.IsRefreshing = false;
        }
    }
}
