/*
 * Styles the recent-activity page by device idiom and platform. A line height picked per platform
 * and idiom feeds a label style for the empty-list message. AdaptForIdiom then sets the spacer
 * height, font size, margins and subtitle line height when the page is built. Phone sizes are
 * mostly fixed, while tablet sizes scale by the ratio of screen size to design size.
 */
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class RecentActivityPage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Static and converted to double when the type is initialized, so the platform and idiom
        /// choice is made once and shared by every instance; the Android and iOS values differ
        /// widely in magnitude, so a change to one does not carry over to the other.
        /// </summary>
        static readonly double _recentActivityLineHeight = new OnPlatform<double>
        {
            Platforms = {
                new On
                {
                    Platform = new List<string> {
                        "Android"
                    },
                    
                    Value = new OnIdiomExtended<double>
                    {
                        SmallPhone = 1.2,
                        Phone = 1.25,
                        Tablet = 1.27
                    }
                },
                new On
                {
                    Platform = new List<string> {
						"iOS"
					},
                    Value = new OnIdiomExtended<double>
                    {
                        SmallPhone = 6,
                        Phone = 6,
                        Tablet = 7
                    }
				}
            }
        };

        /// <summary>
        /// Applied to noRecentActivityMessage in AdaptForIdiom, giving it colour, font, centring
        /// and the line height above.
        /// </summary>
        Style noRecentActivityLabelStyle = new Style(typeof(CustomLabel))
        {
            Setters = {
                new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Colors.Slate
                },
                new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = Fonts.OpenSansSemiBoldItalic
                },
                new Setter
                {
                    Property = Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center
                },
                new Setter
                {
                    Property = Label.HorizontalOptionsProperty,
                    Value = LayoutOptions.Center
                },
                new Setter
                {
                    Property = CustomLabel.LineHeightProperty,
                    Value = _recentActivityLineHeight

                }
            }
        };

        public RecentActivityPage()
        {
			InitializeComponent();
            AdaptForIdiom();
		}

        public void AdaptForIdiom()
        {
            // Twice the tab bar height, where the claim-form page reserves one.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

            // Computed here from CrossDisplay and the design size rather than taken from
            // SizingUtilities.WidthRatio; heightRatio is used only for the tablet vertical margin.
            double widthRatio = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth;
            double heightRatio = CrossDisplay.ScreenHeight / SizingUtilities.DesignHeight;

            // Clears the selection as soon as a row is picked; setting null raises the event
            // again, and the null check ends that second call.
            recentActivityListView.ItemSelected += (sender, e) => 
            {
                if (e.SelectedItem != null)
                {
                    var listView = sender as ListView;
                    if (listView != null)
                    {
                        listView.SelectedItem = null;
                    }
                }
            };

            noRecentActivityMessage.Style = noRecentActivityLabelStyle;

            // Set after the Style, so this local value takes precedence over the style. Phones get
            // a fixed 17; on a tablet whose screen is 1.5 times the design width the size is 30 ×
            // 1.5 = 45.
            noRecentActivityMessage.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 17,
                Phone = 17,
                Tablet = 30 * widthRatio
            };

            noRecentActivityMessage.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(24, 54, 24, 0),
                Phone = new Thickness(32, 54, 32, 0),
                Tablet = new Thickness(132, 120, 132, 0)
            };

            // The two-argument Thickness gives equal left and right and equal top and bottom, so
            // the tablet margin scales horizontally by width and vertically by height.
            infoStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(39, 22, 39, 23),
                Phone = new Thickness(35, 22, 35, 30),
                Tablet = new Thickness(252.5 * widthRatio, 46 * heightRatio)
            };

            // Same Android values as the static line height, but iOS phones use 5 here instead of
            // 6.
            subtitleLabel.LineHeight = new OnPlatform<double>
            {
                Platforms = {
                    new On
                    {
                        Platform = new List<string> {
                            "Android"
                        },

                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 1.2,
                            Phone = 1.25,
                            Tablet = 1.27
                        }
                    },
                    new On
                    {
                        Platform = new List<string> {
                            "iOS"
                        },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 5,
                            Phone = 5,
                            Tablet = 7
                        }
                    }
                }
            };

            this.AddSafeAreaPadding();
        }
    }
}
