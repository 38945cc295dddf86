/*
 * Builds the connection-help page: its checklist text comes from a resource string, with three
 * fixed phrases in semibold and the rest in the checklist's own font. A static flag records
 * whether the page is on screen, and the back key pops the modal without animation. The
 * constructor runs InitializeComponent first, because every later step reads or sets the
 * XAML-named labels.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class CheckConnectionPage : ContentPage
    {
        /// <summary>
        /// Static, so it is shared by all instances and can be read without a page reference; it is
        /// true between OnAppearing and OnDisappearing.
        /// </summary>
        public static bool IsPageVisible { get; private set; }

        public CheckConnectionPage()
        {
            InitializeComponent();

            // The chained assignment gives both labels the same line height, 90% of the shared
            // style value.
            connectionChecklist.LineHeight =
                messageLabel.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;

            CrossDisplay.AddSafeAreaPadding(this);

            // Must follow InitializeComponent, since the spans copy connectionChecklist's font
            // family and size.
            FormatList();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsPageVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageVisible = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Not awaited; returning true stops the platform from also acting on the key.
            Navigation.PopModalAsync(false);
            return true;
        }

        private void FormatList()
        {
            var label = AppResources.CheckConnection_Label_Message_List;
            var formattedString = new FormattedString();
            var boldSpans = new List<string>
            {
                "airplane mode",
                "cellular",
                "wifi"
            };

            // Each pass splits the remaining text on one phrase, keeps the part before it as a
            // regular span, and carries the part after it forward. For "Turn off airplane mode,
            // check cellular or wifi." the spans are "Turn off ", "airplane mode", ", check ",
            // "cellular", " or ", "wifi", then ".". The phrases must occur in this order and match
            // case exactly. If one is missing, Split returns one element and splitStrings[1]
            // throws.
            foreach (var boldSpan in boldSpans)
            {
                var splitStrings = label.Split(new[] {boldSpan}, StringSplitOptions.None);
                label = splitStrings[1];

                formattedString.Spans.Add(GetRegularSpan(splitStrings[0]));
                formattedString.Spans.Add(GetBoldSpan(boldSpan));
            }

            // Whatever follows the last phrase, possibly an empty string.
            formattedString.Spans.Add(GetRegularSpan(label));
            connectionChecklist.FormattedText = formattedString;
        }

        private Span GetRegularSpan(string text)
        {
            return new Span
            {
                Text = text,
                FontFamily = connectionChecklist.FontFamily,
                FontSize = connectionChecklist.FontSize
            };
        }

        private Span GetBoldSpan(string text)
        {
            return new Span
            {
                Text = text,
                FontFamily = Fonts.OpenSansSemiBold,
                FontSize = connectionChecklist.FontSize
            };
        }
    }
}
