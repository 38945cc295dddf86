/*
 * Drives the one shared phone app through the profile area against the in-process stub server.
 * Each test logs in as a seeded user through the fixture, taps and types on elements by name, and
 * then checks two things: the screen text, made of "name: kind ..." lines, and the user record in
 * the server's store. Store reads take Store.Sync because the server changes the same records
 * while it handles requests. The app and the store live for the whole run, so a change a test
 * saves, such as a new password or user name, stays for every later test that signs in as that
 * user.
 */
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.StubServer;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>J42 contact, J43 profile and sign out, J44-J46 account changes, J47 communication preferences, J48 preference prompts.</summary>
    [Collection("App")]
    public class ProfileTests : PhoneTests
    {
        /// <summary>
        /// xUnit passes in the single PhoneFixture of the "App" collection, so this class shares
        /// its app and server with the other test classes.
        /// </summary>
        public ProfileTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Takes the store's lock for the lookup. J45 shows the result is null once a user's email
        /// has been changed away from this one.
        /// </summary>
        private UserRecord User(string email)
        {
            lock (Store.Sync) return Store.FindUser(email);
        }

        /// <summary>Logs in as the seed user, closes any post-sign-in prompt, and opens the profile tab.</summary>
        private string ToProfile(string user, string password = "Spring2024!")
        {
            // LogIn goes back to the login page first, so this works from whatever page the
            // previous test left on top. It throws if the login page is still showing afterwards.
            fixture.LogIn(user, password);
            // The returned screen is what the profile tests search for the user's name and user
            // name lines.
            return Phone.Do("tap profileButton");
        }

        [Fact]
        public void J42ContactCallsAndEmailsWhenSignedOutAndOpensTheMessagePageWhenSignedIn()
        {
            // ToLoginPage may leave a session behind, but the contact page is opened from the
            // signed-out login page here.
            fixture.ToLoginPage();
            Phone.Do("tap contactLabel");
            Assert.IsType<ContactPage>(Phone.TopPage);
            // OpenedUris grows over the whole run, so the count taken here lets Skip(uris) look
            // only at what the next two taps open.
            var uris = Phone.OpenedUris.Count;
            Phone.Do("tap cardCallCalvovo");
            Phone.Do("tap cardSendAMessage");
            // Signed out, both cards hand off to the phone (dialer and mail) instead of opening a
            // page.
            Assert.Equal(new[] { "tel:5550100001", "mailto:ibilltest@company.example" }, Phone.OpenedUris.Skip(uris).Select(u => u.ToString()));
            Phone.Do("tap closeButton");
            Assert.IsType<LoginPage>(Phone.TopPage);

            fixture.LogIn();
            // Signed in, the same card shows as tappable and opens an in-app message page.
            Assert.Contains("cardSendAMessage: [tap] Send a Message", Phone.Do("tap contactButton"));
            Phone.Do("tap cardSendAMessage");
            Assert.IsType<SendAMessagePage>(Phone.TopPage);
        }

        [Fact]
        public void J43ProfileShowsTheUserAndSignOutRevokesTheToken()
        {
            // The profile screen shows the seed user's full name and their email as the user name.
            var screen = ToProfile("pat.profile@example.com");
            Assert.Contains("nameLabel: label \"Pat Profile\"", screen);
            Assert.Contains("userNameLabel: label \"pat.profile@example.com\"", screen);

            Phone.Do("tap logoutButton");
            // Cancelling the sign-out confirmation keeps the profile page on top.
            Phone.Do("answer Cancel");
            Assert.IsType<ProfilePage>(Phone.TopPage);

            string token;
            // Earlier logins in the run can leave several sessions for this user, so the one with
            // the latest expiry is taken as the session the app is using now.
            lock (Store.Sync) token = Store.Sessions.Values.Where(s => s.User.Email == "pat.profile@example.com").OrderBy(s => s.Expires).Last().AccessToken;
            Phone.Do("tap logoutButton");
            Phone.Do("answer Log Out");
            Assert.IsType<LoginPage>(Phone.TopPage);
            // Sign-out must remove that session on the server, not only leave the page.
            lock (Store.Sync) Assert.False(Store.Sessions.ContainsKey(token));
        }

        /// <summary>
        /// Each row gives a new password and the error expected under its field. The confirmation
        /// is always "Other2024!", so every row also expects the mismatch error. For example,
        /// "short" has 5 characters, below the minimum of 8, and the long row has 30, above 25.
        /// "Spring2024!" is rejected because it equals the current password.
        /// </summary>
        [Theory]
        [InlineData("short", "Must be at least 8 characters.")]
        [InlineData("Abcdefgh1!Abcdefgh1!Abcdefgh1!", "Must be 25 characters or fewer.")]
        [InlineData("Spring2024!", "The new password must be different from the current password.")]
        [InlineData("springtime2024", "Your password must include: / • an uppercase letter / • a special character (~!@#$%^&*())")]
        [InlineData("Spring.time2024", "Your password can contain only letters, numbers and the characters ~!@#$%^&*()")]
        [InlineData("Keys2024!Robin", "Your password cannot contain your first or last name.")]
        public void J44ChangePasswordChecksTheNewPassword(string newPassword, string error)
        {
            // Signs in with whatever password the store holds now, because the other
            // change-password test may already have changed it in this run.
            ToProfile("pw.change@example.com", User("pw.change@example.com").Password);
            Phone.Do("tap changePasswordButton");
            Phone.Do("type currentPasswordInput Spring2024!");
            Phone.Do("type newPasswordInput " + newPassword);
            Phone.Do("type confirmNewPasswordInput Other2024!");
            var screen = Phone.Do("tap saveButton");
            // The masked field shows one asterisk per character, so the expected value is built
            // from the password's length (5 asterisks for "short").
            Assert.Contains($"newPasswordInput: field \"New Password\": \"{new string('*', newPassword.Length)}\" error \"{error}\"", screen);
            Assert.Contains("error \"The passwords do not match.\"", screen);
            // Failing local checks also opens exactly one dialog, which must be answered before
            // the page can be used again.
            Assert.Equal("Missing or Invalid Information", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            Phone.Do("back");
            // Leaving the page with unsaved input asks for confirmation. Yes leaves it, so no
            // dialog stays open for the next test.
            Phone.Do("answer Yes");
        }

        [Fact]
        public void J44ChangePasswordChecksTheCurrentPasswordAndTheHistoryThenSignsInWithTheNewOne()
        {
            ToProfile("pw.change@example.com", User("pw.change@example.com").Password);
            Phone.Do("tap changePasswordButton");
            Phone.Do("type currentPasswordInput Wrong2024!");
            // EnterNewPassword types both new-password fields and then taps the given button.
            EnterNewPassword("Summer2025!", "saveButton");
            // The wrong current password is reported under its field once the dialog is answered.
            // There are ten asterisks for the ten characters of "Wrong2024!".
            Assert.Contains("currentPasswordInput: field \"Current Password\": \"**********\" error \"The password is incorrect.\"", Phone.Do("answer OK"));

            Phone.Do("type currentPasswordInput Spring2024!");
            // "Winter2023!" is in this user's stored password history, so the server refuses it
            // even though it passes the local rules.
            EnterNewPassword("Winter2023!", "saveButton");
            Assert.Equal("You have used this password before. Please choose a different password.", Phone.Dialogs.Single().Message);
            Phone.Do("answer OK");
            // The refused change leaves the stored password as it was.
            Assert.Equal("Spring2024!", User("pw.change@example.com").Password);

            EnterNewPassword("Summer2025!", "saveButton");
            Assert.Equal("Success", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            Assert.IsType<ProfilePage>(Phone.TopPage);
            // The success dialog leads back to the profile page, and the store now holds the new
            // password.
            Assert.Equal("Summer2025!", User("pw.change@example.com").Password);

            // LogIn throws when the login page is still on top afterwards, which is how the test
            // shows the old password no longer works.
            Assert.Throws<System.InvalidOperationException>(() => fixture.LogIn("pw.change@example.com", "Spring2024!"));
            // Dismisses the dialog that the refused login left open.
            Phone.Do("answer OK");
            fixture.LogIn("pw.change@example.com", "Summer2025!");
        }

        [Fact]
        public void J45ChangeUserNameChecksTheInputThePasswordAndTheServerThenSignsInWithTheNewName()
        {
            ToProfile("name.change@example.com");
            Phone.Do("tap userNameGrid");
            // The first attempt breaks three rules at once: the new name equals the current one,
            // the confirmation differs and is not an email, and no password is given.
            Phone.Do("type newUserNameInput name.change@example.com");
            Phone.Do("type confirmNewUserNameInput not-an-email");
            var screen = Phone.Do("tap saveButton");
            Assert.Contains("error \"The new user name must be different from the current one.\"", screen);
            Assert.Contains("error \"The user names do not match.\"", screen);
            Assert.Contains("passwordInput: field \"Password\": \"\" error \"Please enter your password to change your user name.\"", screen);
            Phone.Do("answer OK");
            Phone.Do("type newUserNameInput noel@");
            // Typing alone re-checks the field: the error shows right after "type", with no tap on
            // save.
            Assert.Contains("newUserNameInput: field \"New User Name\": \"noel@\" error \"Please enter a valid user name.\"", Phone.Screen());

            // This name is the fixture's default login user, so it already exists on the server.
            Phone.Do("type newUserNameInput jane.doe@example.com");
            Phone.Do("type confirmNewUserNameInput jane.doe@example.com");
            Phone.Do("type passwordInput Wrong2024!");
            Phone.Do("tap saveButton");
            // The password is checked before the name: a wrong password gives its own error first.
            Assert.Contains("passwordInput: field \"Password\": \"**********\" error \"The password is incorrect.\"", Phone.Do("answer OK"));
            Phone.Do("type passwordInput Spring2024!");
            // With the right password, the server reports that the name is taken.
            Assert.Contains("error \"This user name is already taken.\"", Phone.Do("tap saveButton"));
            Phone.Do("answer OK");
            // The refused attempts left the user under the old email with the same id.
            Assert.Equal("u1105", User("name.change@example.com").UserId);

            Phone.Do("type newUserNameInput noel.new@example.com");
            Phone.Do("type confirmNewUserNameInput noel.new@example.com");
            Phone.Do("tap saveButton");
            Assert.Equal("Success", Phone.Dialogs.Single().Title);
            Assert.Contains("userNameLabel: label \"noel.new@example.com\"", Phone.Do("answer OK"));
            // The rename moves the user to the new email and keeps the id. A lookup under the old
            // email now finds nothing.
            Assert.Null(User("name.change@example.com"));
            Assert.Equal("u1105", User("noel.new@example.com").UserId);
            // A session for that id is still in the store, so the user stays signed in after the
            // rename.
            lock (Store.Sync) Assert.Contains(Store.Sessions.Values, s => s.User.UserId == "u1105");
            // The new name works for login together with the unchanged default password.
            fixture.LogIn("noel.new@example.com");
        }

        [Fact]
        public void J46ChangeSecurityQuestionRequiresBothAndSavesThem()
        {
            ToProfile("pat.profile@example.com");
            // The change page opens with the stored question already filled in.
            Assert.Contains("questionInput: field \"Security Question\": \"What city were you born in?\"", Phone.Do("tap changeSecurityQuestionButton"));
            // The trailing space types an empty value, which clears the filled-in question. The
            // answer field is also empty, so both required errors appear.
            Phone.Do("type questionInput ");
            var screen = Phone.Do("tap saveButton");
            Assert.Contains("error \"Security Question is required.\"", screen);
            Assert.Contains("error \"Security Answer is required.\"", screen);
            Phone.Do("answer OK");

            Phone.Do("type questionInput What was your first car?");
            Phone.Do("type answerInput Beetle");
            Phone.Do("tap saveButton");
            Assert.Equal("Success", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            Assert.IsType<ProfilePage>(Phone.TopPage);
            var user = User("pat.profile@example.com");
            // Both saved values are read back from the store as one tuple.
            Assert.Equal(("What was your first car?", "Beetle"), (user.SecurityQuestion, user.SecurityAnswer));
        }

        [Fact]
        public void J47CommunicationPreferencesAreSavedAndShownOnReturn()
        {
            ToProfile("pat.profile@example.com");
            Phone.Do("tap communicationPreferencesButton");
            Phone.Do("tap benefitLettersGrid");
            // The letters delivery page has no submit button: a choice is saved when its grid is
            // tapped and the dialog that follows is answered.
            Assert.DoesNotContain("submitButton", Phone.Screen());
            Phone.Do("tap mailGrid");
            Phone.Do("answer OK");
            Phone.Do("back");
            Phone.Do("tap w2Grid");
            Phone.Do("tap mailGrid");
            Phone.Do("answer OK");
            Phone.Do("back");
            // Both settings now hold the same stored code, the one the mail choice produces.
            Assert.Equal(("8450", "8450"), (User("pat.profile@example.com").Preferences.Correspondence, User("pat.profile@example.com").Preferences.W2));
            Phone.Do("tap benefitLettersGrid");
            var letters = Assert.IsType<CommunicationPreferencesDeliveryPageViewModel>(Phone.TopPage.BindingContext);
            // Opening the page again shows the saved choice through the view model's two flags.
            Assert.True(letters.MailDelivery && !letters.PaperlessDelivery);
            Phone.Do("back");

            Phone.Do("tap textingNotificationsGrid");
            Phone.Do("tap indicatorSwitch");
            // Turning texting on without a number is refused on submit, with the error under the
            // phone field.
            Assert.Contains("flePhoneNumber: field \"Mobile Phone Number\": \"\" error \"Please enter your mobile phone number.\"", Phone.Do("tap submitButton"));
            Phone.Do("answer OK");
            // Six digits fail the 10-digit check as soon as they are typed.
            Assert.Contains("error \"Please enter a valid 10-digit phone number.\"", Phone.Do("type flePhoneNumber 555123"));
            Phone.Do("type flePhoneNumber 555-765-4321");
            Phone.Do("tap submitButton");
            Phone.Do("answer OK");
            Assert.IsType<CommunicationPreferencesPage>(Phone.TopPage);
            // The dashed number is accepted and stored exactly as typed, together with the texting
            // code.
            Assert.Equal(("8449", "555-765-4321"), (User("pat.profile@example.com").Preferences.Texting, User("pat.profile@example.com").Preferences.TextPhone));
            var screen = Phone.Do("tap textingNotificationsGrid");
            // Opening the texting page again shows the switch on and the number filled in from the
            // store.
            Assert.Contains("indicatorSwitch: switch on", screen);
            Assert.Contains("flePhoneNumber: field \"Mobile Phone Number\": \"555-765-4321\"", screen);
            Phone.Do("back");
        }

        [Fact]
        public void J48CombinedPromptSavesTheChoicesAndIsNotShownAgain()
        {
            fixture.LogIn("paula.prompt@example.com");
            // This seed user has no saved preferences, so the combined prompt opens right after
            // login. LogIn returns because the login page is no longer on top.
            Assert.IsType<CommunicationPreferencesInterrupterPage>(Phone.TopPage);
            // Saving without choosing a text preference shows an error label and a dialog.
            Assert.Contains("textMessagePreferenceErrorLabel: label \"Please choose a text message preference.\"", Phone.Do("tap saveButton"));
            Assert.Equal("Missing or Invalid Information", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            Phone.Do("tap textMessageYesButton");
            // Ten bare digits are rejected; the form accepted on the next line has parentheses and
            // a dash.
            Assert.Contains("error \"Please enter a valid 10-digit phone number.\"", Phone.Do("type textMessagePhoneNumberInput 5551112222"));
            Phone.Do("type textMessagePhoneNumberInput (555)111-2222");
            Phone.Do("tap w2MailGrid");
            Assert.Contains("resultTitleLabel: label \"Preferences saved\"", Phone.Do("tap saveButton"));
            var preferences = User("paula.prompt@example.com").Preferences;
            // All four values are stored in one save, with the phone number kept as typed.
            Assert.Equal(("8449", "8449", "(555)111-2222", "8450"), (preferences.Correspondence, preferences.Texting, preferences.TextPhone, preferences.W2));
            Phone.Do("tap continueButton");
            Assert.IsType<HomePage>(Phone.TopPage);

            fixture.LogIn("paula.prompt@example.com");
            // With preferences now saved, a second login goes straight to the home page.
            Assert.IsType<HomePage>(Phone.TopPage);
        }

        [Fact]
        public void J48TextPromptSavesTheChoiceAndIsNotShownAgain()
        {
            fixture.LogIn("tina.text@example.com");
            Assert.IsType<TextPreferenceInterrupterPage>(Phone.TopPage);
            Phone.Do("tap yesGrid");
            // Letters in the number make the save fail its local check.
            Phone.Do("type flePhoneNumber 555abc1234");
            Phone.Do("tap saveToContinueButton");
            Assert.Equal("Missing or Invalid Information", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
            // The failed save stored nothing: the texting setting is still null.
            Assert.Null(User("tina.text@example.com").Preferences.Texting);

            Phone.Do("tap noGrid");
            // Choosing No needs no phone number, and the save stores that choice.
            Phone.Do("tap saveToContinueButton");
            Assert.Equal("8450", User("tina.text@example.com").Preferences.Texting);
            Phone.Do("tap continueButton");
            Assert.IsType<HomePage>(Phone.TopPage);

            fixture.LogIn("tina.text@example.com");
            // Once a choice is stored, the text prompt no longer opens after login.
            Assert.IsType<HomePage>(Phone.TopPage);
        }
    }
}
