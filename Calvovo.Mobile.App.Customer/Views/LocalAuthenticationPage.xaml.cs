/*
 * Applies per-idiom margins and font sizes and per-platform line heights to the
 * local-authentication page. All of it happens in AdaptForIdiom, which the constructor calls once
 * after InitializeComponent. The two safe-area calls at the end take complementary flags, so each
 * inset lands on exactly one of the action button or Content.
 */
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class LocalAuthenticationPage : ContentPage, IAdaptForIdiom
    {
        public LocalAuthenticationPage()
        {
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            // WidthRatio times the idiom value, e.g. 40 × WidthRatio on a phone; Thickness(h, 0)
            // leaves top and bottom at zero.
            var mainStackMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 20, Phone = 40, SmallTablet = 180, Tablet = 240 };
            mainStack.Margin = new Thickness(mainStackMargin, 0);

            // OnPlatform selects the entry whose list names the running platform, and each entry
            // then picks its value by idiom. The Android and iOS numbers are on different scales,
            // so a change on one platform needs no matching change on the other.
            labelMessage.LineHeight = new OnPlatform<double>
            {
                Platforms =
                {
                    new On
                    {
                        Platform = new List<string>{ "Android" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 1.1,
                            Phone = 1.15,
                            Tablet = 1.27
                        }
                    },
                    new On
                    {
                        Platform = new List<string>{ "iOS" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 4,
                            Phone = 4.5,
                            Tablet = 7
                        }
                    }
                }
            };
            // Unlike the margin, these font sizes are absolute and are not multiplied by
            // WidthRatio.
            labelMessage.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 16,
                Tablet = 20
            };

            labelEnableSwitch.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 16,
                SmallTablet = 20,
                Tablet = 27
            };

            // The action button receives only the inset for the last flag; Content receives the
            // other three, so the two are not inset twice.
            CrossDisplay.AddSafeAreaMargin(actionButton, false, false, false, true);
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);
        }
    }
}
