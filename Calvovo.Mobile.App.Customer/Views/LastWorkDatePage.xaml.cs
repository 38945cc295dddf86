/*
 * Lets the user fill in last-work-date details, choosing dates and hours through pickers instead
 * of typing. The constructor loads the hour picker with hours, and AdaptForIdiom sizes the
 * margins, spacing and icons for each device idiom. Tapping a date or hour grid records the entry
 * inside it, loads that entry's value into the shared picker and focuses the picker. The chosen
 * handlers then write the picked value back into that recorded entry, so a tap must come before a
 * choice.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class LastWorkDatePage : ContentPage, IAdaptForIdiom
	{
		/// <summary>
		/// Entries from the most recently tapped grids; the chosen handlers write to these.
		/// </summary>
		FloatingLabelEntry lastDateEntryTapped;
		FloatingLabelEntry lastHourEntryTapped;

		public LastWorkDatePage()
		{
			InitializeComponent();

			AdaptForIdiom();



			// Strings "1" to "24" (24 items), so the entry text can be matched directly against
			// SelectedItem.
			List<string> hourValues = new List<string>();
			for (int i = 1; i < 25; i++)
			{
				hourValues.Add(i.ToString());
			}
			hourPicker.ItemsSource = hourValues;


		}

		public void AdaptForIdiom()
		{
			// Each size is a per-idiom base value multiplied by WidthRatio; for example, on Phone
			// with a WidthRatio of 1.2 the side margin is 31.25 × 1.2 = 37.5.
			double widthAndSidePadding = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 26.5,
				Phone = 31.25,
				SmallTablet = 180,
				Tablet = 252.5
			};
			double topBottomPadding = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				Phone = 22,
				SmallTablet = 34.5,
				Tablet = 46
			};
			container.Margin = new Thickness(widthAndSidePadding, topBottomPadding, widthAndSidePadding, 0);
			container.Spacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 16.8,
				Phone = 20,
				SmallTablet = 26,
				Tablet = 34.67
			};
			// A third of the top padding; on Phone with a WidthRatio of 1 that is 22 / 3 ≈ 7.3.
			benefitNameLabel.Margin = new Thickness(0, 0, 0, topBottomPadding / 3);

			// Every floating entry is lifted by the label font size, and the calendar icons below
			// are lowered by half of it.
			double entryFontSize = fleLWDDate.LabelFontSize;
			fleLWDDate.TranslationY = -entryFontSize;
			fleHoursLWD.TranslationY = -entryFontSize;
			fleSurgeryType.TranslationY = -entryFontSize;
			fleHospEnterDate.TranslationY = -entryFontSize;
			fleHospExitDate.TranslationY = -entryFontSize;
			fleScheduleDiffDesc.TranslationY = -entryFontSize;
			fleHoursScheduledLWD.TranslationY = -entryFontSize;
			fleFirstScheduledMissedDate.TranslationY = -entryFontSize;

			double imageCaledarSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 16,
				Phone = 17,
				SmallTablet = 25,
				Tablet = 30
			};
			double imageCaledarThinness = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 14,
				Phone = 15,
				SmallTablet = 25,
				Tablet = 30
			};
			Thickness calendarThickness = new Thickness(0, entryFontSize / 2, 0, 0);

			imageCalendarFirstScheduledMissedDate.HeightRequest = imageCaledarSize;
			imageCalendarFirstScheduledMissedDate.WidthRequest = imageCaledarThinness;
			imageCalendarFirstScheduledMissedDate.Margin = calendarThickness;

			imageCalendarHospEnterDate.HeightRequest = imageCaledarSize;
			imageCalendarHospEnterDate.WidthRequest = imageCaledarThinness;
			imageCalendarHospEnterDate.Margin = calendarThickness;

			imageCalendarHospExitDate.HeightRequest = imageCaledarSize;
			imageCalendarHospExitDate.WidthRequest = imageCaledarThinness;
			imageCalendarHospExitDate.Margin = calendarThickness;

			imageCalendarLWDDate.HeightRequest = imageCaledarSize;
			imageCalendarLWDDate.WidthRequest = imageCaledarThinness;
			imageCalendarLWDDate.Margin = calendarThickness;

			// Font size minus a scaled idiom amount; with a 12-point label font on Phone and a
			// WidthRatio of 1, the bottom margin is 12 − 4.5 = 7.5.
			double gridScheduleDiffIndicatorBuffer = entryFontSize - SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 0,
				Phone = 4.5,
				SmallTablet = 2,
				Tablet = 2
			};
			gridScheduleDiffIndicator.Margin = new Thickness(0, 0, 0, gridScheduleDiffIndicatorBuffer);

			OnIdiomExtended<double> switchScale = new OnIdiomExtended<double>
			{
				SmallPhone = 0.85,
				Phone = 0.9,
				Tablet = 1
			};
			scheduleDiffSwitch.Scale = switchScale;

			// The bottom margin is one and a half tab bar heights.
			submitButton.Margin = new Thickness(0, entryFontSize / 2, 0, PrimaryNavigationPage.TabBarHeight * 1.5);

			CrossDisplay.AddSafeAreaMargin(this.Content, false, true, false, false);
		}

		void Handle_Date_Tapped(object sender, EventArgs e)
		{
			// The entry must be the grid's second child; grids with fewer children ignore the tap.
			if ((sender as CommandableGrid) is CommandableGrid lastDateGridTapped && lastDateGridTapped.Children.Count > 1)
			{
				lastDateEntryTapped = lastDateGridTapped.Children[1] as FloatingLabelEntry;
				if (lastDateEntryTapped != null)
				{

					Device.BeginInvokeOnMainThread(() =>
					{
						// Empty or unparseable entry text starts the picker at the current date.
						if (DateTime.TryParse(lastDateEntryTapped.InputText, out DateTime lastDateEntryParsed))
						{
							datePicker.Date = lastDateEntryParsed;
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

		void Handle_Hour_Tapped(object sender, EventArgs e)
		{
			if ((sender as CommandableGrid) is CommandableGrid lastHourGridTapped && lastHourGridTapped.Children.Count > 1)
			{
				lastHourEntryTapped = lastHourGridTapped.Children[1] as FloatingLabelEntry;
				Device.BeginInvokeOnMainThread(() =>
				{
					// Selection uses the raw text, so only text written exactly like a list item
					// selects one; "8" does, but "08" parses yet matches nothing, and the previous
					// selection remains.
					if (int.TryParse(lastHourEntryTapped.InputText, out int lastHourEntryParsed))
					{
						hourPicker.SelectedItem = lastHourEntryTapped.InputText;
					}
					hourPicker.Focus();
				});
			}
		}

		void Handle_DateChosen(object sender, global::Calvovo.Mobile.IServices.Common.Views.Controls.ExtendedDatePicker.DateChosenEventArgs e)
		{
			// Full month name, day without padding and a four-digit year; the entry is rewritten
			// only when that text differs, with null treated as empty.
			string newDateInputText = e.ChosenDate.ToString("MMMM d, yyyy");
			if (newDateInputText != (lastDateEntryTapped.InputText ?? string.Empty))
			{
				lastDateEntryTapped.InputText = newDateInputText;
			}
		}

		void Handle_HourChosen(object sender, FocusEventArgs e)
		{
			// A null selection leaves the entry text null.
			lastHourEntryTapped.InputText = hourPicker.SelectedItem?.ToString();
		}


	}
}
