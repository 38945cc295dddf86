/*
 * Lays out a panel with two absolutely positioned labels above a list view, sizing and placing
 * each per device idiom through OnIdiomExtended values scaled by SizingUtilities ratios. The
 * constructor builds the XAML tree, subscribes to the list view's property changes and then
 * applies the idiom layout. Once the list view reports a positive height, the handler replaces the
 * starting HeightRequest. The new height fits the list plus one cell height, and adds an extra gap
 * unless IsFMLA is set.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.IServices.Common.Views.Controls;

using System;
using System.Collections;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class AvailableTimeFrame: AbsoluteLayout, IAdaptForIdiom
    {
        /// <summary>
        /// Evaluated once, when the type is first used; only the Tablet value is scaled, by
        /// HeightRatio, so the other idioms keep fixed font sizes.
        /// </summary>
        private static readonly double _labelTextFontSize = (double)new OnIdiomExtended<double>
        {
            Phone = 12.0,
            SmallTablet = 15.0,
            Tablet = 18.0 * SizingUtilities.HeightRatio,
            SmallPhone = 11.0
        };
        /// <summary>
        /// Public, static and writable, so a change here affects every instance at its next height
        /// recalculation in ListView_PropertyChanged.
        /// </summary>
        public static double cellHeight = (double)new OnIdiomExtended<double>
        {
            Phone = 66.0,
            SmallTablet = 83.0,
            Tablet = 110.0 * SizingUtilities.HeightRatio,
            SmallPhone = 66.0
        };

        /// <summary>
        /// Read only in ListView_PropertyChanged, where true drops the extra 25 * WidthRatio gap
        /// from the computed height.
        /// </summary>
        public static readonly BindableProperty IsFMLAProperty = BindableProperty.Create<AvailableTimeFrame, bool>(p => p.IsFMLA, false);

        public bool IsFMLA
        {
            get {
                return (bool)GetValue(IsFMLAProperty);
            }

            set {
                SetValue(IsFMLAProperty, value);
            }
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(IServices.Common.Views.Controls.ItemsView));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public AvailableTimeFrame()
        {
            // InitializeComponent must run first because listView and both labels come from the
            // XAML and do not exist before it.
            InitializeComponent();

            listView.PropertyChanged += ListView_PropertyChanged;

            AdaptForIdiom();
        }

        public void AdaptForIdiom() {
            Margin = 0;
            hoursAvailableLabel.FontSize = _labelTextFontSize;
            hoursTakenLabel.FontSize = _labelTextFontSize;
            // Starting height only; ListView_PropertyChanged overwrites it once the list view has
            // been measured.
            HeightRequest = (double)new OnIdiomExtended<double>
            {
                Phone = 117.0,
                SmallTablet = 147.0,
                Tablet = 196.5 * SizingUtilities.HeightRatio,
                SmallPhone = 117.0
            };
            // With AbsoluteLayoutFlags.None below, x, y and width are in device units and height
            // is AutoSize, so each label sits at a fixed point and sizes its own height.
            AbsoluteLayout.SetLayoutBounds(hoursAvailableLabel, new Rectangle((double)new OnIdiomExtended<double>
            {
                Phone = 159.0 * SizingUtilities.WidthRatio,
                SmallTablet = 186.0,
                Tablet = 261.0 * SizingUtilities.WidthRatio,
                SmallPhone = 121.0
            }, (double)new OnIdiomExtended<double>
            {
                Phone = 13.0,
                SmallTablet = 21.0,
                Tablet = 30.0 * SizingUtilities.HeightRatio,
                SmallPhone = 20.0
            }, (double)new OnIdiomExtended<double>
            {
                Phone = 51.0,
                SmallTablet = 65.0,
                Tablet = 80.0 * SizingUtilities.WidthRatio,
                SmallPhone = 50.0
            }, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(hoursAvailableLabel, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutBounds(hoursTakenLabel, new Rectangle((double)new OnIdiomExtended<double>
            {
                Phone = 236.0 * SizingUtilities.WidthRatio,
                SmallTablet = 300.0,
                Tablet = 406.0 * SizingUtilities.WidthRatio,
                SmallPhone = 197.0
            }, (double)new OnIdiomExtended<double>
            {
                Phone = 13.0,
                SmallTablet = 21.0,
                Tablet = 30.0 * SizingUtilities.HeightRatio,
                SmallPhone = 20.0
            }, (double)new OnIdiomExtended<double>
            {
                Phone = 35.0,
                SmallTablet = 45.0,
                Tablet = 55.0 * SizingUtilities.WidthRatio,
                SmallPhone = 35.0
            }, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(hoursTakenLabel, AbsoluteLayoutFlags.None);
            // The list starts at x 0 below the labels; with WidthProportional its width value of
            // 1.0 means the full panel width, while y stays absolute.
            AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(0.0, (double)new OnIdiomExtended<double>
            {
                Phone = 56.0,
                SmallTablet = 73.0,
                Tablet = 100.0 * SizingUtilities.HeightRatio,
                SmallPhone = 60.0
            }, 1.0, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.WidthProportional);
        }

        private void ListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to either Height or HeightRequest trigger a recalculation; all other
            // property changes are ignored.
            if (e.PropertyName.Equals(VisualElement.HeightProperty.PropertyName) || e.PropertyName.Equals(VisualElement.HeightRequestProperty.PropertyName))
            {
                // Height is not positive before the list view has been laid out, so those
                // notifications are skipped and the starting HeightRequest stays.
                if (listView.Height > 0)
                {
                    if (!IsFMLA)
                    {
                        // Example on a phone with WidthRatio 1 and a list height of 100: 100 + 66
                        // + 25 = 191; with IsFMLA set, the else branch gives 166.
                        HeightRequest = listView.Height + (double)cellHeight + 25.0 * SizingUtilities.WidthRatio;
                    }
                    else
                    {
                        HeightRequest = listView.Height + (double)cellHeight;
                    }
                }
            }
        }
    }
}
