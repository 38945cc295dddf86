/*
 * Builds the text styles and idiom-dependent spacing for a page with four labels, a main stack and
 * two buttons. Static fields work out the font size, margin and line height once from the device
 * idiom and platform. The constructor wraps these values in two label styles, lets
 * InitializeComponent create the named controls, and then calls AdaptForIdiom to assign the styles
 * and set margins. The two styles differ only in font family. Safe-area padding is added last,
 * after the adaptive layout is in place.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using Prism.Services;

using Prism.Navigation;
using Prism.Unity;

using Microsoft.Practices.Unity;



using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class DirectDepositInterrupterPage : ContentPage, IAdaptForIdiom
	{

        /// <summary>
        /// Worked out once, when the class is first used, by casting the idiom table to a plain
        /// double. Every instance of the page shares this value, and both label styles use it.
        /// </summary>
        private static readonly double _labelFontSize =
            (double)new OnIdiomExtended<double>
            {
                SmallPhone = 14,
                Phone = 14,
                SmallTablet = 18,
                Tablet = 22
            };

        /// <summary>
        /// Only the top margin changes by idiom: 10 on small phones, 20 on phones and small
        /// tablets, and 30 on tablets. The 3.5 side insets are the same everywhere.
        /// </summary>
        private static readonly Thickness _labelMargin =
            (Thickness)new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(3.5, 10, 3.5, 0),
                Phone = new Thickness(3.5, 20, 3.5, 0),
                SmallTablet = new Thickness(3.5, 20, 3.5, 0),
                Tablet = new Thickness(3.5, 30, 3.5, 0)
            };

        /// <summary>
        /// Picks a platform entry first, then an idiom value inside it. The Android numbers (about
        /// 1.2) and the iOS numbers (4 to 5) are on very different scales, so change each platform
        /// on its own terms rather than copying values across.
        /// </summary>
        private static readonly double _labelLineHeight =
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
                                SmallPhone = 4,
                                Phone = 4,
                                Tablet = 5
                            }
                    }
                }
            };

        /// <summary>
        /// Shared by label0, label1 and label2 in AdaptForIdiom.
        /// </summary>
        private Style label02Style;
        /// <summary>
        /// Has the same setters as label02Style except the font family, which is semibold italic;
        /// only label3 uses it.
        /// </summary>
        private Style label3Style;

        public DirectDepositInterrupterPage()
		{
            // The styles must exist before AdaptForIdiom runs, because it assigns them to the
            // labels. Building them after that call would leave the labels with a null style.
            label02Style = new Style(typeof(CustomLabel))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = Fonts.OpenSansRegular
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = _labelFontSize
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Colors.BlueGrey
                    },
                    new Setter
                    {
                        Property = Label.MarginProperty,
                        Value = _labelMargin
                    },
                    new Setter
                    {
                        Property = CustomLabel.LineHeightProperty,
                        Value = _labelLineHeight
                    }
                }
            };

            label3Style = new Style(typeof(CustomLabel))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = Fonts.OpenSansSemiBoldItalic
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = _labelFontSize
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Colors.BlueGrey
                    },
                    new Setter
                    {
                        Property = Label.MarginProperty,
                        Value = _labelMargin
                    },
                    new Setter
                    {
                        Property = CustomLabel.LineHeightProperty,
                        Value = _labelLineHeight
                    }
                }
            };

            // Creates the named XAML elements (label0, mainStack, continueButton and the rest).
            // AdaptForIdiom uses them, so it has to come after this call.
            InitializeComponent();

            AdaptForIdiom();

            CrossDisplay.AddSafeAreaPadding(this);
        }

        public void AdaptForIdiom()
        {
            label0.Style = label02Style;
            label1.Style = label02Style;
            label2.Style = label02Style;
            label3.Style = label3Style;

            // Scales the tablet side margin with screen width. For example, if the screen were
            // twice the design width, the ratio would be 2 and the tablet horizontal margin would
            // become 400.
            var ratio = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth;

            mainStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(31.5, 0),
                Phone = new Thickness(31.5, 0),
                Tablet = new Thickness(200 * ratio, 0)
            };

            // The top margin separates this button from the text above it. continueAndSaveButton
            // has no top margin, so this button's bottom margin (15, or 25 on tablets) is what
            // these margins add between the two buttons.
            continueButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 26, 0, 15),
                Phone = new Thickness(0, 26, 0, 15),
                SmallTablet = new Thickness(0, 36, 0, 15),
                Tablet = new Thickness(0, 46, 0, 25)
            };

            continueAndSaveButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 15),
                Phone = new Thickness(0, 0, 0, 15),
                SmallTablet = new Thickness(0, 0, 0, 15),
                Tablet = new Thickness(0, 0, 0, 25)
            };
        }

    }
}
