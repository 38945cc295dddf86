/*
 * Lays out the return to work form and wires its pickers. The constructor builds the markup,
 * adapts sizes, applies the safe area, loads the work status choices and mirrors the picker's
 * selection into a separate input's text. Most sizes come from idiom tables scaled by a width
 * ratio, and several inputs are pulled up by the label font size with container margins derived
 * from that same value. Tap handlers focus the date or status picker on the main thread, and a
 * chosen date is written to the date input as a long-form string.
 */
using System;
using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Abstractions;



namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ReturnToWorkPage : ContentPage, IAdaptForIdiom
    {
        #region Constructor

        public ReturnToWorkPage()
        {
            // AdaptForIdiom reads workStatusInput's label font size, so the markup must be built
            // first.
            InitializeComponent();
            AdaptForIdiom();

            // Add padding to avoid status bar and/or menu buttons and safe areas
            CrossDisplay.AddSafeAreaMargin(Content, false, true, false, false);

            // Two fixed choices from localized resources; the selection is shown through
            // workStatusInput instead of a binding.
            workStatusPicker.ItemsSource = new[]
            {
                                AppResources.ReturnToWork_Label_PartTime,
                AppResources.ReturnToWork_Label_FullTime
            };

            workStatusPicker.PropertyChanged += (sender, e) =>
            {
                // Handle binding to SelectedItem in Picker. We exclude binding directly to the control
                // for performance and better control with iOS accessibility.
                if (e.PropertyName.Equals(Picker.SelectedItemProperty.PropertyName) &&
                    workStatusInput != null)
                {
                    // A cleared selection leaves SelectedItem null, which sets the input text to
                    // null.
                    workStatusInput.InputText = workStatusPicker?.SelectedItem?.ToString();
                }
            };
        }

        #endregion

        #region Adapt Methods

        public void AdaptForIdiom()
        {
            var labelFontSize = workStatusInput.LabelFontSize;

            // Scaled side padding: a phone's 28 + 3.25 = 31.25 at a width ratio of 1.2 gives 37.5
            // on each side.
            var horizontalPadding = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 26.5,
                Phone = 28.0 + 3.25,
                SmallTablet = 180.0,
                Tablet = 252.5
            };

            // No small phone value is given here, unlike the other tables in this method.
            var topPadding = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                Phone = 22.0,
                SmallTablet = 34.5,
                Tablet = 46.0
            };

            container.Margin = new Thickness(horizontalPadding, topPadding, horizontalPadding, 0.0);

            container.Spacing = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 16.8,
                Phone = 20.0,
                SmallTablet = 26.0,
                Tablet = 34.67
            };

            // Adapt Spacing
            benefitNameLabel.Margin = new Thickness(0.0, 0.0, 0.0,
                topPadding / 3.0);

            // Each input is raised by one label font size, and the date icon is pushed down by
            // half of it.
            rtwDateInput.TranslationY = -labelFontSize;

            rtwDateImage.Margin = new Thickness(0.0, labelFontSize / 2.0, 0.0, 0.0);

            rtwDateImage.HeightRequest = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 16.0,
                Phone = 17.0,
                SmallTablet = 25.0,
                Tablet = 30.0
            };

            rtwDateImage.WidthRequest = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 14.0,
                Phone = 15.0,
                SmallTablet = 25.0,
                Tablet = 30.0
            };

            workStatusInput.TranslationY = -labelFontSize;

            transitionPlanInput.TranslationY = -labelFontSize;

            restrictionsInput.TranslationY = -labelFontSize;

            // Label font size minus a scaled idiom amount: with a 14 font size on a phone at ratio
            // 1, 14 − 4.5 = 9.5 below each switch container.
            var containerBottomPadding = labelFontSize - (SizingUtilities.WidthRatio *
                (double)new OnIdiomExtended<double>
                {
                    SmallPhone = 0.0,
                    Phone = 4.5,
                    SmallTablet = 2.0,
                    Tablet = 2.0
                });

            workScheduleContainer.Margin = new Thickness(0.0, 0.0, 0.0, containerBottomPadding);

            workDutiesContainer.Margin = new Thickness(0.0, 0.0, 0.0, containerBottomPadding);

            samePayContainer.Margin = new Thickness(0.0, 0.0, 0.0, containerBottomPadding);

            // One idiom table is shared by all three switches, so they always scale together.
            var switchScale = new OnIdiomExtended<double>
            {
                SmallPhone = 0.85,
                Phone = 0.9,
                Tablet = 1.0
            };

            workScheduleSwitch.Scale = switchScale;
            workDutiesSwitch.Scale = switchScale;
            samePaySwitch.Scale = switchScale;

            // Bottom margin of one and a half tab bar heights sits at the end of the container.
            submitButton.Margin = new Thickness(0.0, labelFontSize / 2.0, 0.0,
                PrimaryNavigationPage.TabBarHeight * 1.5);
        }

        #endregion

        #region Event Handlers

        // Event handler to override Android hardware back button behavior
        protected override bool OnBackButtonPressed()
        {
            // Returning true means we should override this event,
            // while false means revert to normal behavior
            if (this.HandleOnBackButtonPressed())
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }

        private void Handle_DateChosen(object sender, ExtendedDatePicker.DateChosenEventArgs e)
        {
            // Full month name, day without leading zero and four-digit year, formatted with the
            // current culture; the text is reassigned only when it differs.
            var dateString = e.ChosenDate.ToString("MMMM d, yyyy");
            if (dateString != (rtwDateInput?.InputText ?? string.Empty))
                rtwDateInput.InputText = dateString;
        }
        private void ReturnToWork_Tapped(object sender, EventArgs e)
        {
            // Focusing is queued to the main thread so it runs after the tap handler returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                ((ExtendedDatePicker)datePicker)?.Focus();
            });
        }

        private void WorkStatus_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ((Picker)workStatusPicker)?.Focus();
            });
        }
        #endregion
    }
}
