/*
 * Code-behind for a form page whose floating-label date and hour entries are filled through one
 * shared date picker and one shared hour picker. Tapping a date or hour grid remembers the entry
 * in its second child, seeds the matching picker from that entry's text and focuses the picker.
 * The picker's result is then written back into the remembered entry. Those two remembered-entry
 * fields are the only state linking a tap to a later pick. Sizes, margins and offsets are scaled
 * per device idiom once, at construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class DeliveryDatePage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Set by the tap handlers and read by the picker callbacks; they stay null until the first
        /// tap, so the callbacks depend on a tap having happened first.
        /// </summary>
        private FloatingLabelEntry lastDateEntryTapped, lastHourEntryTapped;

        public DeliveryDatePage()
        {
            InitializeComponent();
            // Runs right after InitializeComponent because it sets properties on the named XAML
            // controls, which exist only once InitializeComponent has run.
            AdaptForIdiom();

            List<string> hoursList = new List<string>();
            // Items are the strings "1" to "24" (24 items, no "0"), kept as text so they compare
            // directly with entry text in Handle_Hour_Tapped.
            for (int i = 1; i <= 24; i++) hoursList.Add(i.ToString());
            hourPicker.ItemsSource = hoursList;

            // When an hour is chosen from the hour picker version of the app..
            hourPicker.PropertyChanged += (sender, e) =>
            {
                // PropertyChanged fires for every property, so only selected-item changes are
                // acted on.
                if (e.PropertyName.Equals(Picker.SelectedItemProperty.PropertyName))
                {
                    if (hourPicker.SelectedItem != null)
                    {
                        // Change the text displayed in the FloatingLabelEntry
                        lastHourEntryTapped.InputText = hourPicker.SelectedItem + string.Empty;
                    }
                    else
                    {
                        // A cleared selection, which Handle_Hour_Tapped sets for non-numeric text,
                        // writes the first item, "1", into the entry.
                        lastHourEntryTapped.InputText = hourPicker.Items.First();
                    }
                }
            };
        }

        protected override bool OnBackButtonPressed()
        {
            // If the extension reports the back press as handled, returning true consumes it;
            // otherwise default navigation runs.
            if (this.HandleOnBackButtonPressed(null))
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }

        public void AdaptForIdiom()
        {
            // Each size is a per-idiom constant times SizingUtilities.WidthRatio; with a ratio of
            // 1.2 a phone gets side margins of 31.25 × 1.2 = 37.5.
            double marginWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                {
                    SmallPhone = 26.5d,
                    Phone = 31.25d,
                    SmallTablet = 180d,
                    Tablet = 252.5d
                };
            double marginHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                {
                    Phone = 22d,
                    SmallTablet = 34.5d,
                    Tablet = 46d
                };
            
            container.Margin = new Thickness(marginWidth, marginHeight, marginWidth, 0d);
            container.Spacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                {
                    SmallPhone = 16.8d,
                    Phone = 20d,
                    SmallTablet = 26d,
                    Tablet = 34.67d
                };
            // The label's bottom gap is a third of the top margin, about 7.33 on a phone at ratio
            // 1.
            benefitNameLabel.Margin = new Thickness(0d, 0d, 0d, marginHeight / 3d);

            // One entry's label font size serves as the upward shift for every entry listed below.
            double bTopNegMargin = fleLWDDate.LabelFontSize;
            fleActualDeliveryDate.TranslationY = -bTopNegMargin;
            fleDeliveryDetails.TranslationY = -bTopNegMargin;
            fleLWDDate.TranslationY = -bTopNegMargin;
            fleHoursLWD.TranslationY = -bTopNegMargin;
            fleHoursScheduledLWD.TranslationY = -bTopNegMargin;
            fleFirstScheduledMissedDate.TranslationY = -bTopNegMargin;
            fleHospEnterDate.TranslationY = -bTopNegMargin;
            fleHospExitDate.TranslationY = -bTopNegMargin;
            fleDrAdvisedLWD.TranslationY = -bTopNegMargin;

            // Height and width differ only on phones (16×14 and 17×15 before scaling); tablet
            // icons are square.
            double calendarIconHeightWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                {
                    SmallPhone = 16d,
                    Phone = 17d,
                    SmallTablet = 25d,
                    Tablet = 30d
                },
                calendarIconWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                {
                    SmallPhone = 14d,
                    Phone = 15d,
                    SmallTablet = 25d,
                    Tablet = 30d
                };

            // Icons are moved down by half the entries' upward shift.
            Thickness indicatorMargin = new Thickness(0d, bTopNegMargin / 2d, 0d, 0d);
            imageCalendarActualDeliveryDate.HeightRequest = calendarIconHeightWidth;
            imageCalendarActualDeliveryDate.WidthRequest = calendarIconWidth;
            imageCalendarActualDeliveryDate.Margin = indicatorMargin;

            imageCalendarLWDDate.HeightRequest = calendarIconHeightWidth;
            imageCalendarLWDDate.WidthRequest = calendarIconWidth;
            imageCalendarLWDDate.Margin = indicatorMargin;

            imageCalendarFirstScheduledMissedDate.HeightRequest = calendarIconHeightWidth;
            imageCalendarFirstScheduledMissedDate.WidthRequest = calendarIconWidth;
            imageCalendarFirstScheduledMissedDate.Margin = indicatorMargin;

            imageCalendarHospEnterDate.HeightRequest = calendarIconHeightWidth;
            imageCalendarHospEnterDate.WidthRequest = calendarIconWidth;
            imageCalendarHospEnterDate.Margin = indicatorMargin;

            imageCalendarHospExitDate.HeightRequest = calendarIconHeightWidth;
            imageCalendarHospExitDate.WidthRequest = calendarIconWidth;
            imageCalendarHospExitDate.Margin = indicatorMargin;

            imageCalendarDrAdvisedLWD.HeightRequest = calendarIconHeightWidth;
            imageCalendarDrAdvisedLWD.WidthRequest = calendarIconWidth;
            imageCalendarDrAdvisedLWD.Margin = indicatorMargin;

            // The switch grid's bottom margin is the label font size minus a per-idiom amount,
            // e.g. 20 − 4.5 = 15.5 on a phone at ratio 1; small phones keep the full font size.
            double cSectionSwitchTopNegMargin = bTopNegMargin
                - SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                {
                    SmallPhone = 0d,
                    Phone = 4.5d,
                    SmallTablet = 2d,
                    Tablet = 2d
                };
            gridCSectionIndicator.Margin = new Thickness(0d, 0d, 0d, cSectionSwitchTopNegMargin);

            // The switch is drawn at 85% on small phones and 90% on phones.
            OnIdiomExtended<double> cSectionSwitchScale = new OnIdiomExtended<double> { SmallPhone = 0.85d, Phone = 0.9d, Tablet = 1d };
            cSectionSwitch.Scale = cSectionSwitchScale;

            // The bottom margin is one and a half tab bar heights.
            submitButton.Margin = new Thickness(0d, bTopNegMargin / 2d, 0d, PrimaryNavigationPage.TabBarHeight * 1.5d);

            CrossDisplay.AddSafeAreaMargin(this.Content, false, true, false, false);
        }

        private void Handle_Date_Tapped(object sender, EventArgs e)
        {
            // Senders that are not grids, or grids with fewer than two children, are ignored; the
            // second child must be the entry.
            CommandableGrid tappedDateGrid = sender as CommandableGrid;
            if (tappedDateGrid != null)
            {
                if (tappedDateGrid.Children.Count > 1)
                {
                    lastDateEntryTapped = tappedDateGrid.Children[1] as FloatingLabelEntry;
                    if (lastDateEntryTapped != null)
                    {
                        // The picker date comes from the entry text when it parses, otherwise
                        // today, so an empty entry opens on the current date.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            DateTime date;
                            if (DateTime.TryParse(lastDateEntryTapped.InputText, out date))
                            {
                                datePicker.Date = date;
                            }
                            else
                            {
                                datePicker.Date = DateTime.Now;
                            }
                            datePicker.Focus();
                        });
                    }
                }
            }
        }

        private void Handle_Hour_Tapped(object sender, EventArgs e)
        {
            CommandableGrid tappedTimeGrid = sender as CommandableGrid;
            if (tappedTimeGrid != null)
            {
                if (tappedTimeGrid.Children.Count > 1)
                {
                    lastHourEntryTapped = tappedTimeGrid.Children[1] as FloatingLabelEntry;

                    // Setting SelectedItem raises the PropertyChanged handler above, which writes
                    // the chosen hour back into the entry.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        int hour;
                        if (int.TryParse(lastHourEntryTapped.InputText, out hour))
                        {
                            // Numeric text found in the list selects itself; numeric text outside
                            // it, such as "0" or "25", selects "1".
                            hourPicker.SelectedItem = hourPicker.Items.Contains(lastHourEntryTapped.InputText) ? lastHourEntryTapped.InputText : hourPicker.Items.First();
                        }
                        else
                        {
                            hourPicker.SelectedItem = null;
                        }
                        hourPicker?.Focus();
                    });
                }
            }
        }

        private void Handle_DateChosen(object sender, ExtendedDatePicker.DateChosenEventArgs e)
        {
            // The pattern gives the full month name, the day without a leading zero and a
            // four-digit year, in the current culture; Handle_Date_Tapped parses this same text
            // back with DateTime.TryParse.
            string date = e.ChosenDate.ToString("MMMM d, yyyy");
            // The entry is written only when the text changes, with null text treated as empty.
            if (date != (lastDateEntryTapped.InputText ?? string.Empty))
            {
                lastDateEntryTapped.InputText = date;
            }
        }
    }
}
