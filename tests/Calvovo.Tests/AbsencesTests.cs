/*
 * Drives the app's Absences screens through the scripted phone: each test logs in, taps through
 * the hub and checks the text dump that Phone.Do returns after every command. SetPeriod fills the
 * four date and time fields through the shared pickers, and FillSimpleAbsence adds the other
 * required answers on top of it. StoredAbsence then reads back what the stub store kept for Jane,
 * under Store.Sync. Tests that leave the add-absence form open end with DiscardForm, so its
 * unsaved-changes prompt cannot hold the next test on the same phone.
 */
using System;
using System.Globalization;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.StubServer;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>Absences on the host's phone: J22 hub, J23 report, J24 history, J25 available time, J26 ADA request.</summary>
    [Collection("App")]
    public class AbsencesTests : PhoneTests
    {
        /// <summary>
        /// Default user for every helper here; the seed gives this user leave L100001, which the
        /// add form preselects.
        /// </summary>
        private const string Jane = "jane.doe@example.com";

        public AbsencesTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Invariant culture keeps the digits and separators fixed on any machine, because the same
        /// text feeds the picker commands and is compared with the stored "Start" and "End" values.
        /// </summary>
        private static string Day(DateTime day) => day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>Logs in and opens one of the Absences hub's buttons.</summary>
        private string OpenFromHub(string label, string user = Jane)
        {
            // Returns the screen dump after tapping the label, so callers can assert on the page
            // they just opened.
            fixture.LogIn(user);
            Phone.Do("tap absencesButton");
            return Phone.Do("tap " + label);
        }

        /// <summary>Sets the day and time fields as the user does with the hidden pickers.</summary>
        private void SetPeriod(DateTime startDay, string startTime, DateTime endDay, string endTime)
        {
            // The day and time pickers are shared by all four fields, so each button must be
            // tapped just before its value is set, or the value lands in the wrong field.
            Phone.Do("tap startDateDayButton");
            Phone.Do("date datePicker " + Day(startDay));
            Phone.Do("tap endDateDayButton");
            Phone.Do("date datePicker " + Day(endDay));
            Phone.Do("tap startDateTimeButton");
            Phone.Do("time timePicker " + startTime);
            Phone.Do("tap endDateTimeButton");
            Phone.Do("time timePicker " + endTime);
        }

        /// <summary>A whole absence: no break, no overtime, reason Other with its text.</summary>
        private void FillSimpleAbsence(DateTime day, string start, string end, string reason)
        {
            SetPeriod(day, start, day, end);
            // Index 0 answers "no", as J23 shows: lunch picker 1 is stored as "Y" and overtime
            // picker 0 as "N".
            Phone.Do("tap includeLunchButton");
            Phone.Do("pick includeLunchPicker 0");
            Phone.Do("tap includeOvertimeButton");
            Phone.Do("pick includeOvertimePicker 0");
            Phone.Do("tap absenceReasonButton");
            // Index 5 is the Other reason, whose required text goes into otherReasonInput.
            Phone.Do("pick absenceReasonPicker 5");
            Phone.Do("type otherReasonInput " + reason);
        }

        /// <summary>
        /// Matches on the exact start text, such as "2024-05-10T12:00:00"; LastOrDefault returns
        /// the newest such absence and null when none is stored, which the overlap test relies on.
        /// </summary>
        private JObject StoredAbsence(DateTime day, string start)
        {
            var user = Store.FindUser(Jane);
            // The store's absence list is read under Store.Sync, the same lock the tests take for
            // every read or change of store data.
            lock (Store.Sync)
            {
                return user.Absences.OfType<JObject>().LastOrDefault(a => (string)a["Start"] == $"{Day(day)}T{start}:00");
            }
        }

        /// <summary>
        /// Fails the test at once if the top page is not bound to the add-absence view model.
        /// </summary>
        private AddAbsencePageViewModel AddAbsenceModel => Assert.IsType<AddAbsencePageViewModel>(Phone.TopPage.BindingContext);

        /// <summary>Leaves the form clean so that the next navigation is not held by the unsaved-changes prompt.</summary>
        private void DiscardForm()
        {
            // Does nothing when the form is no longer on top; otherwise it accepts the model's
            // changes so no navigation is held.
            if (Phone.TopPage?.BindingContext is AddAbsencePageViewModel model) Phone.Run(() => model.Model.AcceptChanges());
        }

        /// <summary>
        /// Jane has an active leave and the second user has none; all three parts of the screen
        /// must flip together.
        /// </summary>
        [Theory]
        [InlineData(Jane, true)]
        [InlineData("no.leave@example.com", false)]
        public void J22TheHubOffersTheAbsenceActionsOnlyWithAnActiveLeave(string user, bool activeLeave)
        {
            fixture.LogIn(user);
            var screen = Phone.Do("tap absencesButton");

            Assert.IsType<AbsencesPage>(Phone.TopPage);
            Assert.Equal(activeLeave, screen.Contains("addAbsenceLabel: label \"Add an Absence\""));
            Assert.Equal(activeLeave, screen.Contains("availableLeaveTimeLabel"));
            Assert.Equal(!activeLeave, screen.Contains("noActiveLeaveMessage: label \"You have no active leave."));
        }

        [Fact]
        public void J23ReportAnAbsenceStoresItAndAddAnotherKeepsTheLeave()
        {
            // For 09:00 to 17:00 with a 1 h 30 min break, the stored hours are 8 − 1.5 = 6.5.
            var day = DateTime.Today.AddDays(45);
            var screen = OpenFromHub("addAbsenceLabel");
            Assert.Contains("leaveFloatingLabel: field \"Which leave is this absence for?\": \"Family Medical Leave (L100001)\"", screen);
            Assert.Contains("bannerMessage: label \"Please note: Your employer may require you to use paid time off", screen);

            SetPeriod(day, "09:00", day, "17:00");
            Phone.Do("tap includeLunchButton");
            Phone.Do("pick includeLunchPicker 1");
            // Break picker indices are one above the stored values: index 2 is stored as "1" and
            // index 31 as "30".
            Phone.Do("pick breakHoursPicker 2");
            Phone.Do("pick breakMinutesPicker 31");
            Phone.Do("tap includeOvertimeButton");
            Phone.Do("pick includeOvertimePicker 0");
            Phone.Do("tap absenceReasonButton");
            Phone.Do("pick absenceReasonPicker 4");
            Phone.Do("type providerNameInput Dr. Smith");
            Phone.Do("tap appointmentTimeButton");
            Phone.Do("time timePicker 10:15");
            screen = Phone.Do("tap submitButton");

            Assert.Contains("alert \"Success\": Your absence was added. Would you like to add another absence?", screen);
            var stored = StoredAbsence(day, "09:00");
            Assert.NotNull(stored);
            Assert.Equal($"{Day(day)}T17:00:00", (string)stored["End"]);
            Assert.Equal("Treatment", (string)stored["AbsenceReason"]);
            Assert.Equal("L100001", (string)stored["LeaveID"]);
            Assert.Equal(6.5, (double)stored["Hours"]);
            var request = (JObject)stored["Request"];
            Assert.Equal("10507", (string)request["AbsenceReason"]);
            Assert.Equal("Dr. Smith", (string)request["ProviderName"]);
            Assert.Equal($"{Day(day)}T10:15:00.000Z", (string)request["AppointmentTime"]);
            Assert.Equal("Y", (string)request["IncludeLunchDinner"]);
            Assert.Equal("1", (string)request["BreakHours"]);
            Assert.Equal("30", (string)request["BreakMinutes"]);
            Assert.Equal("N", (string)request["IncludeOvertime"]);

            // Answering OK to "add another" keeps the chosen leave but clears the dates, the
            // reason and the provider name.
            screen = Phone.Do("answer OK");
            Assert.IsType<AddAbsencePage>(Phone.TopPage);
            Assert.Contains("leaveFloatingLabel: field \"Which leave is this absence for?\": \"Family Medical Leave (L100001)\"", screen);
            Assert.Contains("startDateDayFloatingLabel: field \"Start Date\": \"\"", screen);
            Assert.Contains("absenceReasonFloatingLabel: field \"Absence Reason\": \"\"", screen);
            Assert.Equal(string.Empty, AddAbsenceModel.Model.ProviderName.Value);
            // The form is left open here, so it is accepted before the next test runs.
            DiscardForm();
        }

        [Fact]
        public void J23SubmittingAnEmptyFormShowsEachRequiredMessage()
        {
            OpenFromHub("addAbsenceLabel");
            Phone.Do("tap leavePickerButton");
            // Picking the first entry leaves no leave selected, so the leave error appears
            // together with the others.
            Phone.Do("pick leavePicker 0");
            var screen = Phone.Do("tap submitButton");
            // The alert is answered and the form discarded even if an assertion fails, so later
            // tests start from a clear screen.
            try
            {
                Assert.Contains("alert \"Missing or Invalid Information\": Please correct the highlighted fields.", screen);
                Assert.Contains("errorLabel: label \"Please enter the start date. / Please enter the start time. / Please enter the end date. / Please enter the end time.\"", screen);
                Assert.Contains("error \"Please select a leave.\"", screen);
                Assert.Contains("error \"Please tell us if this includes a lunch or dinner break.\"", screen);
                Assert.Contains("error \"Please tell us if this includes overtime.\"", screen);
                Assert.Contains("error \"Please select an absence reason.\"", screen);
            }
            finally
            {
                Phone.Do("answer OK");
                DiscardForm();
            }
        }

        [Theory]
        [InlineData(0, "17:00", 0, "09:00", "The end must be after the start.")]
        [InlineData(0, "09:00", 1, "09:01", "An absence cannot be longer than 24 hours.")]
        [InlineData(0, "09:00", 0, "09:00", "The end cannot be the same as the start.")]
        public void J23TheEndIsCheckedAgainstTheStart(int startOffset, string start, int endOffset, string end, string message)
        {
            // Cases: end before start; 09:00 to 09:01 on the next day is 24 h 1 min; end equal to
            // start.
            var day = DateTime.Today.AddDays(50);
            OpenFromHub("addAbsenceLabel");
            SetPeriod(day.AddDays(startOffset), start, day.AddDays(endOffset), end);
            // The dump and the model's error are read before DiscardForm, and the assertions only
            // run after it, so a failing case still leaves the form clean.
            var screen = Phone.Screen();
            var error = AddAbsenceModel.Model.EndDateTime.Error;
            DiscardForm();

            Assert.Equal(message, error);
            Assert.Contains($"errorLabel: label \"{message}\"", screen);
        }

        [Theory]
        [InlineData("18:00", "17:00", "The overtime end time must be after the start time.")]
        [InlineData("18:00", "18:00", "The overtime end time cannot be the same as the start time.")]
        public void J23OvertimeEndIsCheckedAgainstItsBegin(string begin, string end, string message)
        {
            OpenFromHub("addAbsenceLabel");
            Phone.Do("tap includeOvertimeButton");
            // Picker index 1 turns overtime on, which shows the overtime start and end fields.
            Phone.Do("pick includeOvertimePicker 1");
            Phone.Do("tap overtimeStartButton");
            Phone.Do("time timePicker " + begin);
            Phone.Do("tap overtimeEndButton");
            var screen = Phone.Do("time timePicker " + end);
            var error = AddAbsenceModel.Model.OvertimeEndTime.Error;
            DiscardForm();

            Assert.Equal(message, error);
            Assert.Contains($"error \"{message}\"", screen);
        }

        [Theory]
        [InlineData(2, "episodeReasonInput", "Please describe the episode.")]
        [InlineData(3, "typeOfCareInput", "Please enter the type of care.")]
        [InlineData(4, "providerNameInput", "Please enter the provider name.")]
        [InlineData(5, "otherReasonInput", "Please describe the reason.")]
        public void J23EachReasonRequiresItsOwnField(int reason, string field, string message)
        {
            OpenFromHub("addAbsenceLabel");
            Phone.Do("tap absenceReasonButton");
            Phone.Do("pick absenceReasonPicker " + reason);
            var screen = Phone.Do("tap submitButton");
            Phone.Do("answer OK");
            DiscardForm();

            // Single requires exactly one dump line for the field, so the error is proven to
            // belong to that field's own entry and not only to appear somewhere on the screen.
            var line = screen.Split('\n').Single(l => l.TrimStart().StartsWith(field + ":"));
            Assert.Contains($"error \"{message}\"", line);
        }

        [Fact]
        public void J23AnOverlappingAbsenceAsksFirstAndGoBackSendsNothing()
        {
            // The seed has an absence of leave L100001 two days from today, 10:00 to 12:30.
            var day = DateTime.Today.AddDays(2);
            OpenFromHub("addAbsenceLabel");
            // 12:00 to 13:00 overlaps the seeded 10:00 to 12:30 absence by 30 minutes.
            FillSimpleAbsence(day, "12:00", "13:00", "Overlap check");

            var screen = Phone.Do("tap submitButton");
            Assert.Contains("alert \"Overlapping Absence\": This absence overlaps an absence already reported for leave L100001.", screen);
            // Counting AddAbsence posts before and after "Go back" proves that this answer sends
            // nothing.
            var posts = fixture.Requests.Count(r => r.EndsWith("/Absence/AddAbsence"));
            Phone.Do("answer Go back");
            Assert.Equal(posts, fixture.Requests.Count(r => r.EndsWith("/Absence/AddAbsence")));
            Assert.Null(StoredAbsence(day, "12:00"));

            Phone.Do("tap submitButton");
            // Submit overrides the overlap warning and No declines another absence, which returns
            // to the Absences hub.
            Phone.Do("answer Submit");
            screen = Phone.Do("answer No");

            Assert.Equal("Other", (string)StoredAbsence(day, "12:00")["AbsenceReason"]);
            Assert.Equal("Overlap check", (string)StoredAbsence(day, "12:00")["Request"]["OtherReason"]);
            Assert.IsType<AbsencesPage>(Phone.TopPage);
        }

        [Fact]
        public void J24TheReportedAbsenceShowsInItsMonthWithItsProtectionsAndTheFilterHidesIt()
        {
            var day = DateTime.Today.AddMonths(3);
            OpenFromHub("addAbsenceLabel");
            FillSimpleAbsence(day, "08:00", "12:00", "History check");
            Phone.Do("tap submitButton");
            // No declines the "add another" prompt, so the form closes and the hub's history
            // button can be tapped.
            Phone.Do("answer No");

            Phone.Do("tap absenceHistoryLabel");
            var picker = Phone.TopPage.FindByName<Picker>("monthPicker");
            // The month picker's items use "MMMM yyyy" in the current culture, so the index is
            // found by that text rather than assumed.
            var screen = Phone.Do("pick monthPicker " + picker.Items.IndexOf(day.ToString("MMMM yyyy")));
            var row = $"    - Family Medical Leave (L100001) | {day:MMM d} 8:00AM - {day:MMM d} 12:00PM | Pending";
            Assert.Contains(row, screen);
            Assert.Contains($"yearMainLabel: label \"{day:yyyy}\"", screen);

            // List rows are the dump lines with a four-space "- " prefix; the row's position among
            // them is the list view item index.
            var rows = screen.Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            screen = Phone.Do("item absenceHistoryListView " + rows.IndexOf(row.TrimEnd()));
            Assert.IsType<AbsenceHistoryDetailPage>(Phone.TopPage);
            Assert.Contains("reasonValue2: label \"Other\"", screen);
            Assert.Contains("statusValue: label \"Pending\"", screen);
            // The detail lists each protection of the absence with its own status.
            Assert.Contains("    - FMLA | Pending", screen);
            Assert.Contains("    - State Family Leave | Pending", screen);

            Phone.Do("tap backButton");
            Phone.Do("tap yearFilterContainer");
            Assert.IsType<AbsenceHistoryFilterPage>(Phone.TopPage);
            // Applying the first year filter item leaves the chosen month without rows, and the
            // label shows the filter as on.
            Phone.Do("item filterListView 0");
            screen = Phone.Do("tap applyFilterButton");

            Assert.IsType<AbsenceHistoryListPage>(Phone.TopPage);
            Assert.Contains("yearFilterLabel: label \"filter: on\"", screen);
            Assert.Contains($"noItemsLabel: label \"You have no absences reported for {day:MMMM yyyy}.\"", screen);
        }

        [Fact]
        public void J24TheHistoryLeavesOutOtherMonthsAndAllCancelledAbsences()
        {
            OpenFromHub("absenceHistoryLabel");
            var month = DateTime.Today.AddDays(-6);
            // The month six days back is opened; the seed places one absence there and another ten
            // days back.
            var screen = Phone.Do("pick monthPicker " + Phone.TopPage.FindByName<Picker>("monthPicker").Items.IndexOf(month.ToString("MMMM yyyy")));

            // The seed's absence six days ago has only a cancelled protection; the one ten days ago lasts the whole day.
            Assert.DoesNotContain($"{month:MMM d} 8:00AM", screen);
            var whole = DateTime.Today.AddDays(-10);
            // The whole-day absence ten days back only shows when it falls in the same month as
            // the one six days back.
            Assert.Equal(whole.Month == month.Month, screen.Contains($"Starting on {whole:MMMM d}"));
        }

        [Fact]
        public void J25AvailableLeaveTimeShowsFmlaApartFromTheOtherAccounts()
        {
            // Before the seed's first absence nothing is used; five days ago one whole day (8 hours) counts
            // against FMLA, while its State Family Leave protection was denied.
            OpenFromHub("availableLeaveTimeLabel");
            Phone.Do("tap selectDateButton");
            Phone.Do("date datePicker " + Day(DateTime.Today.AddDays(-5)));
            var screen = Phone.Do("tap computeButton");

            // Carriage returns are stripped so the two-line match works whatever line endings the
            // dump uses.
            Assert.Contains("fmlaFrame: list (1 items)\n    - FMLA | 472.0 | 8.0", screen.Replace("\r", string.Empty));
            Assert.Contains("protectionFrame: list (1 items)\n    - State Family Leave | 320.0 | 0.0", screen.Replace("\r", string.Empty));
            Assert.Contains("protectionMessage: label \"Your leave protections for the selected date:\"", screen);
            // The figures must come from a call to the AvailableProtectionTime endpoint.
            Assert.Contains(fixture.Requests, r => r.EndsWith("/benefits/v1/AvailableProtectionTime"));
        }

        [Theory]
        [InlineData("leave", "Please select a leave.")]
        [InlineData("date", "Please select a date.")]
        public void J25ComputeNeedsALeaveAndADate(string missing, string message)
        {
            OpenFromHub("availableLeaveTimeLabel");
            var model = Assert.IsType<AvailableLeaveTimePageViewModel>(Phone.TopPage.BindingContext);
            // Each case removes one input: picking the first leave entry clears the leave, and the
            // date is blanked on the model directly.
            if (missing == "leave")
            {
                Phone.Do("tap leavePickerButton");
                Phone.Do("pick leavePicker 0");
            }
            else
            {
                Phone.Run(() => model.SelectedDate.Value = string.Empty);
            }

            // The AvailableProtectionTime call count must not change, showing that validation
            // stops the request.
            var calls = fixture.Requests.Count(r => r.EndsWith("/AvailableProtectionTime"));
            var screen = Phone.Do("tap computeButton");

            Assert.Contains("alert \"Missing or Invalid Information\"", screen);
            Assert.Contains($"error \"{message}\"", screen);
            Assert.DoesNotContain("fmlaFrame", screen);
            Assert.Equal(calls, fixture.Requests.Count(r => r.EndsWith("/AvailableProtectionTime")));
            Phone.Do("answer OK");
        }

        [Fact]
        public void J26AdaRequestSendsTheMessageAndOffersTheUpload()
        {
            fixture.LogIn();
            // Logs in as the default user; the benefit rows are numbered the same way as in the
            // absence history list.
            var benefits = Phone.Do("tap benefitsButton").Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            Phone.Do("item benefitsListView " + benefits.FindIndex(l => l.StartsWith("    - Request A300001")));
            Phone.Do("tap bigButton1");
            Assert.IsType<ADARequestPage>(Phone.TopPage);

            var screen = Phone.Do("tap submitButton");
            // An empty submit is rejected on the editor itself before anything is sent.
            Assert.Contains("messageEditor: field \"Describe the accommodation you need\": \"\" error \"Please enter a message.\"", screen);

            // The random suffix makes the text unique, so Single finds just this message among all
            // the stored ones.
            var text = "I need a standing desk " + Guid.NewGuid().ToString("N").Substring(0, 6);
            screen = Phone.Do("type messageEditor " + text);
            // The count subtracts the "ADA Request" text and the typed text from 1197; for a
            // 29-character text that is 1197 − 11 − 29 = 1157.
            Assert.Contains($"charactersRemainingLabel: label \"{1197 - "ADA Request".Length - text.Length} characters remaining\"", screen);
            screen = Phone.Do("tap submitButton");

            Assert.Contains("alert \"Success\": Your accommodation request was sent.", screen);
            var user = Store.FindUser(Jane);
            lock (Store.Sync)
            {
                // The message must be tied to claim A300001, the benefit it was sent from.
                var message = user.Messages.OfType<JObject>().Single(m => ((string)m["MessageBody"]).Contains(text));
                Assert.Equal("A300001", (string)message["ClaimId"]);
            }

            // Yes accepts the upload offer; going back from the upload page returns to the benefit
            // detail, not to the form.
            Phone.Do("answer Yes");
            Assert.IsType<UploadDocumentPage>(Phone.TopPage);
            Phone.Do("tap backButton");
            Assert.IsType<BenefitDetailPage>(Phone.TopPage);
        }
    }
}
