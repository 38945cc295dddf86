/*
 * Builds list cells for outstanding items from a base cell whose XAML grid, icon, separator and
 * labels are sized per idiom, plus subclasses that pick an icon and add action buttons. The base
 * constructor runs InitializeComponent and AdaptForIdiom before any subclass constructor, so
 * CellGrid and Icon are ready when subclasses add to them. Each subclass level rearranges what the
 * level above built. The one-action cell adds a button in grid row 2. The two-action cell moves
 * that button into a horizontal pair. The date-field cell moves it into a nested grid beside a
 * date button. Button text binds to the item's Actions list, while commands bind through
 * CommandContext.
 */
using System;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Models;
using System.Collections.Generic;
using System.Reflection;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class OutstandingItemCellBase : TransparentViewCell, IAdaptForIdiom
    {
        /// <summary>
        /// These are design-unit values that CommonMargin multiplies by WidthRatio; both tablet
        /// idioms use a fifth of DesignWidth instead of a fixed number.
        /// </summary>
        public static readonly double CommonHorizontalDesignMargin = (double)new OnIdiomExtended<double>() {
            Phone = 23.0,
            SmallTablet = 0.2 * SizingUtilities.DesignWidth,
            Tablet = 0.2 * SizingUtilities.DesignWidth,
            SmallPhone = 20.0
        };
        private static readonly double CommonVerticalDesignMargin = (double)new OnIdiomExtended<double>() {
            Phone = 10.5,
            SmallTablet = 15.0,
            Tablet = 15.0,
            SmallPhone = 9.0
        };
        /// <summary>
        /// The vertical margin is doubled and split between top and bottom by factors that sum to
        /// 1, so the total stays twice the design margin. Example on a phone with WidthRatio 1:
        /// 10.5 * 2 = 21, giving about 8.86 above and 12.14 below.
        /// </summary>
        public static readonly Thickness CommonMargin = new Thickness(CommonHorizontalDesignMargin * SizingUtilities.WidthRatio, CommonVerticalDesignMargin * SizingUtilities.WidthRatio * 2.0 * 0.42168674, CommonHorizontalDesignMargin * SizingUtilities.WidthRatio, CommonVerticalDesignMargin * SizingUtilities.WidthRatio * 2.0 * 0.57831326);

        /// <summary>
        /// The cell's BindingContext is the item, so action buttons reach their commands through
        /// this separate property, binding with the cell itself as source.
        /// </summary>
        public static readonly BindableProperty CommandContextProperty = BindableProperty.Create<OutstandingItemCellBase, object>(p => p.CommandContext, default(object), BindingMode.OneWay);
        public object CommandContext
        {
            get { return GetValue(CommandContextProperty); }
            set { SetValue(CommandContextProperty, value); }
        }

        /// <summary>
        /// Gives subclasses access to the XAML grid, to which they add rows and children.
        /// </summary>
        protected Grid CellGrid
        {
            get { return grid; }
        }
        protected ExtendedImage Icon
        {
            get { return icon; }
        }

        public OutstandingItemCellBase()
        {
            InitializeComponent();
            AdaptForIdiom();
        }

        /// <summary>
        /// Every size here is the idiom's design value multiplied by WidthRatio, so the cell scales
        /// with screen width alone.
        /// </summary>
        public void AdaptForIdiom()
        {
            container.Margin = CommonMargin;
            double sideGap = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 18.0,
                SmallTablet = 23.4,
                Tablet = 31.2,
                SmallPhone = 15.4
            };
            double verticalGap = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 20.0,
                SmallTablet = 26.0,
                Tablet = 34.67,
                SmallPhone = 17.0
            };
            grid.Margin = new Thickness(sideGap, verticalGap);
            grid.RowSpacing = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 11.5,
                SmallTablet = 14.9475,
                Tablet = 19.93,
                SmallPhone = 9.8
            };
            col0.Width = (GridLength)(SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 29.87,
                SmallTablet = 38.8275,
                Tablet = 51.77,
                SmallPhone = 28.8
            });
            col1.Width = (GridLength)(SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 25.0,
                SmallTablet = 32.475,
                Tablet = 43.3,
                SmallPhone = 21.6
            });
            row0.Height = (GridLength)(SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 44.0,
                SmallTablet = 57.195,
                Tablet = 76.26,
                SmallPhone = 38.0
            });

            icon.HeightRequest = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 29.87,
                SmallTablet = 38.8275,
                Tablet = 51.77,
                SmallPhone = 25.49
            };
            // Reads col0 after it was set above, so the icon matches the first column's width;
            // moving this line earlier would pick up the previous width.
            icon.WidthRequest = col0.Width.Value;

            // Likewise, the separator takes the height of the first row.
            separator.HeightRequest = row0.Height.Value;

            titleLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 16.0,
                SmallTablet = 20.7975,
                Tablet = 27.73,
                SmallPhone = 13.0
            };
            descriptionLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                Phone = 14.0,
                SmallTablet = 18.20025,
                Tablet = 24.267,
                SmallPhone = 11.0
            };
        }
    }

    public class OutstandingItemCellNoAction : OutstandingItemCellBase
    {
        /// <summary>
        /// Sets the info icon; this variant adds no buttons.
        /// </summary>
        public OutstandingItemCellNoAction()
        {
            ((Image)Icon).Source = ImageSource.FromFile("infoIcon2.png");
        }
    }

    public class OutstandingItemCellOneAction : OutstandingItemCellBase
    {
        /// <summary>
        /// Created once by InitializeComponents; subclasses reuse and re-parent this same button
        /// instance.
        /// </summary>
        protected CustomButton ActionButton { get; private set; }

        public OutstandingItemCellOneAction()
        {
            ((Image)Icon).Source = ImageSource.FromFile("warningIcon.png");
            InitializeComponents();
        }

        /// <summary>
        /// Gives every action button the same styling, so both buttons of a two-action cell and the
        /// date button share font, size and color.
        /// </summary>
        protected CustomButton GetNewActionButton()
        {
            return new CustomButton
            {
                BackgroundColor = Color.Transparent,
                FontFamily = Fonts.OpenSansSemiBold,
                FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>()
                {
                    Phone = 14.0,
                    SmallTablet = 18.20025,
                    Tablet = 24.267,
                    SmallPhone = 11.0
                },
                TextColor = Colors.Cerulean
            };
        }

        /// <summary>
        /// Private, so the same-named methods in subclasses do not override it; each constructor in
        /// the chain runs its own version, and this one runs first.
        /// </summary>
        private void InitializeComponents()
        {
            ActionButton = GetNewActionButton();
            // Text comes from the item's first action, the command comes from this cell's
            // CommandContext, and the command parameter is the item itself.
            ActionButton.SetBinding(Button.TextProperty, new Binding("Actions[0].ActionDisplayText"));
            ActionButton.SetBinding(Button.CommandProperty, new Binding("CommandContext.Action1Command", source: this));
            ActionButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            Grid.SetColumn(ActionButton, 0);
            Grid.SetColumnSpan(ActionButton, 3);
            Grid.SetRow(ActionButton, 2);
            // Appends a row definition sized for the button, which is placed in row 2 spanning
            // three columns.
            var rowDefinition = new RowDefinition { Height = (GridLength)(SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>() {
                    Phone = 20.0,
                    SmallTablet = 26.0,
                    Tablet = 34.67,
                    SmallPhone = 16.0
                })
            };
            CellGrid.RowDefinitions.Add(rowDefinition);
            CellGrid.Children.Add(ActionButton);
        }
    }

    public class OutstandingItemCellTwoAction : OutstandingItemCellOneAction
    {
        public OutstandingItemCellTwoAction()
        {
            // Runs after the one-action constructor, so ActionButton already sits in CellGrid and
            // must be removed before it can join the StackLayout.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            CustomButton actionButton2 = GetNewActionButton();
            actionButton2.SetBinding(Button.TextProperty, new Binding("Actions[1].ActionDisplayText"));
            actionButton2.SetBinding(Button.CommandProperty, new Binding("CommandContext.Action2Command", source: this));
            actionButton2.SetBinding(Button.CommandParameterProperty, new Binding("."));

            CellGrid.Children.Remove(ActionButton);

            // FillAndExpand on both buttons in a zero-spacing horizontal StackLayout splits the
            // row width between them.
            ActionButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            actionButton2.HorizontalOptions = LayoutOptions.FillAndExpand;

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children =
                {
                    ActionButton,
                    actionButton2
                }
            };
            // The stack takes the same row and column span the single button had; the row
            // definition added by the base class stays and keeps its height.
            Grid.SetColumn(stackLayout, 0);
            Grid.SetColumnSpan(stackLayout, 3);
            Grid.SetRow(stackLayout, 2);
            CellGrid.Children.Add(stackLayout);
        }
    }

    public class OutstandingItemCellDateField : OutstandingItemCellOneAction
    {
        private CustomButton actionButton2;

        public OutstandingItemCellDateField()
        {
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Columns 0 and 2 default to star width and share the leftover space, while column 1
            // is Auto, so the date button and its underline sit centered. Row 1 holds the 2-unit
            // underline.
            var grid = new Grid
            {
                RowSpacing = 2.0,
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                },
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition{Height=2.0}
                }
            };

            // The original action button moves into column 2 of the nested grid, right-aligned and
            // hidden until ActionButton2_PropertyChanged shows it.
            ActionButton.HorizontalOptions = LayoutOptions.End;
            ActionButton.IsVisible = false;
            CellGrid.Children.Remove(ActionButton);
            Grid.SetColumn(ActionButton, 2);
            Grid.SetColumnSpan(ActionButton, 1);
            Grid.SetRow(ActionButton, 0);

            actionButton2 = GetNewActionButton();
            actionButton2.HorizontalOptions = LayoutOptions.FillAndExpand;
            actionButton2.TextColor = Colors.Cerulean;
            // The binding is TwoWay, so text set on the button is written back to
            // Actions[0].InputText.
            actionButton2.SetBinding(Button.TextProperty, new Binding("Actions[0].InputText", BindingMode.TwoWay));

            Grid.SetColumn(actionButton2, 1);
            Grid.SetRow(actionButton2, 0);

            BoxView boxView = new BoxView
            {
                BackgroundColor = Colors.PaleGrey85,
                HeightRequest = 2.0
            };
            Grid.SetColumn(boxView, 1);
            Grid.SetRow(boxView, 1);

            grid.Children.Add(actionButton2);
            grid.Children.Add(ActionButton);
            grid.Children.Add(boxView);

            Grid.SetColumn(grid, 0);
            Grid.SetColumnSpan(grid, 3);
            Grid.SetRow(grid, 2);
            CellGrid.Children.Add(grid);

            actionButton2.Clicked += ActionButton2_Clicked;
            actionButton2.PropertyChanged += ActionButton2_PropertyChanged;
        }

        private void ActionButton2_Clicked(object sender, EventArgs e)
        {
            // Publishes the button itself as the payload through CrossMessaging instead of
            // handling the click here.
            CrossMessaging.Current.GetEvent<FocusOutstandingItemsDatePickerEvent>().Publish(actionButton2);
        }

        private void ActionButton2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(Button.TextProperty.PropertyName))
            {
                // The action button stays hidden while the text is null, blank or equal to
                // AppResources.Text_SelectDate; any other text makes it visible.
                ActionButton.IsVisible = !string.IsNullOrWhiteSpace(actionButton2?.Text) && !actionButton2.Text.Equals(AppResources.Text_SelectDate);
            }
        }
    }
}
