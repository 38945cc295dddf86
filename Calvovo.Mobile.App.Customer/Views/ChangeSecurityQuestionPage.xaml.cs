/*
 * Sizes the change-security-question screen once, when the page is built. After the XAML is
 * loaded, AdaptForIdiom derives margins from the device idiom and the width ratio, and adds them
 * to the margins the question and answer entries already carry. It also sets margins on the
 * subtitle and the save button, sizes the bottom spacer to the tab bar height and requests
 * safe-area padding. A back press goes first to the shared HandleOnBackButtonPressed extension,
 * and the default behaviour runs only when that returns false.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ChangeSecurityQuestionPage : ContentPage, IAdaptForIdiom
    {
        #region constructors
        
        public ChangeSecurityQuestionPage()
        {
            // InitializeComponent must run first because it creates the named elements that
            // AdaptForIdiom reads; before it they are still null.
            this.InitializeComponent();
            this.AdaptForIdiom();
        }
        
        #endregion
        
        #region methods

        /// <summary>
        /// Adapts the UI to the idiom.
        /// </summary>
        public void AdaptForIdiom ()
        {
            // Measure the right width relative to the screen
            var containerMargin = new OnIdiomExtended<double>
            {
                SmallPhone = SizingUtilities.WidthRatio * 26.5,
                Phone = SizingUtilities.WidthRatio * 31.25,
                Tablet = CrossDisplay.ScreenWidth * 0.2465
            };
            // The top and bottom gaps around the subtitle are given in design units and multiplied
            // by the width ratio, so they grow with the screen.
            var topContainerMarginTop = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 22,
                SmallTablet = 34.5,
                Tablet = 46
            };
            var topContainerMarginBottom = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 23,
                Phone = 30,
                SmallTablet = 34.5,
                Tablet = 46
            };

            // Adapt the subtitle label
            this.subtitleLabel.Margin = new Thickness(containerMargin, topContainerMarginTop, containerMargin, topContainerMarginBottom);

            // Adapt the inputs
            var topEntryMarginTop = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 18,
                Phone = 21,
                SmallTablet = 42,
                Tablet = 50
            };
            var bottomEntryMarginBottom = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 14.5,
                Phone = 17.5,
                SmallTablet = 23,
                Tablet = 25
            };

            // Thickness is a struct, so the margin is copied, adjusted and assigned back, and
            // editing the copy alone would not move the entry. The += keeps any margin the XAML
            // already set and adds the computed spacing to it.
            var questionInputMargin = this.questionInput.Margin;
            questionInputMargin.Left += containerMargin;
            questionInputMargin.Right += containerMargin;
            questionInputMargin.Top += topEntryMarginTop;
            questionInputMargin.Bottom += bottomEntryMarginBottom;
            this.questionInput.Margin = questionInputMargin;

            var answerInputMargin = this.answerInput.Margin;
            answerInputMargin.Left += containerMargin;
            answerInputMargin.Right += containerMargin;
            // The answer entry gets no extra top margin. Its bottom gap is 1.5 times the entry top
            // spacing: with a width ratio of 1 on a Phone, that is 21 × 1.5 = 31.5.
            answerInputMargin.Bottom += topEntryMarginTop * 1.5;
            this.answerInput.Margin = answerInputMargin;

            // Adapt the save button
            this.saveButton.Margin = new Thickness(containerMargin, 0.0);

            // Adapt the bottom spacer
            this.bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight;

            // Adapt the whole page
            CrossDisplay.AddSafeAreaPadding(this, left: false, right: false, bottom: false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms that the back press was consumed, so the default
            // back navigation is skipped.
            if (this.HandleOnBackButtonPressed())
                return true;

            return base.OnBackButtonPressed();
        }
        #endregion
        }
}
