/*
 * Lays out the change-user-name screen for the current device idiom, once, from the constructor
 * after the XAML is loaded. AdaptForIdiom computes a horizontal container margin and several
 * vertical gaps in design units scaled by the width ratio. It applies them to the subtitle, the
 * new-name, confirm and password entries, the save button and the two labels that show the current
 * user name. The entries keep their XAML margins and get the computed spacing added on top. A back
 * press goes first to the shared HandleOnBackButtonPressed extension and falls through to the
 * default only when that does not handle it.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ChangeUserNamePage : ContentPage, IAdaptForIdiom
    {
        #region constructors

        public ChangeUserNamePage()
        {
            this.InitializeComponent();
            // AdaptForIdiom runs after InitializeComponent because it reads and writes the named
            // XAML elements.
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
            // The side margin above scales with the width ratio on phones. On Tablet it is instead
            // 24.65% of the real screen width on each side, which leaves 100 - 2 × 24.65 = 50.7%
            // of the width for content.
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

            // Margin is a Thickness struct, so it is read into a local, grown by the computed
            // spacing and written back. Only the final assignment changes the entry.
            var newUserNameInputMargin = this.newUserNameInput.Margin;
            newUserNameInputMargin.Left += containerMargin;
            newUserNameInputMargin.Right += containerMargin;
            newUserNameInputMargin.Top += topEntryMarginTop;
            newUserNameInputMargin.Bottom += bottomEntryMarginBottom;
            this.newUserNameInput.Margin = newUserNameInputMargin;

            // The confirm entry gets side and bottom spacing but no extra top margin.
            var confirmNewUserNameInputMargin = this.confirmNewUserNameInput.Margin;
            confirmNewUserNameInputMargin.Left += containerMargin;
            confirmNewUserNameInputMargin.Right += containerMargin;
            confirmNewUserNameInputMargin.Bottom += bottomEntryMarginBottom;
            this.confirmNewUserNameInput.Margin = confirmNewUserNameInputMargin;

            var passwordInputMargin = this.passwordInput.Margin;
            passwordInputMargin.Left += containerMargin;
            passwordInputMargin.Right += containerMargin;
            // The password entry's bottom gap is 1.5 times the entry top spacing; on a SmallPhone
            // with a width ratio of 1, that is 18 × 1.5 = 27.
            passwordInputMargin.Bottom += topEntryMarginTop * 1.5;
            this.passwordInput.Margin = passwordInputMargin;

            // Adapt the save button
            this.saveButton.Margin = new Thickness(containerMargin, 0.0);

            // Adapt the bottom spacer
            this.bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight;

            // Adapt the current user name label
            this.currentUserNameLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                // The font size is given in design points per idiom and multiplied by the width
                // ratio, like the margins.
                SmallPhone = 15,
                Phone = 18,
                SmallTablet = 24,
                Tablet = 28
            };
            // Each idiom gets its own Thickness. Top and bottom scale with the width ratio, while
            // left and right reuse containerMargin so the label lines up with the entries.
            this.currentUserNameLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(containerMargin, SizingUtilities.WidthRatio * 14.9, containerMargin, SizingUtilities.WidthRatio * 5.6),
                Phone = new Thickness(containerMargin, SizingUtilities.WidthRatio * 17.5, containerMargin, SizingUtilities.WidthRatio * 6),
                Tablet = new Thickness(containerMargin, SizingUtilities.WidthRatio * 29.5, containerMargin, SizingUtilities.WidthRatio * 8.4)
            };

            // Adapt the current user name value label
            this.currentUserNameValueLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 13,
                Phone = 16,
                SmallTablet = 20,
                Tablet = 24
            };
            // The top is zero here. The bottom margin, from 14.9 to 29.5 design units depending on
            // idiom, is the only vertical spacing this value label adds.
            this.currentUserNameValueLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(containerMargin, 0, containerMargin,  SizingUtilities.WidthRatio * 14.9),
                Phone = new Thickness(containerMargin, 0, containerMargin, SizingUtilities.WidthRatio * 17.5),
                SmallTablet = new Thickness(containerMargin, 0, containerMargin, SizingUtilities.WidthRatio * 21.5),
                Tablet = new Thickness(containerMargin, 0, containerMargin, SizingUtilities.WidthRatio * 29.5)
            };

            // Adapt the whole page
            CrossDisplay.AddSafeAreaPadding(this, left: false, right: false, bottom: false);
        }

        protected override bool OnBackButtonPressed()
        {
            // A true result from the shared handler consumes the press and suppresses the default
            // back navigation.
            if (this.HandleOnBackButtonPressed())
                return true;

            return base.OnBackButtonPressed();
        }

        #endregion
    }
}
