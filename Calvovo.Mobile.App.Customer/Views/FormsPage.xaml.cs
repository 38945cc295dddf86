/*
 * Builds the forms list page. It sizes the margins, footer padding, row height and the line
 * heights of the group description and disclaimer for the current device class and platform. It
 * then applies safe-area and tab-bar adjustments. These values are resolved once in the
 * constructor, and a row selected in the list is deselected at once.
 */
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class FormsPage : ContentPage, IAdaptForIdiom
    {
        public FormsPage()
        {
            InitializeComponent();
            AdaptForIdiom();

            // Clearing SelectedItem raises ItemSelected again with null, and the null check makes
            // that second call do nothing. Because the selection is cleared, the same row can be
            // picked again.
            this.formsListView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem != null)
                {
                    var listView = sender as ListView;
                    if (listView != null)
                        listView.SelectedItem = null;
                }
            };
        }

        public void AdaptForIdiom()
        {
            // On tablets the side margins are 17.2% of the screen width, about 176.1 on a
            // 1024-wide screen. Small tablets fall back to these Tablet values because no
            // SmallTablet entry is given.
            formsPageInfoStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(37.5, 22, 40.5, 23),                
                Phone = new Thickness(35, 22, 35, 40),
                Tablet = new Thickness(CrossDisplay.ScreenWidth * .172, CrossDisplay.ScreenHeight * 0.0334, CrossDisplay.ScreenWidth * .172, CrossDisplay.ScreenHeight * 0.0334)
            };

            stackLayoutFooter.Padding = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(37.5, 22, 40.5, 23),                
                Phone = new Thickness(35, 22.5, 35, 21),
                Tablet = new Thickness(CrossDisplay.ScreenWidth * .172, CrossDisplay.ScreenWidth * 0.0334, CrossDisplay.ScreenWidth * .172, CrossDisplay.ScreenHeight * 0.0176)
            };

            // Row heights are integers because ListView.RowHeight is an int: a small phone gets 55
            // and a regular phone 62.
            formsListView.RowHeight = new OnIdiomExtended<int>
            {
                SmallPhone = 55,
                Phone = 62,
                Tablet = 73
            };

            formDisplayGroupDescription.LineHeight = new OnPlatform<double>
            {
                Platforms = {
                    new On
                    {
                        Platform = new List<string> { "Android" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 1.2,
                            Phone = 1.25,
                            Tablet = 1.27
                        }
                    },
                    new On{
                        Platform = new List<string> { "iOS" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 5,
                            Phone = 5,
                            Tablet = 6
                        }
                    }
                }
            };

            // This repeats the table used for the group description, so the two labels get the
            // same line heights only while both tables match.
            formDisplayGroupDisclaimer.LineHeight = new OnPlatform<double>
            {
                Platforms = {
                    new On
                    {
                        Platform = new List<string> { "Android" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 1.2,
                            Phone = 1.25,
                            Tablet = 1.27
                        }
                    },
                    new On{
                        Platform = new List<string> { "iOS" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 5,
                            Phone = 5,
                            Tablet = 6
                        }
                    }
                }
            };

            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
            // The tab-bar adjustment targets only the list, and it runs after the whole content
            // has had its safe-area adjustment.
            CrossDisplay.AddTabBarMargin(formsListView);
        }
    }
}
