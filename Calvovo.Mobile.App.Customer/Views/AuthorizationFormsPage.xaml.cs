/*
 * Sets up the authorization form page: once the XAML is built, each margin, the web view height
 * and the label line heights are picked for the current device class and platform and written to
 * the named controls. OnIdiomExtended values collapse to a single value when assigned, so later
 * screen changes are not tracked. The disclaimer labels copy the description's line height, so
 * that assignment has to come first. The safe-area adjustment is applied last, after the margins
 * exist, and back presses go to a shared handler before the default one.
 */
using System;
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class AuthorizationFormsPage : ContentPage, IAdaptForIdiom
    {
        public AuthorizationFormsPage()
        {
            InitializeComponent();
            // AdaptForIdiom reads controls created by InitializeComponent, so it has to run after
            // it.
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            // Each tablet side margin is a quarter of the screen width, so a 1024-wide tablet gets
            // 256 on the left and right. No SmallTablet value is set, so small tablets use the
            // Tablet entry.
            formsPageInfoStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(37.5, 22, 40.5, 23),
                Phone = new Thickness(35, 22, 35, 40),
                Tablet = new Thickness(CrossDisplay.ScreenWidth * .25, CrossDisplay.ScreenHeight * 0.0334, CrossDisplay.ScreenWidth * .25, CrossDisplay.ScreenHeight * 0.0334)
            };

            floatingLabelStackLayout.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(38, 21, 38, 0),
                Phone = new Thickness(31, 17, 31, 0),
                Tablet = new Thickness(CrossDisplay.ScreenWidth * .25, CrossDisplay.ScreenHeight * 0.0545, CrossDisplay.ScreenWidth * .25, 0)                
            };            

            acceptButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(-5, 29.5, -5, 0),
                Phone = new Thickness(-5, 44.5, -5, 0),
                Tablet = new Thickness(-7, CrossDisplay.ScreenHeight * 0.0498, -7, 0)
            };

            webView.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(27.5, 0),
                Phone = new Thickness(25, 0),
                Tablet = new Thickness(CrossDisplay.ScreenWidth * 0.229, 0)
            };

            webView.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 200,
                Phone = 220,
                Tablet = CrossDisplay.ScreenHeight * 0.3298
            };

            formDisplayDescription.LineHeight = new OnPlatform<double>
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

            this.disclaimerLabel1.LineHeight = this.formDisplayDescription.LineHeight;
            // Both gaps scale with the accept button's requested height: a button 53 high gives a
            // top gap of 31 and a bottom gap of 26.
            this.disclaimerLabel1.Margin = new Thickness(0, acceptButton.HeightRequest * .5849056604, 0, acceptButton.HeightRequest * 0.4905660377);
            
            this.disclaimerLabel2.LineHeight = this.formDisplayDescription.LineHeight;
            this.disclaimerLabel2.Margin = new Thickness(0, 0, 0, PrimaryNavigationPage.TabBarHeight * 2);

            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }
        
        protected override bool OnBackButtonPressed()
        {
            // A true result from the shared handler means the press was consumed, so the default
            // navigation is skipped.
            if (this.HandleOnBackButtonPressed(null))
                return true;

            return base.OnBackButtonPressed();
        }

        void RelationshipPickerClicked(object sender, EventArgs e)
        {
            relationshipPicker.Focus();
        }
    }
}
