/*
 * Sizes the password-change form for the current device idiom. The constructor loads the XAML
 * before calling AdaptForIdiom, so the named controls exist before they are resized. AdaptForIdiom
 * picks per-idiom numbers, mostly scaled by SizingUtilities.WidthRatio. It reuses one side margin
 * computed for the subtitle as the left and right inset of the three password inputs and the save
 * button, so they line up. The back-button override lets a shared extension handle the press
 * before the default behavior runs.
 */
using System;
using Prism.Unity;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ChangePasswordPage : ContentPage, Abstractions.IAdaptForIdiom
    {
        public ChangePasswordPage()
        {
            InitializeComponent();
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            // Phones use a width-scaled constant, while Tablet uses a fraction of the raw screen
            // width; on a 1000-unit-wide tablet this gives 246.5 on each side.
            double subtitleLabelSideMargin = (double)new OnIdiomExtended<double>()
            {
                SmallPhone = SizingUtilities.WidthRatio * 26.5,
                Phone = SizingUtilities.WidthRatio * 31.25,
                Tablet = CrossDisplay.ScreenWidth * 0.2465
            };

            double subtitleLabelTopMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                Phone = 22,
                SmallTablet = 34.5,
                Tablet = 46
            };

            double subtitleLabelBottomMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 23,
                Phone = 30,
                SmallTablet = 34.5,
                Tablet = 46
            };

            subtitleLabel.Margin = new Thickness(
                subtitleLabelSideMargin,
                subtitleLabelTopMargin,
                subtitleLabelSideMargin,
                subtitleLabelBottomMargin
            );

            subtitleLabel.FormattedText = new FormattedString
            {
                Spans = {
                    new Span
                    {
                        // The first line is emphasized with a semibold face five points larger
                        // than the label's own size, and it ends in a newline so the second span
                        // starts on its own line.
                        FontFamily = Fonts.OpenSansSemiBold,
                        FontSize = subtitleLabel.FontSize + 5,
                        Text = AppResources.ChangePassword_Label_Subtitle1 + Environment.NewLine
                    },
                    new Span
                    {
                        FontFamily = subtitleLabel.FontFamily,
                        FontSize = SizingUtilities.IsSmallPhone()
                            ? subtitleLabel.FontSize - 0.5
                            : subtitleLabel.FontSize,
                        Text = AppResources.ChangePassword_Label_Subtitle2
                    }
                }
            };

            double entryTopMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 18,
                Phone = 21,
                SmallTablet = 42,
                Tablet = 50
            };

            double entryBottomMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 14.5,
                Phone = 17.5,
                SmallTablet = 23,
                Tablet = 25
            };

            // Thickness is a struct, so the margin is copied, changed and assigned back. The
            // per-idiom values are added to whatever the XAML set rather than replacing it, e.g. a
            // XAML Left of 10 plus a side margin of 31.25 gives 41.25.
            var currentPasswordInputMargins = currentPasswordInput.Margin;
            currentPasswordInputMargins.Left += subtitleLabelSideMargin;
            currentPasswordInputMargins.Right += subtitleLabelSideMargin;
            currentPasswordInputMargins.Top += entryTopMargin;
            currentPasswordInputMargins.Bottom += entryBottomMargin;
            currentPasswordInput.Margin = currentPasswordInputMargins;

            // Only the bottom grows here, so the gap above this input comes from the previous
            // input's bottom margin.
            var newPasswordInputMargins = newPasswordInput.Margin;
            newPasswordInputMargins.Left += subtitleLabelSideMargin;
            newPasswordInputMargins.Right += subtitleLabelSideMargin;
            newPasswordInputMargins.Bottom += entryBottomMargin;
            newPasswordInput.Margin = newPasswordInputMargins;

            var confirmNewPasswordInputMargins = confirmNewPasswordInput.Margin;
            confirmNewPasswordInputMargins.Left += subtitleLabelSideMargin;
            confirmNewPasswordInputMargins.Right += subtitleLabelSideMargin;
            // The last input is pushed 1.5 times the entry top margin away from the button; on
            // Phone with a WidthRatio of 1 that is 21 × 1.5 = 31.5.
            confirmNewPasswordInputMargins.Bottom += entryTopMargin * 1.5;
            confirmNewPasswordInput.Margin = confirmNewPasswordInputMargins;

            saveButton.Margin = new Thickness(subtitleLabelSideMargin, 0);
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight;
            CrossDisplay.AddSafeAreaPadding(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // If the shared handler reports it dealt with the press, returning true stops the
            // default navigation.
            if (this.HandleOnBackButtonPressed(null)) return true;
            return base.OnBackButtonPressed();
        }
    }
}
