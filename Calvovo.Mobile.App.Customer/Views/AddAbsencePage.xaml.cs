/*
 * Lays out and drives the add-absence form, sizing its icons, spacers and labels per device idiom
 * and routing picker choices into the floating-label fields that display them. The static
 * constructor fixes the per-idiom sizes once. The instance constructor wraps them in styles, loads
 * the XAML and then calls AdaptForIdiom, which applies those styles and further per-idiom sizes to
 * named elements. One date picker and one time picker serve several fields: each tap handler
 * stores the tapped button in lastButtonTapped, and the picker's handler uses it to choose which
 * label receives the formatted value. The two yes/no pickers share one item list and write their
 * selection back to their own labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Constants;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class AddAbsencePage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Runs once before the first page is created. Each per-idiom table lands in a static
        /// readonly double or Thickness field, so the value for the running device is fixed from
        /// then on and shared by every page instance.
        /// </summary>
        static AddAbsencePage()
        {
            // Clock and calendar icons get identical top offsets: 19 on phones, 24 on small
            // tablets and 27 on tablets.
            _clockMargin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 19, 0, 0),
                Phone = new Thickness(0, 19, 0, 0),
                SmallTablet = new Thickness(0, 24, 0, 0),
                Tablet = new Thickness(0, 27, 0, 0)
            };

            _calendarMargin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 19, 0, 0),
                Phone = new Thickness(0, 19, 0, 0),
                SmallTablet = new Thickness(0, 24, 0, 0),
                Tablet = new Thickness(0, 27, 0, 0)
            };

            _timeArrowMargin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 21, 0, 0),
                Phone = new Thickness(0, 21, 0, 0),
                SmallTablet = new Thickness(0, 30, 0, 0),
                Tablet = new Thickness(0, 40, 0, 0)
            };

            // The arrow scale stays 1 on phones and grows to 1.4 or 1.5 on tablets; the arrows are
            // enlarged by scaling rather than by a size request.
            _timeArrowScale = new OnIdiomExtended<double>
            {
                SmallPhone = 1,
                Phone = 1,
                SmallTablet = 1.4,
                Tablet = 1.5
            };

            // Clock icons are square, with equal height and width per idiom, while the calendar
            // icons below are slightly taller than wide on phones (17 by 15).
            _clockHeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 15.5,
                Phone = 15.5,
                SmallTablet = 25,
                Tablet = 30
            };

            _clockWidthRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 15.5,
                Phone = 15.5,
                SmallTablet = 25,
                Tablet = 30
            };

            _calendarHeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 17,
                Phone = 17,
                SmallTablet = 25,
                Tablet = 30
            };

            _calendarWidthRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 15,
                SmallTablet = 25,
                Tablet = 30
            };

            // Line height is chosen by platform first and then by idiom. The Android and iOS
            // numbers differ widely, so edit each platform's values on their own. Neither platform
            // lists a SmallTablet value.
            _bannerMessageLineHeight = new OnPlatform<double>
            {
                Platforms =
                {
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

                    new On
                    {
                        Platform = new List<string> { "iOS" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 6,
                            Phone = 6,
                            Tablet = 7
                        }
                    }
                }
            };

            _spacerHeight = new OnIdiomExtended<double>
            {
                SmallPhone = 9.5,
                Phone = 9.5,
                Tablet = 14.5
            };

            _errorMessageFontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 13,
                Phone = 13,
                SmallTablet = 18,
                Tablet = 21
            };
        }

        /// <summary>
        /// The order here matters: styles are built first, then InitializeComponent creates the
        /// named elements, and only then does AdaptForIdiom assign the styles to those elements.
        /// </summary>
        public AddAbsencePage()
        {
            //Setup styles
            spacerStyle = new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.HeightRequestProperty, Value = _spacerHeight},
                    new Setter {Property = View.MarginProperty, Value = 0}
                }
            };

            // clockStyle is shared by seven clock images in AdaptForIdiom, so changing a setter
            // here resizes all of them.
            clockStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.HeightRequestProperty, Value = _clockHeightRequest},
                    new Setter {Property = VisualElement.WidthRequestProperty, Value = _clockWidthRequest},
                    new Setter {Property = View.MarginProperty, Value = _clockMargin}
                }
            };

            calendarStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.HeightRequestProperty, Value = _calendarHeightRequest},
                    new Setter {Property = VisualElement.WidthRequestProperty, Value = _calendarWidthRequest},
                    new Setter {Property = View.MarginProperty, Value = _calendarMargin}
                }
            };

            // Sets margin and Scale but no size, so each arrow keeps its natural image size
            // multiplied by the scale.
            timeArrowStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter {Property = View.MarginProperty, Value = _timeArrowMargin},
                    new Setter {Property = VisualElement.ScaleProperty, Value = _timeArrowScale}
                }
            };

            bannerMessageStyle = new Style(typeof(CustomLabel))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Colors.Slate},
                    new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start},
                    new Setter {Property = CustomLabel.LineHeightProperty, Value = _bannerMessageLineHeight }
                }
            };

            errorLabelStyle = new Style(typeof(CustomLabel))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Colors.Reddish},
                    new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start},
                    new Setter {Property = Label.FontFamilyProperty, Value = Fonts.OpenSansRegular},
                    new Setter {Property = Label.FontSizeProperty, Value = _errorMessageFontSize }
                }
            };

            selectedLeave = string.Empty;

            // Creates the named XAML elements; every later line that touches them, AdaptForIdiom
            // included, must run after this call or it would find them null.
            InitializeComponent();

            // Must follow both the style setup above and InitializeComponent, since it applies
            // those styles to the elements.
            AdaptForIdiom();

            ////Configure includeLunchPicker and includeOvertimePicker
            List<string> includePickerItems = new List<string>
            {
                AppResources.Text_No,
                AppResources.Text_Yes
            };
            // Both pickers receive the same list instance, with the "No" text first. The tap
            // handlers fall back to that first item when a label holds neither choice.
            includeLunchPicker.ItemsSource = includePickerItems;
            includeOvertimePicker.ItemsSource = includePickerItems;

            //Make sure lunch and overtime button are updated when UI button is tapped
            includeLunchPicker.PropertyChanged += (sender, e) =>
            {
                // Reacting to IsFocused as well as SelectedItem refreshes the label when the
                // picker opens or closes, even if the selection did not change. The null check
                // skips the state before any item has been selected.
                if (e.PropertyName.Equals(Picker.SelectedItemProperty.PropertyName) || e.PropertyName.Equals(Picker.IsFocusedProperty.PropertyName))
                {
                    if (includeLunchPicker.SelectedItem != null)
                    {
                        lunchBreakFloatingLabel.InputText = includeLunchPicker.SelectedItem.ToString();
                    }
                }
            };

            // Same routing as the lunch picker, writing to the overtime label.
            includeOvertimePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals(Picker.SelectedItemProperty.PropertyName) || e.PropertyName.Equals(Picker.IsFocusedProperty.PropertyName))
                {
                    if (includeOvertimePicker.SelectedItem != null)
                    {
                        overtimeFloatingLabel.InputText = includeOvertimePicker.SelectedItem.ToString();
                    }
                }
            };

            //Set timePicker view model event handlers
            timePicker.PropertyChanged += (sender, e) =>
            {
                // Runs on every property change of the time picker, not only Time, and rewrites
                // the target label each time. Adding the picked TimeSpan to today gives a DateTime
                // used only for formatting. For example, a Time of 14:05 yields "2:05 PM" under an
                // English culture, since the AM/PM designator comes from the current culture.
                DateTime dateTime = DateTime.Today.Add(timePicker.Time);
                string friendlyTime = dateTime.ToString("h:mm tt"); //NOTE: h:mm tt format below (including "tt" for AM or PM)

                // Only the five time buttons are routed. When the last tap was any other button,
                // or no button has been tapped yet, the formatted time is dropped.
                if (lastButtonTapped != null)
                {
                    if (lastButtonTapped == startDateTimeButton)
                        startDateTimeFloatingLabel.InputText = friendlyTime;
                    else if (lastButtonTapped == endDateTimeButton)
                        endDateTimeFloatingLabel.InputText = friendlyTime;
                    else if (lastButtonTapped == appointmentTimeButton)
                        appointmentTimeFloatingLabel.InputText = friendlyTime;
                    else if (lastButtonTapped == overtimeStartButton)
                        overtimeStartFloatingLabel.InputText = friendlyTime;
                    else if (lastButtonTapped == overtimeEndButton)
                        overtimeEndFloatingLabel.InputText = friendlyTime;
                }
            };
        }

        protected override bool OnBackButtonPressed()
        {
            // When the shared back-button extension reports that it handled the press, returning
            // true stops the default back navigation; otherwise the base page decides.
            if (this.HandleOnBackButtonPressed())
                return true;
            else
                return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Recording the tapped button before opening the shared date picker is what lets
        /// Handle_DateChosen know which date label to fill. A sender that is not a CustomButton is
        /// ignored entirely, and focus is posted to the main thread rather than called inline.
        /// </summary>
        void DatePicker_Tapped(object sender, EventArgs e)
        {
            CustomButton cb = sender as CustomButton;
            if (cb != null)
            {
                lastButtonTapped = cb;
                Device.BeginInvokeOnMainThread(() => datePicker.Focus());
            }
        }

        void IncludeLunchPicker_Tapped(object sender, EventArgs e)
        {
            CustomButton cb = sender as CustomButton;
            if (cb != null)
            {
                lastButtonTapped = cb;
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Pre-selecting the label's current text keeps the picker in step with what
                    // the field shows. Text that is neither item, such as an empty field, falls
                    // back to the first item, "No". Setting SelectedItem also raises the
                    // PropertyChanged handler above, which writes the same value back to the
                    // label.
                    includeLunchPicker.SelectedItem = includeLunchPicker.Items.Contains(lunchBreakFloatingLabel.InputText) ? lunchBreakFloatingLabel.InputText : includeLunchPicker.Items.First();
                    includeLunchPicker.Focus();
                });
            }
        }

        void IncludeOvertimePicker_Tapped(object sender, EventArgs e)
        {
            CustomButton cb = sender as CustomButton;
            if (cb != null)
            {
                // Mirrors IncludeLunchPicker_Tapped for the overtime picker and its label.
                lastButtonTapped = cb;
                Device.BeginInvokeOnMainThread(() =>
                {
                    includeOvertimePicker.SelectedItem = includeOvertimePicker.Items.Contains(overtimeFloatingLabel.InputText) ? overtimeFloatingLabel.InputText : includeOvertimePicker.Items.First();
                    includeOvertimePicker.Focus();
                });
            }

        }

        void LeavePicker_Clicked(object sender, EventArgs e)
        {
            // Leaves lastButtonTapped untouched, so a later date or time change still goes to
            // whichever field was tapped before.
            Device.BeginInvokeOnMainThread(() => { leavePicker.Focus(); });
        }

        /// <summary>
        /// Stores which time button was tapped so the time picker's PropertyChanged handler can
        /// route the formatted time to the matching label.
        /// </summary>
        void TimePicker_Tapped(object sender, EventArgs e)
        {
            CustomButton cb = sender as CustomButton;
            if (cb != null)
            {
                lastButtonTapped = cb;
                Device.BeginInvokeOnMainThread(() => timePicker.Focus());
            }
        }

        /// <summary>
        /// In a .NET custom format, "/" stands for the culture's date separator and the spaces are
        /// literal. Under a culture that uses "/", month 3, day 7 renders as "3 / 7 / " followed by
        /// the four-digit year.
        /// </summary>
        private void Handle_DateChosen(object sender, ExtendedDatePicker.DateChosenEventArgs e)
        {
            //Create a formatted string from the given date, "M / d / yyyy"
            string customDateString = e.ChosenDate.ToString("M / d / yyyy");

            // Only the start and end day buttons are handled; any other last button leaves both
            // date labels unchanged.
            if (lastButtonTapped == endDateDayButton)
            {
                endDateDayFloatingLabel.InputText = customDateString;
            }
            else if (lastButtonTapped == startDateDayButton)
            {
                startDateDayFloatingLabel.InputText = customDateString;
            }
        }

        void AbsenceReasonPickerButton_Clicked(object sender, EventArgs e)
        {
            // Focuses directly, without posting to the main thread and without updating
            // lastButtonTapped.
            absenceReasonPicker.Focus();
        }

        public void AdaptForIdiom()
        {
            // Each call adds a data trigger that turns the field's underline red while the bound
            // model reports an error. The paths resolve against each element's binding context.
            ChangeColor(startDateDayFloatingLabel, "Model.StartDateDay.HasError");
            ChangeColor(startDateTimeFloatingLabel, "Model.StartDateTime.HasError");
            ChangeColor(endDateDayFloatingLabel, "Model.EndDateDay.HasError");
            ChangeColor(endDateTimeFloatingLabel, "Model.EndDateTime.HasError");

            bannerMessage.Style = bannerMessageStyle;

            startDateTimeClock.Style = clockStyle;
            endDateTimeClock.Style = clockStyle;
            overtimeStartClock.Style = clockStyle;
            overtimeEndClock.Style = clockStyle;
            lunchHoursClock.Style = clockStyle;
            lunchMinutesClock.Style = clockStyle;
            appointmentTimeClock.Style = clockStyle;

            endDateDayCalendar.Style = calendarStyle;
            startDateDayCalendar.Style = calendarStyle;

            // The spacer style's height is overridden below for dateSpacer, because a value set
            // directly on an element takes precedence over a style setter.
            dateSpacer.Style = spacerStyle;
            timeSpacer.Style = spacerStyle;
            lunchBreakSpacer.Style = spacerStyle;
            lunchBreakTimeSpacer.Style = spacerStyle;
            overtimeSpacer.Style = spacerStyle;
            overtimeTimeSpacer.Style = spacerStyle;

            dayArrow.Style = timeArrowStyle;
            timeArrow.Style = timeArrowStyle;
            overtimeTimeArrow.Style = timeArrowStyle;

            errorLabel.Style = errorLabelStyle;

            // Phones get a fixed side margin of 31. Tablets scale with screen width: on an
            // 834-wide screen, 0.1798561151 × 834 ≈ 150 per side.
            mainStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(31, 0),
                Phone = new Thickness(31, 0),
                Tablet = new Thickness(0.1798561151 * CrossDisplay.ScreenWidth, 0)
            };

            bannerLine.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 2,
                Phone = 2,
                Tablet = 3
            };

            // The banner line's top margin is 19.5 on every listed idiom.
            bannerLine.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 19.5, 0, 0),
                Phone = new Thickness(0, 19.5, 0, 0),
                Tablet = new Thickness(0, 19.5, 0, 0)
            };

            bannerSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 10,
                Phone = 20,
                SmallTablet = 25,
                Tablet = 30
            };

            topSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 17,
                Phone = 37,
                SmallTablet = 47,
                Tablet = 57
            };

            // Replaces the spacerStyle height just applied to dateSpacer with its own per-idiom
            // values.
            dateSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 20.5,
                Phone = 35.5,
                Tablet = 50.5
            };

            errorBoxSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 17.5,
                Phone = 17.5,
                SmallTablet = 22.5,
                Tablet = 30
            };

            errorLabel.Margin = new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(10, 7, 14, 8),
                Phone = new Thickness(10, 7, 14, 8),
                Tablet = new Thickness(17, 12, 21, 13)
            };

            absenceReasonSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 19.5,
                Phone = 20.5,
                Tablet = 49.5
            };

            buttonSpacer.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 20.5,
                Phone = 30.5,
                Tablet = 70.5
            };

            // Leaves space of twice the tab bar height below the form.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

            // The middle column width tracks screen width. On a 375-wide phone, 0.1493333333 × 375
            // = 56; on an 834-wide tablet, 0.152 × 834 ≈ 126.8.
            middleDate.Width = new OnIdiomExtended<GridLength>
            {
                SmallPhone = 0.1493333333 * CrossDisplay.ScreenWidth,
                Phone = 0.1493333333 * CrossDisplay.ScreenWidth,
                Tablet = 0.152 * CrossDisplay.ScreenWidth
            };

            // The other three middle columns copy this width so the date, time, overtime and lunch
            // rows line up.
            middleTime.Width = middleDate.Width;
            middleOvertime.Width = middleDate.Width;
            middleLunchTime.Width = middleDate.Width;

            // Only the right edge of the content gets the safe-area margin.
            CrossDisplay.AddSafeAreaMargin(this.Content, left: false, right: true, top: false, bottom: false);
        }

        void BreakHoursPicker_Tapped(object sender, EventArgs e)
        {
            // Focuses directly and does not change lastButtonTapped.
            breakHoursPicker.Focus();
        }

        void BreakMinutesPicker_Tapped(object sender, EventArgs e)
        {
            breakMinutesPicker.Focus();
        }

        void ChangeColor(VisualElement ve, string bindingPath)
        {
            // The path is relative to the element's binding context, for example
            // "Model.StartDateDay.HasError".
            Binding bind = new Binding(bindingPath);

            // Targets FloatingLabelEntry and sets both the idle and focused line colours to
            // Reddish while the bound value equals true. When it turns false, the setters are
            // undone and the earlier colours return.
            DataTrigger dt = new DataTrigger(typeof(FloatingLabelEntry))
            {
                Setters = {
                        { FloatingLabelEntry.LineColorIdleProperty, Colors.Reddish },
                        { FloatingLabelEntry.LineColorFocusedProperty, Colors.Reddish },
                    },
                Binding = bind,
                Value = true
            };

            ve.Triggers.Add(dt);
        }

        /// <summary>
        /// Built per instance in the constructor and assigned to elements in AdaptForIdiom.
        /// </summary>
        Style spacerStyle;
        Style clockStyle;
        Style calendarStyle;
        Style timeArrowStyle;
        Style bannerMessageStyle;
        Style errorLabelStyle;

        /// <summary>
        /// State shared by the tap handlers and the picker handlers. It holds the most recent
        /// CustomButton that opened the date, time or yes/no picker and stays null until the first
        /// such tap.
        /// </summary>
        private CustomButton lastButtonTapped;
        private string selectedLeave;

        /// <summary>
        /// Set only in the static constructor from its per-idiom tables.
        /// </summary>
        private static readonly Thickness _clockMargin;
        private static readonly Thickness _calendarMargin;
        private static readonly Thickness _timeArrowMargin;
        private static readonly double _timeArrowScale;
        private static readonly double _clockHeightRequest;
        private static readonly double _clockWidthRequest;
        private static readonly double _calendarHeightRequest;
        private static readonly double _calendarWidthRequest;
        private static readonly double _bannerMessageLineHeight;
        private static readonly double _spacerHeight;
        private static readonly double _errorMessageFontSize;
    }
}
