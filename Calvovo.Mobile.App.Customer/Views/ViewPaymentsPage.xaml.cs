/*
 * Sets up the payments list page so that its fonts, margins, spacing and line heights follow the
 * device idiom and platform. A static line height and a style built in the constructor give the
 * empty-state message its look. After InitializeComponent creates the named controls,
 * AdaptForIdiom applies that style and then overrides the font size and margin with local values.
 * Several tablet measurements are multiplied by SizingUtilities.WidthRatio, so they grow with
 * screen width while phone values stay fixed. Safe-area padding is added at the end of
 * AdaptForIdiom.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ViewPaymentsPage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Has the same shape as the subtitle line height set in AdaptForIdiom, but uses iOS values
        /// 6 and 7 instead of 5 and 6. It is worked out once and shared by every instance of the
        /// page.
        /// </summary>
        private static readonly double _noPaymentsLineHeight =
            (double)new OnPlatform<double>
            {
                Platforms =
                {
                    new On
                    {
                        Platform = new List<string> { "Android" },
                        Value =
                            new OnIdiomExtended<double>
                            {
                                SmallPhone = 1.2,
                                Phone = 1.25,
                                Tablet = 1.27
                            }
                    },
                    new On
                    {
                        Platform = new List<string> { "iOS" },
                        Value =
                            new OnIdiomExtended<double>
                            {
                                SmallPhone = 6,
                                Phone = 6,
                                Tablet = 7
                            }
                    }
                }
            };

        private Style noPaymentsLabelStyle;

        public ViewPaymentsPage()
        {
            // Sets color, font, centering and line height, but no font size or margin; those are
            // set directly on the label in AdaptForIdiom.
            noPaymentsLabelStyle = new Style(typeof(CustomLabel))
            {
                Setters =
                {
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
                        Value = _noPaymentsLineHeight
                    }
                }
            };

            // AdaptForIdiom reads the named controls created here, so it must run after this call
            // and after the style above is built.
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            noPaymentsMessage.Style = noPaymentsLabelStyle;
            // This is set after the style is applied, and a local value takes precedence over a
            // style setter in Xamarin.Forms. The tablet size scales with width: a WidthRatio of
            // 1.5 gives 30 × 1.5 = 45.
            noPaymentsMessage.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 17,
                Phone = 17,
                Tablet = 30 * SizingUtilities.WidthRatio
            };
            noPaymentsMessage.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(24, 54, 24, 0),
                Phone = new Thickness(32, 54, 32, 0),
                Tablet = new Thickness(132, 120, 132, 0)
            };
            // Tablet side margins scale the same way: at a WidthRatio of 1.5, each side becomes
            // 255 while the top stays at 40.
            mainStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(20, 20, 20, 0),
                Phone = new Thickness(20, 22, 20, 0),
                Tablet = new Thickness(170 * SizingUtilities.WidthRatio, 40, 170 * SizingUtilities.WidthRatio, 0)
            };

            // Only a tablet value is given, so only tablets get this background image from this
            // code.
            BackgroundImageSource = new OnIdiomExtended<ImageSource>
            {
                Tablet = "background.png"
            };

            // Built inline rather than stored in a static field, so it is worked out again on each
            // AdaptForIdiom call.
            subTitleLabel.LineHeight =
                (double)new OnPlatform<double>
                {
                    Platforms =
                    {
                        new On
                        {
                            Platform = new List<string> { "Android" },
                            Value =
                                new OnIdiomExtended<double>
                                {
                                    SmallPhone = 1.2,
                                    Phone = 1.25,
                                    Tablet = 1.27
                                }
                        },
                        new On
                        {
                            Platform = new List<string> { "iOS" },
                            Value =
                                new OnIdiomExtended<double>
                                {
                                    SmallPhone = 5,
                                    Phone = 5,
                                    Tablet = 6
                                }
                        }
                    }
                };

            // Matches subTitleLabel's side margins on each idiom (3, 10, 62, or 83 × WidthRatio)
            // so the two texts line up, and also adds a bottom gap below this label.
            claimName.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(3, 0, 3, 2),
                Phone = new Thickness(10, 0, 10, 5),
                SmallTablet = new Thickness(62, 0, 62, 15),
                Tablet = new Thickness(83 * SizingUtilities.WidthRatio, 0, 83 * SizingUtilities.WidthRatio, 20)
            };
            subTitleLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(3, 0),
                Phone = new Thickness(10, 0),
                SmallTablet = new Thickness(62, 0),
                Tablet = new Thickness(83 * SizingUtilities.WidthRatio, 0)
            };
            // Fixed heights: 40 on small phones and 45 on every other idiom.
            listViewSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 40,
                Phone = 45,
                SmallTablet = 45,
                Tablet = 45
            };
            // The gap between payment rows is 11 on small phones, 12 on phones, and 20 on tablets.
            viewPaymentsListView.Spacing = new OnIdiomExtended<double>
            {
                SmallPhone = 11,
                Phone = 12,
                SmallTablet = 20,
                Tablet = 20
            };
            // Leaves room equal to two tab bar heights below the list; for example, a tab bar
            // height of 50 gives a spacer of 100.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;
            CrossDisplay.AddSafeAreaPadding(this, false, true);
        }
    }
}
