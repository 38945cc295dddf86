/*
 * A bindable button-style grid that shows two top labels, an icon, a number and a bottom label.
 * Its texts and icon come from five two-way bindable properties. The constructor builds the XAML
 * children and gives them automation IDs derived from the control's own AutomationId, when that is
 * set. It then calls AdaptForIdiom, which turns per-idiom design sizes into real sizes by
 * multiplying them by SizingUtilities.WidthRatio. That sets the control height, each label's font
 * size and margins, the icon size and margins, and the heights of the three rows.
 */
using System;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class BenefitDetailButton : CommandableGrid, Abstractions.IAdaptForIdiom
    {
        /// <summary>
        /// Each of the five content properties defaults to null, binds two-way by default, and is
        /// read and written only through the CLR wrappers below.
        /// </summary>
        public static readonly BindableProperty BottomTextProperty =
            BindableProperty.Create(
                "BottomText",
                typeof(string),
                typeof(BenefitDetailButton),
                null,
                BindingMode.TwoWay);

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(
                "IconSource",
                typeof(ImageSource),
                typeof(BenefitDetailButton),
                null,
                BindingMode.TwoWay);

        public static readonly BindableProperty NumberTextProperty =
                BindableProperty.Create(
                "NumberText",
                typeof(string),
                typeof(BenefitDetailButton),
                null,
                BindingMode.TwoWay);
        
        public static readonly BindableProperty TopText1Property =
                        BindableProperty.Create(
                        "TopText1",
                        typeof(string),
                        typeof(BenefitDetailButton),
                        null,
                        BindingMode.TwoWay);

        public static readonly BindableProperty TopText2Property =
                        BindableProperty.Create(
                        "TopText2",
                        typeof(string),
                        typeof(BenefitDetailButton),
                        null,
                        BindingMode.TwoWay);

        /// <summary>
        /// This is the unscaled per-idiom height, evaluated once when the type is initialised.
        /// AdaptForIdiom scales it, so on Phone with a WidthRatio of 1.2 the control requests 179 ×
        /// 1.2 = 214.8.
        /// </summary>
        public static readonly double DesignHeight = (double)new OnIdiomExtended<double>
        {
            SmallPhone = 158.56,
            Phone = 179,
            SmallTablet = 222.18,
            Tablet = 296.24
        };

        public string BottomText
        {
            get { return (string)GetValue(BottomTextProperty); }
            set { SetValue(BottomTextProperty, value); }
        }

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        public string NumberText
        {
            get { return (string)GetValue(NumberTextProperty); }
            set { SetValue(NumberTextProperty, value); }
        }

        public string TopText1
        {
            get { return (string)GetValue(TopText1Property); }
            set { SetValue(TopText1Property, value); }
        }

        public string TopText2
        {
            get { return (string)GetValue(TopText2Property); }
            set { SetValue(TopText2Property, value); }
        }

        public BenefitDetailButton()
        {
            InitializeComponent();

            // Child IDs are only assigned when AutomationId is not blank. For an ID of "X" the
            // first top label gets "BenefitDetailButton_Label_Top1_X".
            if (!String.IsNullOrWhiteSpace(AutomationId))
            {
                topLabel1.AutomationId = $"BenefitDetailButton_Label_Top1_{AutomationId}";
                topLabel2.AutomationId = $"BenefitDetailButton_Label_Top2_{AutomationId}";
                icon.AutomationId = $"BenefitDetailButton_Image_Icon_{AutomationId}";
                numberLabel.AutomationId = $"BenefitDetailButton_Label_Number_{AutomationId}";
                bottomLabel.AutomationId = $"BenefitDetailButton_Label_Bottom_{AutomationId}";
            }

            // This must follow InitializeComponent, because AdaptForIdiom writes to the named
            // children that InitializeComponent creates.
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            var actualButtonHeight = SizingUtilities.WidthRatio * DesignHeight;
            HeightRequest = actualButtonHeight;

            // labelX is the shared horizontal inset for all three text labels, and it is also
            // reused as the bottom label's bottom margin.
            var labelX = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 7,
                Phone = 9,
                SmallTablet = 12.75,
                Tablet = 17,
            };

            // Each design value here is the sum of two parts. The scaled result is used twice: as
            // the first top label's top margin and as part of row1's height.
            var topLabelsY = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 3 + 10.2,
                Phone = 3 + 12.3,
                SmallTablet = 4.5 + 15.375,
                Tablet = 6 + 20.5,
            };

            topLabel1.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 13,
                Phone = 14,
                SmallTablet = 16.5,
                Tablet = 22
            };
            topLabel1.Margin = new Thickness(labelX, topLabelsY, labelX, 0);

            // The second top line copies the first line's already scaled font size. Its
            // Thickness(h, v) form gives it only horizontal insets.
            topLabel2.FontSize = topLabel1.FontSize;
            topLabel2.Margin = new Thickness(labelX, 0);

            numberLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 17,
                Phone = 20,
                SmallTablet = 24,
                Tablet = 32
            };
            numberLabel.Margin = new Thickness(labelX, 0);

            bottomLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 11,
                Phone = 12,
                SmallTablet = 14.25,
                Tablet = 19
            };
            var bottomLabelVerticalPadding = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 2,
                Phone = 2,
                SmallTablet = 3.6,
                Tablet = 4.8,
            };


            // The bottom label gets no horizontal margin, a top margin of the scaled padding, and
            // a bottom margin equal to labelX.
            bottomLabel.Margin = new Thickness(0, bottomLabelVerticalPadding, 0, labelX);

            icon.HeightRequest = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 42.52,
                Phone = 48,
                SmallTablet = 59.58,
                Tablet = 79.44,
            };

            // The icon gets only vertical margins, and row3 later uses their sum.
            icon.Margin = new Thickness(
                0,
                SizingUtilities.WidthRatio *
                    (double)new OnIdiomExtended<double>
                    {
                        SmallPhone = 15.1,
                        Phone = 17,
                        SmallTablet = 23.325,
                        Tablet = 31.1
                    },
                0,
                SizingUtilities.WidthRatio *
                    (double)new OnIdiomExtended<double>
                    {
                        SmallPhone = 7.1,
                        Phone = 8,
                        SmallTablet = 9.9,
                        Tablet = 13.2
                    });


            // row1 holds the top label's top margin plus one line's height. On Phone this is
            // WidthRatio × (3 + 12.3 + 16.5) = WidthRatio × 31.8.
            row1.Height = topLabelsY + SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 15.5,
                Phone = 16.5,
                SmallTablet = 15.5 + 5.125,
                Tablet = 16.5 + 11,
            };
            row2.Height = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            {
                SmallPhone = 15.5,
                Phone = 16.5,
                SmallTablet = 15.5 + 5.125,
                Tablet = 16.5 + 11,
            };
            // This runs after the icon's size and margin are set. On Phone it gives WidthRatio ×
            // (48 + 17 + 8) = WidthRatio × 73.
            row3.Height = icon.HeightRequest + icon.Margin.VerticalThickness;
        }
    }
}
