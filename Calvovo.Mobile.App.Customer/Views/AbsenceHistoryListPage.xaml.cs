/*
 * Drives a page that lists absence history under a month strip, with an overlay that can be opened
 * from an info icon. The constructor fills a month picker and then lays out every region, and
 * sizes come from per-idiom values scaled by the screen ratios. The selected month is an offset
 * from the current month, between -24 and 12. It can be changed by panning the strip, tapping a
 * side label or choosing from the picker. Each path ends in SelectMonth, which rewrites the labels
 * and the picker index. panSelectedSection holds the committed offset and panInflightSection the
 * one shown during a pan, and a change between them triggers the list's RefreshCommand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Unity;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.App.Customer.Views.ValueConverters;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    /// <summary>
    /// Absence History List Page
    /// </summary>
    public partial class AbsenceHistoryListPage : ContentPage, IAdaptForIdiom, INavigationAware
    {
        #region Fields

        /// <summary>
        /// Defaults to true. A change runs the overlay show or hide animation, but only once a
        /// BindingContext exists.
        /// </summary>
        public static readonly BindableProperty ShowStatusInfoScreenProperty =
            BindableProperty.Create(
                nameof(ShowStatusInfoScreen),
                typeof(bool),
                typeof(AbsenceHistoryListPage),
                true,
                BindingMode.OneWay,
                propertyChanged: async (bindable, oldvalue, newvalue) =>
                {
                    await ((AbsenceHistoryListPage)bindable).OnShowStatusInfoScreenChangedAsync();
                });

        /// <summary>
        /// Binding path for the middle month label's Text. The binding is two-way, so text written
        /// to that label by SelectMonth also reaches the bound source.
        /// </summary>
        private const string SelectedMonthPropertyName = "SelectedMonth";

        /// <summary>
        /// Offsets are months relative to today. The range -24 to 12 gives 37 picker entries, and
        /// picker index = offset + 24, so -24 maps to index 0 and 12 to index 36.
        /// </summary>
        private const int MinMonthOffset = -24;

        private const int MaxMonthOffset = 12;

        /// <summary>
        /// Horizontal margin shared by the add button and the no-items button, scaled by
        /// WidthRatio.
        /// </summary>
        private readonly double buttonHorizontalMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 75 / 4d,
            Phone = 25,
            SmallTablet = 855 / 4d,
            Tablet = 285
        };

        private readonly double infoIconSize = SizingUtilities.HeightRatio * new OnIdiomExtended<double>
        {
            Phone = 20,
            Tablet = 21
        };

        /// <summary>
        /// Count of labels in the month strip. It is odd so that one label sits in the center.
        /// </summary>
        private readonly int numberOfMonthLabels = new OnIdiomExtended<int>
        {
            Phone = 5,
            Tablet = 7
        };

        /// <summary>
        /// Index of the center label, which is (count - 1) / 2: 2 of 5 on phones, 3 of 7 on
        /// tablets.
        /// </summary>
        private readonly int middleMonthLabel = new OnIdiomExtended<int>
        {
            Phone = 2,
            Tablet = 3
        };

        private readonly double monthHeaderHeight = SizingUtilities.HeightRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 75 / 2d,
            Phone = 50,
            SmallTablet = 111.795 / 2d,
            Tablet = 149.06 / 2d
        };

        private double monthLabelFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 12,
            Phone = 16,
            SmallTablet = 13.5d,
            Tablet = 18d
        };

        /// <summary>
        /// Used both as each month label's width and as the pan distance that equals one month.
        /// </summary>
        private readonly double singleMonthLabelWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 106d,
            Phone = 125d,
            SmallTablet = 153.6,
            Tablet = 204.8
        };

        private readonly double yearHeaderHeight = SizingUtilities.HeightRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 64.5 / 2,
            Phone = 43,
            SmallTablet = 79.5 / 2d,
            Tablet = 106d / 2d
        };

        /// <summary>
        /// Makes the info icon pulse only on the first overlay dismissal.
        /// </summary>
        private bool hasShownInfoIconAnimation;

        /// <summary>
        /// Set on a new navigation or on the first overlay dismissal. Once it is set, leaving the
        /// page and later dismissals publish that the navigation bar should show again.
        /// </summary>
        private bool skipFirstDismissal;

        /// <summary>
        /// Offset currently shown while a pan or tap animation runs.
        /// </summary>
        private int panInflightSection;

        /// <summary>
        /// Offset last committed. A pan's movement is measured from it.
        /// </summary>
        private int panSelectedSection;

        private int selectedMonth;

        /// <summary>
        /// Compared in SelectMonth so the year label is rewritten only when the year changes.
        /// </summary>
        private int selectedYear;

        /// <summary>
        /// Strip labels from left to right. A list index equals the label's position index.
        /// </summary>
        private List<Label> monthLabels = new List<Label>();

        #endregion Fields

        #region Constructors

        public AbsenceHistoryListPage()
        {
            // Creates the named XAML elements before anything below touches them.
            this.InitializeComponent();
            // Must come before AdaptForIdiom, because AdaptMonthHeader calls SelectMonth(0), which
            // sets the picker's SelectedIndex to 24 and needs the 37 items loaded.
            this.GenerateMonthList();
            this.AdaptForIdiom();
        }

        #endregion Constructors

        #region Properties

        public bool ShowStatusInfoScreen
        {
            get => (bool)this.GetValue(ShowStatusInfoScreenProperty);
            set => this.SetValue(ShowStatusInfoScreenProperty, value);
        }

        #endregion Properties

        #region Methods

        public void AdaptForIdiom()
        {
            this.AdaptNavigationHeader();
            this.AdaptYearHeader();
            this.AdaptMonthHeader();
            this.AdaptListView();
            this.AdaptNoItemsView();
            CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
            // Sets the gradient's HeightRequest to 13, which the bounds and translation below
            // read, so it has to run first.
            this.AdaptShadowGradient(this.headerGradient);
            // With X, Y and width proportional, Y = 1 aligns the 13-unit strip with the bottom
            // edge at full width.
            AbsoluteLayout.SetLayoutBounds(
                this.headerGradient,
                new Rectangle(0, 1, 1, this.headerGradient.HeightRequest));
            AbsoluteLayout.SetLayoutFlags(this.headerGradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            // Shifts the strip down by its own height, so it hangs just below the parent's bottom
            // edge.
            this.headerGradient.TranslationY = this.headerGradient.HeightRequest;
        }

        /// <summary>
        /// Restores the navigation bar on leaving only if an earlier new navigation or dismissal
        /// hid it and set the flag.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Due to navigation bugs on page dismissal, we need to skip the first instance of back navigation
            if (this.skipFirstDismissal)
            {
                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
            }
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // The key check comes first because GetNavigationMode needs that entry. Only new
            // navigations on Android hide the bar here; iOS does the same in OnNavigatingTo.
            if (parameters?.ContainsKey("__NavigationMode") == true
                         && parameters.GetNavigationMode() == NavigationMode.New
                         && Device.RuntimePlatform == Device.Android)
            {
                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(false);
                this.skipFirstDismissal = true;
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // We only want to do this on iOS due to another navigation bug with the sliding nav bar
            if (parameters?.ContainsKey("__NavigationMode") == true
                         && parameters.GetNavigationMode() == NavigationMode.New
                         && Device.RuntimePlatform == Device.iOS)
            {
                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(false);
                this.skipFirstDismissal = true;
            }
        }

        private void AdaptListView()
        {
            // Total height of the three stacked headers. For example, on a phone with a ratio of
            // 1, this is HeaderHeight + 43 + 50.
            double headersHeight = CustomHeader.HeaderHeight + this.yearHeaderHeight + this.monthHeaderHeight;

            // In order to get the scrollview to take up the rest of the screen we need
            // its height accounting the height of the top and bottom bars, and the safe
            // area margins because the scrollview margins are set to 0
            int safeAreaTop = CrossDisplay.Current?.SafeAreaInsetTop ?? 0;
            // Missing display services count as zero insets.
            int safeAreaBottom = CrossDisplay.Current?.SafeAreaInsetBottom ?? 0;
            double listHeight = CrossDisplay.ScreenHeight
                                - headersHeight
                                - PrimaryNavigationPage.TabBarHeight
                                - safeAreaTop
                                - safeAreaBottom;

            // X and Y stay absolute, so the background starts below the headers at full parent
            // size.
            AbsoluteLayout.SetLayoutBounds(
                this.backgroundGradient,
                new Rectangle(0, headersHeight, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this.backgroundGradient, AbsoluteLayoutFlags.SizeProportional);
            // Full width, with an absolute height equal to the space left between the headers and
            // the tab bar.
            AbsoluteLayout.SetLayoutBounds(
                this.listAreaContainer,
                new Rectangle(0, headersHeight, 1, listHeight));
            AbsoluteLayout.SetLayoutFlags(this.listAreaContainer, AbsoluteLayoutFlags.WidthProportional);
            this.AdaptShadowGradient(this.listFooterGradient);

            // Adapt the add buton
            this.addAbsenceButton.Margin = new Thickness(this.buttonHorizontalMargin, 0);
        }

        private void AdaptMonthHeader()
        {
            // Placed directly under the navigation and year headers.
            AbsoluteLayout.SetLayoutBounds(
                this.monthHeader,
                new Rectangle(
                    0,
                    CustomHeader.HeaderHeight + this.yearHeaderHeight,
                    1,
                    this.monthHeaderHeight));
            AbsoluteLayout.SetLayoutFlags(this.monthHeader, AbsoluteLayoutFlags.WidthProportional);

            for (int labelIdx = 0; labelIdx < this.numberOfMonthLabels; labelIdx++)
            {
                // Only the center label is semibold and bound. The others move the selection when
                // tapped.
                var isMiddleMonth = labelIdx == this.middleMonthLabel;
                var singleLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = this.monthLabelFontSize,
                    FontFamily = isMiddleMonth ? Fonts.OpenSansSemiBold : Fonts.OpenSansRegular,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                };

                if (isMiddleMonth)
                {
                    singleLabel.SetBinding(Label.TextProperty, SelectedMonthPropertyName, BindingMode.TwoWay);
                }
                else
                {
                    // Number of months the tapped label lies from the center. For example, on a
                    // phone label 4 gives 2, or 250 units at a width of 125.
                    int movementMultiplier = labelIdx - this.middleMonthLabel;
                    double panTravelDistance = movementMultiplier * this.singleMonthLabelWidth;
                    var tapGestureRecognizer = new TapGestureRecognizer();

                    // Handle label taps by animating the panning action from 0 to the distance required to align a particular
                    // date section the center label. Pan travel distance is therefore passed during arg construction.
                    tapGestureRecognizer.Tapped += (sender, e) =>
                    {
                        // Feeds values from 0 to -panTravelDistance into Handle_PanRunning as a
                        // fake TotalX. Example: -250 / 125 rounds to -2, and negating gives a move
                        // of +2 months. A leftward pan of the same length therefore selects later
                        // months.
                        var panAnimation = new Animation(
                            o =>
                            {
                                this.Handle_PanRunning(new PanUpdatedEventArgs(GestureStatus.Running, -1, o, 0));
                            },
                            0,
                            -panTravelDistance,
                            Easing.SinOut,
                            () =>
                            {
                                // Commits the move and refresh. Handle_PanCompleted ignores its
                                // argument, so null is acceptable here.
                                this.Handle_PanCompleted(null);
                            });
                        var panRunnerAnimation = new Animation();
                        panRunnerAnimation.Add(0, 1, panAnimation);
                        // Runs for 250 ms with a 100 ms frame rate under the name "pan".
                        panRunnerAnimation.Commit(this, "pan", 100, 250);
                    };
                    singleLabel.GestureRecognizers.Add(tapGestureRecognizer);
                }

                this.monthLabels.Add(singleLabel);
                this.monthHeader.Children.Add(singleLabel);

                // Equals width * (index - 1), so the first label starts one width left of the
                // origin. Example at width 125: index 0 at -125, index 2 at 125, index 4 at 375.
                double xPos = this.singleMonthLabelWidth * labelIdx + (-this.singleMonthLabelWidth);
                AbsoluteLayout.SetLayoutBounds(
                    singleLabel,
                    new Rectangle(xPos, 0.5, this.singleMonthLabelWidth, 0.5));
                // Y and height are proportional, so each label is vertically centered at half the
                // header height. X and width stay absolute.
                AbsoluteLayout.SetLayoutFlags(singleLabel, (AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional));
            }

            // Ensure the calendar starts by setting the current month to be the selected month
            var now = DateTime.Now;
            // selectedYear is set to the current year before SelectMonth(0), so that call leaves
            // the year label untouched.
            this.selectedYear = now.Year;
            this.selectedMonth = now.Month;
            this.SelectMonth(0);
            this.panSelectedSection = 0;
            this.panInflightSection = 0;
        }

        private void AdaptNavigationHeader()
        {
            AbsoluteLayout.SetLayoutBounds(
                this.navHeader,
                new Rectangle(
                    0,
                    0,
                    1,
                    CustomHeader.HeaderHeight));
            AbsoluteLayout.SetLayoutFlags(this.navHeader, AbsoluteLayoutFlags.WidthProportional);

            AbsoluteLayout.SetLayoutBounds(
                this.rightHeaderButton,
                new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(
                this.rightHeaderButton,
                AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            // Places the icon left of the right button with an idiom gap. Example on a phone at
            // ratio 1: ScreenWidth - button width - 20 - 8.
            double infoIconX = CrossDisplay.ScreenWidth
                - this.rightHeaderButton.WidthRequest - this.infoIconSize
                - (double)new OnIdiomExtended<double>
                {
                    SmallPhone = 10d / 4d,
                    Phone = 8,
                    SmallTablet = 555d / 4d,
                    Tablet = 185
                };
            AbsoluteLayout.SetLayoutBounds(
                this.navInfoIcon,
                new Rectangle(infoIconX, 0.5, this.infoIconSize, this.infoIconSize));
            AbsoluteLayout.SetLayoutFlags(this.navInfoIcon, AbsoluteLayoutFlags.YProportional);

            // Label sits in the middle of navbar
            AbsoluteLayout.SetLayoutBounds(
                this.navHeaderLabel,
                new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(this.navHeaderLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
        }

        private void AdaptNoItemsView()
        {
            // Spacing and font values for the empty-list view, all scaled by WidthRatio.
            double noItemsViewMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 72,
                Tablet = 128
            };
            double labelMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 25,
                Tablet = 210
            };
            double rowSpacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 15,
                Tablet = 30
            };
            double labelFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 18,
                Tablet = 24
            };
            this.noItemsContainer.Margin = new Thickness(0, noItemsViewMargin);
            this.noItemsContainer.RowSpacing = rowSpacing;
            this.noItemsLabel.Margin = new Thickness(labelMargin, 0);
            this.noItemsLabel.FontSize = labelFontSize;
            this.noItemsLabel.FontFamily = Fonts.OpenSansRegular;
            this.noItemsLabel.TextColor = Colors.DarkishBlue;
            this.noItemsButton.Margin = new Thickness(this.buttonHorizontalMargin, 0);
        }

        /// <summary>
        /// Styling shared by the header and list footer gradients. The 13 unit height is read back
        /// in AdaptForIdiom.
        /// </summary>
        private void AdaptShadowGradient(SimpleLinearGradientBox gradient)
        {
            gradient.StartColor = Colors.CalvovoSkyLight5;
            gradient.EndColor = Color.Transparent;
            gradient.GradientDirection = GradientOrientation.LeftRight;
            gradient.HeightRequest = 13;
            gradient.Opacity = 0.335;
        }

        /// <summary>
        /// Sizes for the year header row. Small idioms use a quarter of four-times values.
        /// </summary>
        private void AdaptYearHeader()
        {
            double yearHeadersPadding = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 15,
                Tablet = 45
            };
            double calendarImageWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 56.67 / 4d,
                Phone = 18.89,
                SmallTablet = 65.64 / 4d,
                Tablet = 21.88
            };
            double calendarImageHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 64.77 / 4d,
                Phone = 21.59,
                SmallTablet = 75d / 4d,
                Tablet = 25d
            };

            double filterLabelFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 48d / 4d,
                Phone = 16,
                SmallTablet = 48d / 4d,
                Tablet = 16
            };

            double mainLabelFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 66d / 4d,
                Phone = 22,
                SmallTablet = 66d / 4d,
                Tablet = 22
            };

            // Apply padding and position according to device dimensions
            this.yearCalendarContainer.Padding = new Thickness(yearHeadersPadding, 0);
            this.yearFilterContainer.Padding = new Thickness(yearHeadersPadding, 0);

            // Placed directly below the navigation header at full width.
            AbsoluteLayout.SetLayoutBounds(
                this.yearHeader,
                new Rectangle(
                    0,
                    CustomHeader.HeaderHeight,
                    1,
                    this.yearHeaderHeight));
            AbsoluteLayout.SetLayoutFlags(this.yearHeader, AbsoluteLayoutFlags.WidthProportional);

            this.yearCalendarImage.WidthRequest = calendarImageWidth;
            this.yearCalendarImage.HeightRequest = calendarImageHeight;

            this.yearFilterLabel.FontSize = filterLabelFontSize;
            this.yearMainLabel.FontSize = mainLabelFontSize;
        }

        private void CloseButton_Tapped(object sender, EventArgs e)
        {
            // Setting false fires the property-changed handler, which runs the hide animation.
            this.ShowStatusInfoScreen = false;
        }

        /// <summary>
        /// Builds 37 invariant-culture entries, each a month name and a year, from 24 months back
        /// to 12 ahead. An entry's index equals its offset + 24.
        /// </summary>
        private void GenerateMonthList()
        {
            var monthList = new List<string>();
            var now = DateTime.Now;
            for (var i = MinMonthOffset; i <= MaxMonthOffset; i++)
            {
                var monthTextYearString = $"{now.AddMonths(i).ToString("MMMM", CultureInfo.InvariantCulture)} {now.AddMonths(i).Year.ToString()}";
                monthList.Add(monthTextYearString);
            }

            this.monthPicker.ItemsSource = monthList;
            // The choice is applied when the picker loses focus, not on each index change. Index
            // writes made in SelectMonth therefore don't call back into it.
            this.monthPicker.Unfocused += this.MonthPicker_SelectValue;
        }

        private void Handle_CalendarTapped(object sender, EventArgs e)
        {
            // Focusing the picker opens it.
            this.monthPicker.Focus();
        }

        /// <summary>
        /// Commits the in-flight offset and refreshes the list only when it differs from the
        /// committed one. In either case, all labels then slide back to zero translation, without
        /// being awaited.
        /// </summary>
        private void Handle_PanCompleted(PanUpdatedEventArgs e)
        {
            if (this.panInflightSection != this.panSelectedSection)
            {
                // Properly end the drag
                this.panSelectedSection = this.panInflightSection;
                this.absenceHistoryListView.RefreshCommand.Execute(null);
            }

            foreach (Label label in this.monthLabels)
            {
                label.TranslateTo(0, 0, 250, Easing.SinOut);
            }
        }

        /// <summary>
        /// Each label keeps only the leftover of the drag within one month, while the text has
        /// already advanced by whole months. Example at width 125 with TotalX -190: the move is 2,
        /// yClamped is -65 and yClampedToSectionSize is -2.5. That gives a translation of 65 - 5 =
        /// 60, and the labels appear at -250 + 60 = -190.
        /// </summary>
        private void Handle_PanRunning(PanUpdatedEventArgs e)
        {
            // Transform
            int sectionMovement = Convert.ToInt32(Math.Round(e.TotalX / this.singleMonthLabelWidth)) * -1;
            // Target offset measured from the committed one. Math.Round rounds halves to even, so
            // -1.5 becomes -2.
            int needsNewSelectedMonth = this.panSelectedSection + sectionMovement;

            // Pan stuff
            var yClamped = e.TotalX % this.singleMonthLabelWidth;
            var yClampedToSectionSize = e.TotalX % (this.singleMonthLabelWidth / 2);

            // Once the in-flight offset sits at an end of the range, a pan past that end is
            // ignored.
            if ((this.panInflightSection == MinMonthOffset && needsNewSelectedMonth < MinMonthOffset)
                || (this.panInflightSection == MaxMonthOffset && needsNewSelectedMonth > MaxMonthOffset))
            {
                return;
            }

            for (int labelIdx = 0; labelIdx < this.monthLabels.Count; labelIdx++)
            {
                var label = this.monthLabels[labelIdx];
                var newTranslation = label.TranslationX;
                // A drag shorter than half a month with a nonzero remainder just follows the
                // finger. Example: TotalX -50 gives a translation of -50.
                if (sectionMovement == 0 && !yClampedToSectionSize.Equals(0))
                {
                    newTranslation = yClampedToSectionSize;
                }
                else if (yClamped.Equals(yClampedToSectionSize))
                {
                    newTranslation = yClamped;
                }
                else if (e.TotalX < 0)
                {
                    if (yClampedToSectionSize.Equals(0))
                    {
                        newTranslation = sectionMovement != 0 ? -yClamped : yClamped;
                    }
                    else
                    {
                        newTranslation = Math.Abs(yClamped) - Math.Abs(yClampedToSectionSize) * 2;
                    }
                }
                else if (e.TotalX > 0)
                {
                    newTranslation = sectionMovement != 0 ? -(Math.Abs(yClamped) - Math.Abs(yClampedToSectionSize) * 2) : Math.Abs(yClamped) - Math.Abs(yClampedToSectionSize) * 2;
                }

                // Every label gets the same translation, so the strip moves as one piece.
                label.TranslationX = newTranslation;
            }

            // Update state
            if (this.panInflightSection != needsNewSelectedMonth)
            {
                // Monthjump has happened
                this.SelectMonth(needsNewSelectedMonth);
            }

            this.panInflightSection = needsNewSelectedMonth;
        }

        private void Handle_Refreshing(object sender, EventArgs e)
        {
            // Turns off the refresh indicator as soon as it starts.
            this.absenceHistoryListView.IsRefreshing = false;
        }

        private void Handle_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                // A cancelled pan returns the text and the in-flight state to the committed
                // offset. Started events are not handled.
                case GestureStatus.Canceled:
                    this.SelectMonth(this.panSelectedSection);
                    this.panInflightSection = this.panSelectedSection;
                    break;
                case GestureStatus.Completed:
                    this.Handle_PanCompleted(e);
                    break;
                case GestureStatus.Running:
                    this.Handle_PanRunning(e);
                    break;
            }
        }

        private void InfoIcon_Tapped(object sender, EventArgs e)
        {
            // Turns off ShowLoading on the overlay before it opens.
            this.loadingIndicator.ShowLoading = false;
            this.ShowStatusInfoScreen = true;
        }

        private void MonthPicker_SelectValue(object sender, EventArgs e)
        {
            var picker = sender as Picker;
            // Converts the picker index back to an offset. Example: index 30 gives +6 months.
            var targetPickerMonth = picker.SelectedIndex - 24;
            this.SelectMonth(targetPickerMonth, true);
            // Sets both pan fields, so the next pan starts from the picked month.
            this.panInflightSection = targetPickerMonth;
            this.panSelectedSection = targetPickerMonth;
        }

        private async Task OnShowStatusInfoScreenChangedAsync()
        {
            uint animationLength = 350;
            if (this.BindingContext != null)
            {
                // The IsVisible checks skip the animation when the overlay already matches the
                // requested state.
                if (this.ShowStatusInfoScreen && !this.loadingIndicator.IsVisible)
                {
                    // Show the status info contents
                    CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(false);
                    this.loadingIndicator.IsVisible = true;
                    // Scale and translation run together over 350 ms, returning the overlay to
                    // full size at its own position.
                    await Task.WhenAll(
                        this.loadingIndicator.ScaleTo(1, animationLength, Easing.CubicIn),
                        this.loadingIndicator.TranslateTo(0, 0, animationLength, Easing.CubicInOut));
                }
                else if (!this.ShowStatusInfoScreen && this.loadingIndicator.IsVisible)
                {
                    // On the first dismissal with the flag unset, the bar is not shown and only
                    // the flag is set. Later dismissals publish that it should show.
                    if (this.skipFirstDismissal)
                    {
                        CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
                    }
                    else
                    {
                        this.skipFirstDismissal = true;
                    }

                    // Hide the status info contents
                    double xOffset = this.navInfoIcon.Bounds.Center.X - this.loadingIndicator.Bounds.Center.X;
                    double yOffset = this.navInfoIcon.Bounds.Center.Y - this.loadingIndicator.Bounds.Center.Y;
                    await Task.WhenAll(
                        this.loadingIndicator.ScaleTo(0, animationLength, Easing.SinOut),
                        this.loadingIndicator.TranslateTo(xOffset, yOffset, animationLength, Easing.CubicInOut));
                    // The icon grows to 2.5 times its size and back once, after the overlay has
                    // collapsed.
                    if (!this.hasShownInfoIconAnimation)
                    {
                        await this.navInfoIcon.ScaleTo(2.5, animationLength, Easing.SpringIn);
                        await this.navInfoIcon.ScaleTo(1, animationLength, Easing.SpringOut);
                        this.hasShownInfoIconAnimation = true;
                    }

                    // Hidden only after the animations finish, which keeps it visible while it
                    // shrinks.
                    this.loadingIndicator.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Redraws the strip for an offset from today. Example on a phone in March at offset 0:
        /// labels read January to May. At offset -24, labels 0 and 1 fall below -24 and turn
        /// transparent. Finally the picker index is set to offset + 24.
        /// </summary>
        private void SelectMonth(int currentMonthOffset, bool refresh = false)
        {
            var now = DateTime.Now;
            var todayPlusMonthOffset = now.AddMonths(currentMonthOffset);
            this.selectedMonth = todayPlusMonthOffset.Month;
            if (this.selectedYear != todayPlusMonthOffset.Year)
            {
                this.yearMainLabel.Text = todayPlusMonthOffset.Year.ToString();
                this.selectedYear = todayPlusMonthOffset.Year;
            }

            for (var labelIdx = 0; labelIdx < this.numberOfMonthLabels; labelIdx++)
            {
                var labelOffsetToCenter = -this.middleMonthLabel + labelIdx;
                var scaledLabelOffsetToCenter = currentMonthOffset + labelOffsetToCenter;
                var label = this.monthLabels[labelIdx];
                // Center month minus the center index plus the label's index. This text also
                // reaches the center label's two-way binding.
                label.Text = todayPlusMonthOffset.AddMonths(-this.middleMonthLabel).AddMonths(labelIdx).ToString("MMMM", CultureInfo.InvariantCulture);
                if (scaledLabelOffsetToCenter < MinMonthOffset || scaledLabelOffsetToCenter > MaxMonthOffset)
                {
                    label.TextColor = Color.Transparent;
                }
                else
                {
                    label.TextColor = Color.White;
                }
            }

            if (refresh)
            {
                this.absenceHistoryListView.RefreshCommand.Execute(null);
            }

            var middlePickerIndex = currentMonthOffset + 24;
            this.monthPicker.SelectedIndex = middlePickerIndex;
        }

        #endregion Methods
    }
}
