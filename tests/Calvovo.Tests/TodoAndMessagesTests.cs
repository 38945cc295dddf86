/*
 * Tests the to-do list, a claim's outstanding items and their actions, messaging, contact details
 * and the key-date forms. Each test checks both the phone's view models and the JSON that the stub
 * Store keeps for jane's claims. AddTask writes a task straight into a claim's OutStandingItems
 * before logging in. OpenOutstandingItems and OpenClaim then walk the app to the screen under
 * test, and Rows turns a screen dump into list rows for index lookups. Every read or write of
 * Store takes Store.Sync, the lock AddUser in the sign-in tests also takes.
 */
using System;
using System.Globalization;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.StubServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>
    /// J33–J41: to-do items, a claim's outstanding items and their actions, the send-information hub,
    /// messages and their history, claim contact information, and the key-date forms (last work day,
    /// delivery, return to work). Each test adds its own tasks or messages to jane's claims at the
    /// server and asserts on those.
    /// </summary>
    [Collection("App")]
    public class TodoAndMessagesTests : PhoneTests
    {
        private const string Jane = "jane.doe@example.com";

        public TodoAndMessagesTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Returns the live JObject held in Store, not a copy, so callers hold Store.Sync while
        /// reading it.
        /// </summary>
        private JObject Claim(string claimId) => Store.FindClaim(Store.FindUser(Jane), claimId);

        /// <summary>
        /// For example, Day(-12) is the date twelve days before today as yyyy-MM-dd, the form that
        /// Store's date fields are compared against.
        /// </summary>
        private static string Day(int daysFromToday) => DateTime.Today.AddDays(daysFromToday).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        [Fact]
        public void J33TodoItemsListTheBenefitsWithItemsAndOpenTheirOutstandingItems()
        {
            // The task is added before logging in, so it is there when the to-do list is opened.
            var taskId = AddTask("C200001", "Link", "Upload", "Upload the J33 scan");
            fixture.LogIn();

            var rows = Rows(Phone.Do("tap todoTile"));

            Assert.IsType<TodoItemsPage>(Phone.TopPage);
            Assert.Contains(rows, r => r.Contains("(C200001)"));
            Phone.Do("item todoItemsListView " + rows.FindIndex(r => r.Contains("(C200001)")));
            var items = Assert.IsType<OutstandingItemsPageViewModel>(Phone.TopPage.BindingContext).OutstandingItems;
            Assert.Contains(items, i => i.TaskIdentifier == taskId);
            // Removed afterwards so later tests that list C200001's items do not see it.
            RemoveTask("C200001", taskId);
        }

        [Fact]
        public void J34DateActionSendsTheTitleAndDateAndTheItemLeavesTheList()
        {
            var taskId = AddTask("C200001", "SingleField", "Date", "Submit date");
            OpenOutstandingItems("C200001");

            // Taps the action by the text it shows.
            Phone.Do("tap Select a date");
            Phone.Do("date datePicker " + Day(7));
            Phone.Do("tap Submit date");

            Assert.Equal("Information Sent", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            var items = ((OutstandingItemsPageViewModel)Phone.TopPage.BindingContext).OutstandingItems;
            Assert.DoesNotContain(items, i => i.TaskIdentifier == taskId);
            // Answering the task deletes it from the claim at the server and records a message on
            // the claim.
            lock (Store.Sync)
            {
                Assert.DoesNotContain(Claim("C200001")["OutStandingItems"], t => (string)t["TaskIdentifier"] == taskId);
                var message = Store.FindUser(Jane).Messages.Last();
                Assert.Equal("C200001", (string)message["ClaimId"]);
                // The message is the task's title text, a colon and the chosen date. The M / d /
                // yyyy format puts spaces around the date separator.
                Assert.Equal($"Submit date title: {DateTime.Today.AddDays(7):M / d / yyyy}", (string)message["MessageBody"]);
            }
        }

        [Theory]
        [InlineData("Upload", typeof(UploadDocumentPage))]
        public void J34LinkActionOpensItsPageWithTheTask(string parameter, Type page)
        {
            var display = "Open " + parameter;
            var taskId = AddTask("C200001", "Link", parameter, display);
            OpenOutstandingItems("C200001");

            Phone.Do("tap " + display);

            Assert.IsType(page, Phone.TopPage);
            var context = ((PageViewModelBase)Phone.TopPage.BindingContext).ClaimContext;
            // The opened page's ClaimContext carries the claim, the task and the title text
            // AddTask built (display + " title").
            Assert.Equal(("C200001", taskId, display + " title"), (context.ClaimId, context.TaskIdentifier, context.TaskTitleText));
            RemoveTask("C200001", taskId);
        }

        /// <summary>
        /// The rows cover an ordinary claim, a claim with the delivery-date button and an archived
        /// claim.
        /// </summary>
        [Theory]
        [InlineData("C200002", false, false)]
        [InlineData("C400001", true, false)]
        [InlineData("C900001", false, true)]
        public void J35SendInformationHubShowsTheButtonsOfTheClaim(string claimId, bool delivery, bool archived)
        {
            fixture.LogIn();
            OpenClaim(claimId);

            var screen = Phone.Do("tap sendCalvovoInfoButton");

            Assert.IsType<SendCalvovoInformationPage>(Phone.TopPage);
            // The conjunction is true only if all three buttons are present, so an archived claim
            // must lack at least one of them.
            Assert.Equal(!archived, screen.Contains("reportEventButton:") && screen.Contains("returnToWorkButton:") && screen.Contains("sendCalvovoNoteDropShadow:"));
            Assert.Equal(delivery, screen.Contains("deliveryDateButton:"));
            Assert.Equal(archived, screen.Contains("archivedMessage:"));
            // An archived claim can only open its history, while the others open the
            // last-work-date form through Report Event.
            Phone.Do(archived ? "tap archivedViewHistoryDropShadow" : "tap reportEventButton");
            Assert.IsType(archived ? typeof(MessageHistoryPage) : typeof(LastWorkDatePage), Phone.TopPage);
        }

        [Fact]
        public void J36SendAMessageChecksItsFields()
        {
            fixture.LogIn();
            Phone.Do("tap sendMessageTile");
            var model = ((SendAMessagePageViewModel)Phone.TopPage.BindingContext).Model;

            // Sending an empty form shows an alert, and after OK each of the three fields holds
            // its required error.
            Phone.Do("tap sendMessageButton");
            Phone.Do("answer OK");
            Assert.Equal(
                (AppResources.SendMessage_ValidationError_SelectedBenefit_Required, AppResources.SendMessage_ValidationError_SubjectLine_Required, AppResources.SendMessage_ValidationError_MessageBody_Required),
                (model.SelectedBenefit.Error, model.SubjectLine.Error, model.MessageBody.Error));

            Phone.Do("type subjectLineFloatingLabel Knee");
            // With the four-letter subject, a body of 1194 characters fails with an error that
            // carries 1197, and 1193 characters pass.
            Phone.Do("type messageBody " + new string('x', 1194));
            Assert.Equal(string.Format(AppResources.SendMessage_ValidationError_MessageBody_InvalidFormat, 1197), model.MessageBody.Error);
            Phone.Do("type messageBody " + new string('x', 1193));
            Assert.Null(model.MessageBody.Error);
        }

        [Theory]
        [InlineData("(C200002)", "C200002")]
        [InlineData("Ask a general question", "")]
        public void J36J37SentMessageIsAtTheServerAndFirstInItsHistory(string benefit, string claimId)
        {
            fixture.LogIn();
            Phone.Do("tap sendMessageTile");
            var benefits = ((SendAMessagePageViewModel)Phone.TopPage.BindingContext).BenefitsList;
            // A random suffix makes the subject unique, so the newest message and the first
            // history row can be matched to this run.
            var subject = "J36 " + Guid.NewGuid().ToString("N").Substring(0, 6);

            // Picks by the benefit's key text. The general-question entry sends the message with
            // an empty ClaimId.
            Phone.Do("pick benefitPicker " + benefits.FindIndex(b => b.Key.Contains(benefit)));
            Phone.Do("type subjectLineFloatingLabel " + subject);
            Phone.Do("type messageBody The swelling is down.");
            Phone.Do("tap sendMessageButton");

            Assert.Equal("Information Sent", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            Assert.IsType<HomePage>(Phone.TopPage);
            lock (Store.Sync)
            {
                var message = Store.FindUser(Jane).Messages.Last();
                // The server stores the subject and body joined by " - ".
                Assert.Equal((claimId, subject + " - The swelling is down."), ((string)message["ClaimId"], (string)message["MessageBody"]));
            }

            // Only a message sent about a claim can show up in that claim's history.
            if (claimId.Length > 0)
            {
                OpenClaim(claimId);
                Phone.Do("tap sendCalvovoInfoButton");
                var history = Rows(Phone.Do("tap viewHistoryDropShadow"));
                Assert.Contains(subject + " - The swelling is down.", history[0]);
            }
        }

        [Fact]
        public void J37MessageHistoryShowsTheClaimsMessagesNewestFirst()
        {
            lock (Store.Sync)
            {
                var messages = Store.FindUser(Jane).Messages;
                // The messages are added with dates out of order (20, 1 and 10 days ago), so the
                // list has to sort them itself.
                foreach (var (body, days) in new[] { ("J37 older", -20), ("J37 newest", -1), ("J37 middle", -10) })
                    messages.Add(new JObject { ["ClaimId"] = "C200001", ["ErrorMessage"] = null, ["Id"] = Store.NewId("M"), ["MessageBody"] = body, ["MessageSendDate"] = Day(days) + "T12:00:00Z" });
            }

            fixture.LogIn();
            OpenClaim("C200001");
            Phone.Do("tap sendCalvovoInfoButton");
            var rows = Rows(Phone.Do("tap viewHistoryDropShadow")).Where(r => r.Contains("J37 ")).ToList();

            // Each row is cut at "J37 " so that only the message text is compared.
            Assert.Equal(new[] { "J37 newest", "J37 middle", "J37 older" }, rows.Select(r => r.Substring(r.IndexOf("J37 "))));
        }

        /// <summary>
        /// Country 0 needs a US code, so four digits fail. Country 1 needs a Canadian code, so five
        /// digits fail and "K1A 0B1" passes with no error.
        /// </summary>
        [Theory]
        [InlineData(0, "6270", "ContactInformation_ValidationError_PostalCode_US_Invalid")]
        [InlineData(1, "62701", "ContactInformation_ValidationError_PostalCode_Canada_Invalid")]
        [InlineData(1, "K1A 0B1", null)]
        public void J38PostalCodeIsCheckedForTheCountry(int country, string postalCode, string error)
        {
            fixture.LogIn();
            OpenClaim("C200001");
            Phone.Do("tap updateContactInfoButton");
            var model = ((ContactInformationPageViewModel)Phone.TopPage.BindingContext).Model;

            Phone.Do("tap countryButton");
            Phone.Do("pick itemPicker " + country);
            Phone.Do("type postalCodeInput " + postalCode);

            Assert.Equal(error == null ? null : AppResources.ResourceManager.GetString(error), model.PostalCode.Error);
        }

        [Fact]
        public void J38ContactInformationIsSavedAtTheServerAndShownOnReturn()
        {
            fixture.LogIn();
            OpenClaim("C200001");
            Phone.Do("tap updateContactInfoButton");
            var model = ((ContactInformationPageViewModel)Phone.TopPage.BindingContext).Model;

            Phone.Do("type phoneNumber 555");
            // A three-digit phone number gets the minimum-length error before the full number
            // replaces it.
            Assert.Equal(AppResources.ContactInformation_ValidationError_PhoneNumber_MinLength, model.PhoneNumber.Error);
            Phone.Do("type phoneNumber (613) 555-0100");
            Phone.Do("type addressLine1Input 80 Wellington Street");
            Phone.Do("type cityInput Ottawa");
            Phone.Do("tap countryButton");
            Phone.Do("pick itemPicker 1");
            // Choosing country 1 relabels the jurisdiction field as Province.
            Assert.Equal(AppResources.ContactInformation_Label_Province, model.JurisdictionLabel);
            Phone.Do("tap jurisdictionButton");
            // The picker index is Ontario's position among the values of JurisdictionsCAN.
            Phone.Do("pick itemPicker " + Codesets.JurisdictionsCAN.Values.ToList().IndexOf("Ontario"));
            Phone.Do("type postalCodeInput K1A 0A2");
            Phone.Do("tap saveButton");

            Assert.Equal(AppResources.ContactInformation_Title_SubmitSuccess, Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            lock (Store.Sync)
            {
                var claim = Claim("C200001");
                // The server stores the country and province as the codes CA and ON.
                Assert.Equal(("80 Wellington Street", "Ottawa", "CA", "ON", "K1A 0A2", "(613) 555-0100"),
                    ((string)claim["FirstLineAddress"], (string)claim["City"], (string)claim["CountryCode"], (string)claim["JurisdictionCode"], (string)claim["PostalCode"], (string)claim["PhoneNumber"]));
            }

            // Leaving the claim and opening it again shows the saved city and the province name.
            Phone.Do("tap backButton");
            OpenClaim("C200001");
            var screen = Phone.Do("tap updateContactInfoButton");
            Assert.Contains("cityInput: field \"City\": \"Ottawa\"", screen);
            Assert.Contains("jurisdictionInput: field \"Province\": \"Ontario\"", screen);
        }

        [Fact]
        public void J39LastWorkDateIsCheckedSentAndAnswersItsItem()
        {
            var taskId = AddTask("C200001", "Link", "KeyDates_LastDayWorked", "Report the J39 day");
            OpenOutstandingItems("C200001");
            Phone.Do("tap Report the J39 day");
            var model = Assert.IsType<LastWorkDatePageViewModel>(Phone.TopPage.BindingContext).Model;

            Phone.Do("tap gridLWDDate");
            Phone.Do("date datePicker " + Day(1));
            // Tomorrow is rejected as a last work day.
            Assert.NotNull(model.LWDDate.Error);
            Phone.Do("tap gridLWDDate");
            Phone.Do("date datePicker " + Day(-12));
            Phone.Do("tap gridHoursLWD");
            Phone.Do("pick hourPicker 6");
            Phone.Do("tap gridHoursScheduledLWD");
            Phone.Do("pick hourPicker 7");
            Phone.Do("tap gridFirstScheduledMissedDate");
            // A first missed day equal to the last work day is rejected, and the following day is
            // accepted.
            Phone.Do("date datePicker " + Day(-12));
            Assert.Equal(AppResources.LastWorkDate_ValidationError_FirstScheduledMissedDate_IncorrectFormat_AfterLWD, model.FirstScheduledMissedDate.Error);
            Phone.Do("tap gridFirstScheduledMissedDate");
            Phone.Do("date datePicker " + Day(-11));
            Phone.Do("tap submitButton");

            Assert.Equal(AppResources.Dialog_Message_LastWorkedDate_Success, Phone.Dialogs.Single().Message);
            AnsweredAndGone(taskId);
            // The server stores the last day worked as a plain yyyy-MM-dd date.
            lock (Store.Sync) Assert.Equal(Day(-12), (string)Claim("C200001")["LastDayWorked"]);
        }

        [Fact]
        public void J40DeliveryDateIsCheckedSentAndAnswersItsItem()
        {
            var taskId = AddTask("C200001", "Link", "KeyDates_Delivery", "Report the J40 delivery");
            OpenOutstandingItems("C200001");
            Phone.Do("tap Report the J40 delivery");
            var model = Assert.IsType<DeliveryDatePageViewModel>(Phone.TopPage.BindingContext).Model;

            // The dates are set in this order: delivery 3 days ago, last work day 12 days ago,
            // first missed day 11 days ago, hospital entry 4 days ago, hospital exit 3 days ago
            // and doctor-advised day 12 days ago.
            foreach (var (grid, day) in new[] { ("gridDeliveryDate", -3), ("gridLWDDate", -12), ("gridFirstScheduledMissedDate", -11), ("gridHospEnterDate", -4), ("gridHospExitDate", -3), ("gridDrAdvisedLWD", -12) })
            {
                Phone.Do("tap " + grid);
                Phone.Do("date datePicker " + Day(day));
            }

            // The C-section switch is what makes the sent DeliveryMethod "CS".
            Phone.Do("tap cSectionSwitch");
            Phone.Do("tap gridHoursLWD");
            Phone.Do("pick hourPicker 6");
            Phone.Do("tap gridHoursScheduledLWD");
            Phone.Do("pick hourPicker 7");
            // An exit date on the delivery day (both 3 days ago) draws this error. Moving the exit
            // date to 2 days ago clears it.
            Assert.Equal(AppResources.DeliveryDate_ValidationError_HospExitDate_LessThanOrEqualTo_HospEnterDate_Or_ActualDeliveryDate, model.HospExitDate.Error);
            Phone.Do("tap gridHospExitDate");
            Phone.Do("date datePicker " + Day(-2));
            Phone.Do("tap submitButton");

            Assert.Equal("Information Sent", Phone.Dialogs.Single().Title);
            AnsweredAndGone(taskId);
            lock (Store.Sync)
            {
                // Checks the newest submission. Substring(0, 10) takes the date from the stored
                // timestamp.
                var sent = (JObject)((JArray)Claim("C200001")["KeyDateSubmissions"]).Last();
                Assert.Equal((Day(-3), "CS"), (((string)sent["ActualDeliveryDate"]).Substring(0, 10), (string)sent["DeliveryMethod"]));
            }
        }

        [Fact]
        public void J41ReturnToWorkIsCheckedSentAndAnswersItsItem()
        {
            var taskId = AddTask("C200001", "Link", "KeyDates_ReturnToWork", "Report the J41 return");
            OpenOutstandingItems("C200001");
            Phone.Do("tap Report the J41 return");
            var model = Assert.IsType<ReturnToWorkPageViewModel>(Phone.TopPage.BindingContext).Model;

            Phone.Do("tap rtwDateGrid");
            Phone.Do("date datePicker " + Day(1));
            // A return date of tomorrow is rejected; only today or earlier is allowed.
            Assert.Equal(AppResources.ReturnToWork_ValidationError_ReturnToWorkDate_LessThanOrEqualTo_CurrentDate, model.ReturnToWorkDate.Error);
            Phone.Do("tap rtwDateGrid");
            Phone.Do("date datePicker " + Day(-1));
            Phone.Do("tap workStatusGrid");
            Phone.Do("pick workStatusPicker 1");
            Phone.Do("tap workScheduleSwitch");
            // The first submit stops with an alert, and after OK the transition plan field holds
            // its required error.
            Phone.Do("tap submitButton");
            Phone.Do("answer OK");
            Assert.Equal(AppResources.ReturnToWork_ValidationError_ExpectedTranslationPlan_Required, model.ExpectedTransitionPlan.Error);
            Phone.Do("type transitionPlanInput Half days for two weeks.");
            Phone.Do("tap submitButton");

            Assert.Equal("Information Sent", Phone.Dialogs.Single().Title);
            AnsweredAndGone(taskId);
            lock (Store.Sync) Assert.Equal(Day(-1), (string)Claim("C200001")["ReturnToWorkDate"]);
        }

        /// <summary>The success alert is closed: the form goes back to the outstanding items, which no longer hold the task.</summary>
        private void AnsweredAndGone(string taskId)
        {
            // Closing the success alert returns to the outstanding items.
            Phone.Do("answer OK");
            var items = Assert.IsType<OutstandingItemsPageViewModel>(Phone.TopPage.BindingContext).OutstandingItems;
            Assert.DoesNotContain(items, i => i.TaskIdentifier == taskId);
            lock (Store.Sync) Assert.DoesNotContain(Claim("C200001")["OutStandingItems"], t => (string)t["TaskIdentifier"] == taskId);
        }

        /// <summary>Adds an open task to one of jane's claims; its action's text is <paramref name="display"/>, its title that text + " title".</summary>
        private string AddTask(string claimId, string type, string parameter, string display)
        {
            // A random eight-character id, so the test can find and delete exactly its own task.
            var taskId = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            lock (Store.Sync)
            {
                ((JArray)Claim(claimId)["OutStandingItems"]).Add(new JObject
                {
                    ["TaskIdentifier"] = taskId,
                    ["TaskName"] = parameter,
                    ["TaskTitleText"] = display + " title",
                    ["TaskDisplayText"] = display + " text",
                    ["TaskTypeID"] = "901",
                    ["TaskActualStartDate"] = Day(0) + "T00:00:00",
                    ["Actions"] = new JArray(new JObject { ["ActionDisplayText"] = display, ["ActionTypeText"] = type, ["ActionParameterText"] = parameter })
                });
            }

            return taskId;
        }

        private void RemoveTask(string claimId, string taskId)
        {
            // Deletes only the tasks whose TaskIdentifier matches.
            lock (Store.Sync) Store.RemoveTasks(Claim(claimId), t => (string)t["TaskIdentifier"] == taskId);
        }

        /// <summary>Logs in, opens the to-do items from Home, then the claim's outstanding items.</summary>
        private void OpenOutstandingItems(string claimId)
        {
            fixture.LogIn();
            var rows = Rows(Phone.Do("tap todoTile"));
            // The to-do rows name the claim id in parentheses.
            Phone.Do("item todoItemsListView " + rows.FindIndex(r => r.Contains($"({claimId})")));
            Assert.IsType<OutstandingItemsPage>(Phone.TopPage);
        }

        /// <summary>Opens the claim's detail from the Benefits tab.</summary>
        private void OpenClaim(string claimId)
        {
            var rows = Rows(Phone.Do("tap benefitsButton"));
            // Matching " id |" with the space and the bar avoids matching some other text that
            // only contains the id.
            Phone.Do("item benefitsListView " + rows.FindIndex(r => r.Contains($" {claimId} |")));
            Assert.IsType<BenefitDetailPage>(Phone.TopPage);
        }

        /// <summary>
        /// Keeps the lines that start with four spaces and "- ", and drops those six characters, so
        /// "    - abc" becomes "abc".
        /// </summary>
        private static System.Collections.Generic.List<string> Rows(string screen) =>
            screen.Split('\n').Where(l => l.StartsWith("    - ")).Select(l => l.Substring(6)).ToList();
    }
}
