#region Usings

using System;

using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

#endregion

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class BenefitDetailLoading : AbsoluteLayout, IAdaptForIdiom
    {
        #region Bindable Properties


        /// <summary>
        /// The benefit name property.
        /// </summary>
        public static readonly BindableProperty BenefitNameProperty =
            BindableProperty.Create("BenefitName", typeof(string), typeof(BenefitDetailLoading), default(string),
                                    BindingMode.OneWay);

        /// <summary>
        /// The benefit status property.
        /// </summary>
        public static readonly BindableProperty BenefitStatusProperty =
            BindableProperty.Create("BenefitStatus", typeof(string), typeof(BenefitDetailLoading), default(string),
                                    BindingMode.OneWay);

        /// <summary>
        /// The benefit status explantion bindable property.
        /// </summary>
        public static readonly BindableProperty BenefitStatusExplanationProperty =
            BindableProperty.Create("BenefitStatusExplanation", typeof(FormattedString), typeof(BenefitDetailLoading),
                                    default(FormattedString), BindingMode.OneWay, null,
                                    (bindable, oldValue, newValue) =>
                                    (bindable as BenefitDetailLoading).OnBenefitStatusExplanationChanged());

        /// <summary>
        /// The source for the product icon.
        /// </summary>
        public static readonly BindableProperty ProductIconSourceProperty =
            BindableProperty.Create("ProductIconSource", typeof(ImageSource), typeof(BenefitDetailLoading), default(ImageSource),
                                    BindingMode.OneWay);

        /// <summary>
        /// The show product loading bindable property.
        /// </summary>
        public static readonly BindableProperty ShowLoadingProperty = 
            BindableProperty.Create("ShowLoading", typeof(bool), typeof(BenefitDetailLoading), true,
                                    BindingMode.OneWay, null,
                                    (bindable, oldvalue, newvalue) =>
                                    (bindable as BenefitDetailLoading).OnShowLoadingChanged());

        /// <summary>
        /// The todo items count bindable property.
        /// </summary>
        public static readonly BindableProperty TodoItemsCountProperty =
            BindableProperty.Create("TodoItemsCount", typeof(string), typeof(BenefitDetailLoading), default(string),
                                    BindingMode.OneWay, null,
                                    (bindable, oldValue, newValue) =>
                                    (bindable as BenefitDetailLoading).OnTodoItemsCountChanged());


        #endregion


        #region Constants

        /// <summary>
        /// Horizontal margin in design units for each idiom; on tablets it is 31% of
        /// SizingUtilities.DesignWidth rather than a fixed number.
        /// </summary>
        public static readonly double CommonHorizontalDesignMargin = (double)new OnIdiomExtended<double> { SmallPhone = 59.1, Phone = 74.5, SmallTablet = (0.31 * SizingUtilities.DesignWidth), Tablet = (0.31 * SizingUtilities.DesignWidth) };

        /// <summary>
        /// Scaled by WidthRatio only once, when the type is initialized, so it keeps the ratio from
        /// that moment. It applies equally to left and right with no vertical margin, and five
        /// elements in AdaptForIdiom share it.
        /// </summary>
        public static readonly Thickness CommonHorizontalMargin =
            new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);


        #endregion


        #region Properties


        /// <summary>
        /// Base badge font size, set in AdaptForIdiom to floor(1.64 × the to-do label's font size).
        /// It stays 0 until AdaptForIdiom has run, and UpdateTodoItemsContainerVisibility scales it
        /// down for counts longer than one character.
        /// </summary>
        private double TodoItemsFontSize;


        #endregion


        #region Events


        /// <summary>
        /// Occurs when the close button is tapped.
        /// </summary>
        public event EventHandler CloseButton_Tapped = (object e, EventArgs a) => { };


        #endregion


        #region Constructors


        /// <summary>
        /// InitializeComponent must come before AdaptForIdiom, because AdaptForIdiom writes to the
        /// named XAML elements (rows, labels, closeButton) that InitializeComponent creates.
        /// </summary>
        public BenefitDetailLoading()
        {
            InitializeComponent();
            AdaptForIdiom();

            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                // On iOS the scroll view becomes input transparent whenever ShowLoading is true,
                // so it ignores touches while loading, and it follows the property through the
                // binding.
                scrollView.SetBinding(VisualElement.InputTransparentProperty,
                                new Binding(nameof(ShowLoading), source: this));
            }
        }


        #endregion


        #region Accessors


        /// <summary>
        /// Gets or sets the name of the benefit.
        /// </summary>
        /// <value>The name of the benefit.</value>
        public string BenefitName
        {
            get { return (string)GetValue(BenefitNameProperty); }
            set { SetValue(BenefitNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the benefit status.
        /// </summary>
        /// <value>The benefit status.</value>
        public string BenefitStatus
        {
            get { return (string)GetValue(BenefitStatusProperty); }
            set { SetValue(BenefitStatusProperty, value); }
        }

        /// <summary>
        /// Assigning this triggers OnBenefitStatusExplanationChanged, which resizes every span
        /// before the text reaches the label.
        /// </summary>
        public FormattedString BenefitStatusExplanation
        {
            get { return (FormattedString)GetValue(BenefitStatusExplanationProperty); }
            set { SetValue(BenefitStatusExplanationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the product icon source.
        /// </summary>
        /// <value>The product icon source.</value>
        public ImageSource ProductIconSource 
        {
            get { return (ImageSource)GetValue(ProductIconSourceProperty); }
            set { SetValue(ProductIconSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show loading.
        /// </summary>
        /// <value><c>true</c> if show loading; otherwise, <c>false</c>.</value>
        public bool ShowLoading 
        {
            get { return (bool)GetValue(ShowLoadingProperty); }
            set { SetValue(ShowLoadingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the todo items count.
        /// </summary>
        /// <value>The todo items count.</value>
        public string TodoItemsCount 
        {
            get { return (string)GetValue(TodoItemsCountProperty); }
            set { SetValue(TodoItemsCountProperty, value); }
        }


        #endregion


        #region Implemented Abstractions


        /// <summary>
        /// Each OnIdiomExtended picks one design value for SmallPhone, Phone, SmallTablet or
        /// Tablet, and multiplying by WidthRatio scales it to the screen. For example, on a Phone
        /// with a ratio of 1.0, row0 is 80.
        /// </summary>
        public void AdaptForIdiom()
        {
            row0.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 69.3, Phone = 80, SmallTablet = 179.1, Tablet = 238.8 };
            // Floored to a whole number so the odd/even check further down sees only integer
            // values. With a Phone ratio of 1.1, 124.3 floors to 124, which the check then raises
            // to 125.
            row1.Height = Math.Floor(SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 99.42, Phone = 113, SmallTablet = 145.9425, Tablet = 194.59 });
            row2.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 25.5, Phone = 29, SmallTablet = 37.425, Tablet = 49.9 };
            row4.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 16.1, Phone = 18, SmallTablet = 24.15, Tablet = 32.2 };
            row6.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 21.8, Phone = 23.5, SmallTablet = 31.95, Tablet = 42.6 };
            row8.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 25.0, Phone = 29.5, SmallTablet = 38.1, Tablet = 50.8 };
            row10.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 17.3, Phone = 18, SmallTablet = 23.25, Tablet = 31.0 };
            // Rows 12 and 14 reuse row10's height, so all three gaps stay equal.
            row12.Height = row10.Height;
            row14.Height = row10.Height;
            // The last row reserves room equal to the tab bar height, so content can scroll clear
            // of the tab bar.
            row17.Height = PrimaryNavigationPage.TabBarHeight;

            // Close Button
            var imageSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 16.78, Phone = 19.31, SmallTablet = 29.205, Tablet = 38.94 };

            // Keep a fixed offset from the right edge
            var desiredLeftOffset = CrossDisplay.ScreenWidth - imageSize
                                    - (SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 23.5, Phone = 33.3, SmallTablet = 50.7, Tablet = 67.6 });
            // The left offset is absolute: screen width minus button size minus right margin. For
            // a Phone at ratio 1.0 on a 375-wide screen, 375 − 19.31 − 33.3 = 322.39.
            var desiredTopOffset = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 21.0, Phone = 30.0, SmallTablet = 46.5, Tablet = 62.0 };
            AbsoluteLayout.SetLayoutBounds(closeButton,
                    new Rectangle(desiredLeftOffset, desiredTopOffset, 
                                imageSize, imageSize));
            // AbsoluteLayoutFlags.None makes the rectangle above be read as absolute units rather
            // than proportions of the layout.
            AbsoluteLayout.SetLayoutFlags(closeButton, AbsoluteLayoutFlags.None);

            // Ensure Product Icon Frame is an odd number so it can be centered properly (board 72 w/5)
            if (!((row1.Height.Value % 2) > 0))
            {
                // An even height is raised by one. For example, 112 becomes 113, while 113 stays
                // as it is.
                row1.Height = row1.Height.Value + 1;
            }
            // The icon frame is square, with both sides equal to the adjusted row1 height.
            var framePlaceholderSize = row1.Height.Value;
            productIconFrame.HeightRequest = framePlaceholderSize;
            productIconFrame.WidthRequest = framePlaceholderSize;


            // Ensure Product icon is an odd number so it can be centered properly
            var productIconSize = Math.Floor(SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 83.59, Phone = 95, SmallTablet = 123, Tablet = 163.59 });
            // Same odd-size rule as the frame. A Phone at ratio 1.2 gives floor(114) = 114, which
            // becomes 115; at ratio 1.0 it gives 95 and stays.
            if (!((productIconSize % 2) > 0))
            {
                productIconSize = productIconSize + 1;
            }
            productIcon.HeightRequest = productIconSize;
            productIcon.WidthRequest = productIconSize;
            loadingLabel.FontSize = SizingUtilities.WidthRatio *
                                    (double)new OnIdiomExtended<double> { SmallPhone = 41, Phone = 47, SmallTablet = 60, Tablet = 80 };

            // Set Name, Product, and Status Font sizes
            nameLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 20, Phone = 23, SmallTablet = 29.25, Tablet = 39 };
            secondaryUiStatusShortLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 16, Phone = 17, SmallTablet = 22.5, Tablet = 30 };

            // Set benefit status explanation label
            statusExplanationLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> { SmallPhone = 14, Phone = 15, SmallTablet = 17, Tablet = 20 };

            // Adjust todo items elements sizes and positions accordingly
            todoItemsLabel.FontSize = secondaryUiStatusShortLabel.FontSize - 1;
            todoCircleOutline.HeightRequest = Math.Floor(2.56 * todoItemsLabel.FontSize);
            todoCircleOutline.WidthRequest = Math.Floor(2.56 * todoItemsLabel.FontSize);
            // The column width matches the circle diameter so the circle fills its column exactly.
            todoCol1.Width = Math.Floor(2.56 * todoItemsLabel.FontSize);
            todoItemsContainer.ColumnSpacing = todoItemsLabel.FontSize;
            TodoItemsFontSize = Math.Floor(1.64 * todoItemsLabel.FontSize);


            // Margins
            nameLabel.Margin = CommonHorizontalMargin;
            topSeparator.Margin = CommonHorizontalMargin;
            secondaryUiStatusShortLabel.Margin = CommonHorizontalMargin;
            statusExplanationLabel.Margin = CommonHorizontalMargin;
            bottomSeparator.Margin = CommonHorizontalMargin;
        }


        #endregion


        #region Event Handlers


        /// <summary>
        /// Handles the CloseButton tapped event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Args.</param>
        void Handle_CloseButton_Tapped(object sender, EventArgs e)
        {
            // Handlers are raised on the main thread, so subscribers can change UI elements
            // directly.
            Device.BeginInvokeOnMainThread(() =>
            {
                CloseButton_Tapped?.Invoke(sender, e);
            });
        }


        #endregion


        #region Methods


        /// <summary>
        /// Called when the benefi status explanation property changes
        /// </summary>
        void OnBenefitStatusExplanationChanged()
        {
            // A null value leaves the label showing whatever formatted text it had before.
            if (BenefitStatusExplanation != null)
            {
                foreach (var span in BenefitStatusExplanation.Spans)
                {
                    // This changes the font size on the spans of the assigned FormattedString
                    // itself, so they match the label's idiom-scaled size.
                    span.FontSize = statusExplanationLabel.FontSize;
                }
                statusExplanationLabel.FormattedText = BenefitStatusExplanation;
            }
        }


        /// <summary>
        /// Called when the shows the product loading property changes.
        /// </summary>
        void OnShowLoadingChanged()
        {
            // While loading, row3 sizes itself to its content; otherwise it collapses to zero
            // height and the close button appears.
            row3.Height = ShowLoading ? GridLength.Auto : 0;
            closeButton.IsVisible = !ShowLoading;
            UpdateTodoItemsContainerVisibility();
        }

        /// <summary>
        /// Called when the todo items count property changes.
        /// </summary>
        void OnTodoItemsCountChanged() 
        {
            UpdateTodoItemsContainerVisibility();
        }

        /// <summary>
        /// Updates the todo items container visiblity.
        /// </summary>
        void UpdateTodoItemsContainerVisibility() 
        {
            // The badge shows only when the count is non-blank, is not exactly "0", and loading
            // has finished. A value such as "00" still shows the badge.
            var isVisible = string.IsNullOrWhiteSpace(TodoItemsCount) == false && TodoItemsCount.Equals("0") == false && ShowLoading == false;
            todoItemsContainer.IsVisible = isVisible;

            if (isVisible)
            {
                // A single character gets the full base size and a small left nudge. With a size
                // of 26, the margin is 1.56 on the left and 1.04 on the bottom.
                if (TodoItemsCount.Length == 1)
                {
                    todoBadgeText.FontSize = TodoItemsFontSize;
                    todoBadgeText.Margin = new Thickness(0.06 * todoBadgeText.FontSize, 0, 0, 0.04 * todoBadgeText.FontSize);
                }
                else
                {
                    // Two or more characters shrink to 85% so they fit the circle; for example, 26
                    // becomes 22.1, with no left nudge.
                    todoBadgeText.FontSize = TodoItemsFontSize * .85;
                    todoBadgeText.Margin = new Thickness(0, 0, 0, 0.04 * todoBadgeText.FontSize);
                }
            }
        }

        #endregion
    }
}
