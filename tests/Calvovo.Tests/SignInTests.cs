/*
 * Drives the app's sign-in flows on a scripted phone and checks what each flow leaves behind. Each
 * test sends text commands through Phone.Do, such as "type", "tap", "answer", "sleep" and "sensor
 * off". It then asserts on the top page, the open dialogs, the flags in the app's ISimpleStorage
 * and the user records in the stub server's Store. The tests share one fixture through the xUnit
 * "App" collection. So most tests first return to the login page, and those that turn on
 * fingerprint login or switch off the sensor put that back in a finally block. Tests that lock a
 * user or change a password work on a user added under their own email.
 */
using System;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.StubServer;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>Sign-in jobs on the host's phone: J1 welcome tour, J2 login, J3 fingerprint login, J4 turning it on/off, J5 forgot password, J10 tabs and logout.</summary>
    [Collection("App")]
    public class SignInTests : PhoneTests
    {
        public SignInTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Stored reads the flag straight from storage. Save below runs the asynchronous write
        /// through Phone.Run. Passing null is how these tests clear a flag, and the sensor test
        /// expects Stored to return null for a cleared one.
        /// </summary>
        private string Stored(string key) => fixture.Resolve<ISimpleStorage>().GetValue(key);

        private void Save(string key, string value) => Phone.Run(() => fixture.Resolve<ISimpleStorage>().SetValueAsync(key, value));

        private bool LoggedIn()
        {
            // The lambda writes this captured local, and it is read only after Phone.Run has
            // returned.
            var loggedIn = false;
            Phone.Run(async () => loggedIn = await fixture.Resolve<IAppDataService>().IsLoggedIn());
            return loggedIn;
        }

        /// <summary>A user only the test that adds it touches.</summary>
        private UserRecord AddUser(string email)
        {
            // The password is the same one the tests use for jane, and the TaxId ends in 7788,
            // which the forgot-password test types as the last four digits.
            var user = new UserRecord { UserId = "u" + Math.Abs(email.GetHashCode()), Email = email, Password = "Spring2024!", FirstName = "Sid", LastName = "Signin", TaxId = "555667788", EnterpriseIdentifier = "E9001" };
            // Users is changed under the same lock the other tests take before reading Store.
            // RemoveAll first means a leftover record with this email is replaced rather than
            // duplicated.
            lock (Store.Sync)
            {
                Store.Users.RemoveAll(u => u.Email == email);
                Store.Users.Add(user);
            }
            return user;
        }

        /// <summary>
        /// Returns the screen text produced by the login tap, so callers can assert on whatever
        /// page the login led to.
        /// </summary>
        private string TypeAndLogIn(string user, string password)
        {
            Phone.Do("type usernameInput " + user);
            Phone.Do("type passwordInput " + password);
            return Phone.Do("tap loginButton");
        }

        /// <summary>
        /// Answers the newest dialog with its last button and repeats until none remain, so dialogs
        /// stacked on each other are closed top first. A dialog with no buttons would make Last
        /// throw here.
        /// </summary>
        private void CloseDialogs()
        {
            while (Phone.Dialogs.Count > 0) Phone.Do("answer " + Phone.Dialogs.Last().Buttons.Last());
        }

        [Fact]
        public void J1WelcomeTourShowsOnlyUntilSeenAndItsRegisterButtonOpensRegistration()
        {
            // Clears the tutorial flag after reaching the login page, so the next navigation
            // treats the welcome tour as unseen.
            fixture.ToLoginPage();
            Save("FinishedFirstWelcomeTutorial", null);

            fixture.Navigate("/CustomNavigationPage/LoginPage");
            // With the flag unset, navigating to LoginPage shows the welcome tour instead.
            Assert.IsType<WelcomePage>(Phone.TopPage);

            Phone.Do("tap registerButton");
            Assert.IsType<RegisterPage>(Phone.TopPage);
            // Leaving the tour through Register is enough to store "True".
            Assert.Equal("True", Stored("FinishedFirstWelcomeTutorial"));

            Phone.Do("tap backButton");
            Assert.IsType<LoginPage>(Phone.TopPage);
            // The second navigation stays on LoginPage because the flag is now set.
            fixture.Navigate("/CustomNavigationPage/LoginPage");
            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        [Fact]
        public void J2LogInWithUserNameAndPasswordOpensHomeWithTheTabBar()
        {
            fixture.ToLoginPage();
            // Marks the fingerprint offer as already asked, so a successful login goes straight to
            // Home; J4 clears this flag and gets LocalAuthenticationPage instead.
            Save("AskedToEnableTouchLogin", "True");
            Phone.Do("tap logoImage");
            // The logo tap opens a dialog whose buttons must include exactly one "DEVELOPMENT".
            Assert.Single(Phone.Dialogs.Last().Buttons, "DEVELOPMENT");
            Phone.Do("answer Close");

            var screen = TypeAndLogIn("jane.doe@example.com", "Spring2024!");

            Assert.IsType<HomePage>(Phone.TopPage);
            // The screen dump marks the selected tab, so this shows the tab bar is present with
            // Home chosen.
            Assert.Contains("homeButton: NavBarButton \"Home\" (selected)", screen);
            // fixture.Requests holds the request paths, and this confirms the eligibility check
            // was made during login.
            Assert.Contains(fixture.Requests, r => r.EndsWith("/LogonUser/UserEligibility"));
        }

        /// <summary>
        /// The rows are: empty user name, a password of only a space (also counted as missing), a
        /// wrong password, and a user who is not eligible. The last alert has no title, so its
        /// titleKey is null.
        /// </summary>
        [Theory]
        [InlineData("", "Spring2024!", "Dialog_Title_GenericValidationError", "Login_Message_CredentialsRequired")]
        [InlineData("jane.doe@example.com", " ", "Dialog_Title_GenericValidationError", "Login_Message_CredentialsRequired")]
        [InlineData("jane.doe@example.com", "Wrong2024!", "Dialog_Title_AuthError", "Dialog_Message_AuthError")]
        [InlineData("not.eligible@example.com", "Spring2024!", null, "Dialog_Message_NotEligible")]
        public void J2LoginIsRefusedWithItsAlert(string user, string password, string titleKey, string messageKey)
        {
            fixture.ToLoginPage();
            Phone.Do("type usernameInput " + user);
            Phone.Do("type passwordInput " + password);
            Phone.Do("tap loginButton");

            Assert.IsType<LoginPage>(Phone.TopPage);
            var alert = Assert.Single(Phone.Dialogs);
            // A null key and a null title are both turned into the empty string, so the untitled
            // alert compares equal.
            Assert.Equal(titleKey == null ? string.Empty : AppResources.ResourceManager.GetString(titleKey), alert.Title ?? string.Empty);
            Assert.Equal(AppResources.ResourceManager.GetString(messageKey), alert.Message);
            CloseDialogs();
            // A refused login must leave no session behind.
            Assert.False(LoggedIn());
        }

        [Fact]
        public void J2RepeatedBadPasswordsLockTheAccountAndOpenForgotPassword()
        {
            // Uses its own user because this test locks it.
            var user = AddUser("signin.locked@example.com");
            fixture.ToLoginPage();

            // Runs MaxFailedLogins − 1 times. For example, with a limit of 3, attempts 1 and 2
            // each show the auth error and the third one below locks the account.
            for (var attempt = 1; attempt < Calvovo.StubServer.Store.MaxFailedLogins; attempt++)
            {
                TypeAndLogIn(user.Email, "Wrong2024!");
                Assert.Equal(AppResources.Dialog_Message_AuthError, Assert.Single(Phone.Dialogs).Message);
                CloseDialogs();
            }

            // The attempt that reaches the limit shows no alert and opens ForgotPasswordPage. The
            // user object is the one held in Store.Users, so the server's lock is visible here.
            TypeAndLogIn(user.Email, "Wrong2024!");
            Assert.IsType<ForgotPasswordPage>(Phone.TopPage);
            Assert.Empty(Phone.Dialogs);
            Assert.True(user.Locked);

            // Locked, even the right password opens Forgot Password again.
            fixture.ToLoginPage();
            // The correct password from AddUser still leads to ForgotPasswordPage while Locked is
            // set.
            TypeAndLogIn(user.Email, user.Password);
            Assert.IsType<ForgotPasswordPage>(Phone.TopPage);
        }

        [Fact]
        public void J3FingerprintAtStartLogsInWithTheStoredCredentials()
        {
            try
            {
                // Logging in first gives fingerprint login its stored credentials; J3's
                // stale-credentials test shows they are the ones used at this login.
                fixture.LogIn();
                Save("EnableFingerprintLogin", "True");

                // App start: the login page asks for the finger when fingerprint login is on.
                fixture.Navigate("/CustomNavigationPage/LoginPage?AttemptTouchIfAvailable=true");
                // Navigating to the login page ends the session, so only the fingerprint can log
                // in again.
                Assert.False(LoggedIn());
                Assert.Equal("fingerprint", Assert.Single(Phone.Dialogs).Kind);

                // "Touch" answers the prompt as a recognised finger.
                Phone.Do("answer Touch");

                Assert.IsType<HomePage>(Phone.TopPage);
                Assert.True(LoggedIn());
            }
            finally
            {
                // Cleared even when an assertion fails, so later tests do not get a fingerprint
                // prompt.
                Save("EnableFingerprintLogin", null);
            }
        }

        /// <summary>
        /// Cancelling the prompt shows nothing, while a failed read shows the failed-attempt alert
        /// with the message from the row.
        /// </summary>
        [Theory]
        [InlineData("Cancel", null)]
        [InlineData("Fail", "Login_Message_TouchAttempt_Failed")]
        public void J3FingerprintNotRecognisedStaysOnLogin(string answer, string messageKey)
        {
            try
            {
                fixture.LogIn();
                Save("EnableFingerprintLogin", "True");
                fixture.ToLoginPage();

                // Tapping the fingerprint image opens the prompt by hand instead of through the
                // start-up parameter.
                Phone.Do("tap localAuthImage");
                Phone.Do("answer " + answer);

                Assert.IsType<LoginPage>(Phone.TopPage);
                if (messageKey == null) Assert.Empty(Phone.Dialogs);
                else Assert.Equal((AppResources.Login_Title_TouchAttempt_Failed, AppResources.ResourceManager.GetString(messageKey)), (Phone.Dialogs.Single().Title, Phone.Dialogs.Single().Message));
            }
            finally
            {
                // Dialogs are closed before the flag is cleared, so an assertion that fails with
                // the alert still open does not leave it for the next test.
                CloseDialogs();
                Save("EnableFingerprintLogin", null);
            }
        }

        [Fact]
        public void J3FingerprintWithStoredCredentialsNoLongerValidShowsTheFingerprintAuthError()
        {
            // Uses its own user because this test changes its password.
            var user = AddUser("signin.touch@example.com");
            try
            {
                fixture.LogIn(user.Email, user.Password);
                Save("EnableFingerprintLogin", "True");
                // Changing the password at the server after the login makes the stored credentials
                // stale. The finger is accepted, but the server refuses the login and the app
                // shows the fingerprint variant of the auth error.
                user.Password = "Changed2024!";
                fixture.ToLoginPage();

                Phone.Do("tap localAuthImage");
                Phone.Do("answer Touch");

                Assert.IsType<LoginPage>(Phone.TopPage);
                var alert = Assert.Single(Phone.Dialogs);
                Assert.Equal((AppResources.Dialog_Title_AuthError, AppResources.Dialog_Message_AuthErrorTouch), (alert.Title, alert.Message));
            }
            finally
            {
                CloseDialogs();
                Save("EnableFingerprintLogin", null);
            }
        }

        [Fact]
        public void J3SensorGoneWhileAsleepClearsTheFlagsAndLogsOutOnResume()
        {
            try
            {
                fixture.LogIn();
                Save("EnableFingerprintLogin", "True");
                Save("AskedToEnableTouchLogin", "True");

                // The sensor disappears between sleep and resume.
                Phone.Do("sleep");
                Phone.Do("sensor off");
                Phone.Do("resume");

                // On resume the session ends, and both fingerprint flags are removed rather than
                // set to "False".
                Assert.IsType<LoginPage>(Phone.TopPage);
                Assert.Null(Stored("EnableFingerprintLogin"));
                Assert.Null(Stored("AskedToEnableTouchLogin"));
            }
            finally
            {
                // The sensor is restored even on failure, so later fingerprint tests have one.
                Phone.Do("sensor on");
            }
        }

        [Fact]
        public void J4FingerprintLoginIsTurnedOnFromTheOfferAndOffFromProfile()
        {
            try
            {
                fixture.ToLoginPage();
                // With the offer not yet asked, a successful login opens the fingerprint offer
                // page instead of Home.
                Save("AskedToEnableTouchLogin", null);
                TypeAndLogIn("jane.doe@example.com", "Spring2024!");
                Assert.IsType<LocalAuthenticationPage>(Phone.TopPage);

                Phone.Do("tap enableSwitch");
                // Turning the switch on and continuing stores both flags as "True" and lands on
                // Home.
                Phone.Do("tap actionButton");

                Assert.IsType<HomePage>(Phone.TopPage);
                Assert.Equal("True", Stored("EnableFingerprintLogin"));
                Assert.Equal("True", Stored("AskedToEnableTouchLogin"));
                Assert.Contains("localAuthSwitchButton: SwitchButton \"Fingerprint Login\" on", Phone.Do("tap profileButton"));

                // Turning it off from Profile stores "False" rather than removing the flag.
                Assert.Contains("\"Fingerprint Login\" off", Phone.Do("tap localAuthSwitchButton"));
                Assert.Equal("False", Stored("EnableFingerprintLogin"));
                fixture.ToLoginPage();
                // With the flag "False", the login page no longer shows the fingerprint image.
                Assert.DoesNotContain("localAuthImage", Phone.Screen());
            }
            finally
            {
                Save("EnableFingerprintLogin", null);
            }
        }

        [Fact]
        public void J5ForgotPasswordResetsAtTheServerAndUnlocksTheAccount()
        {
            var user = AddUser("signin.forgot@example.com");
            // The account starts locked, so the test can check that a correct reset unlocks it.
            user.Locked = true;
            fixture.ToLoginPage();
            Phone.Do("tap forgotPasswordLabel");
            Assert.IsType<ForgotPasswordPage>(Phone.TopPage);

            Phone.Do("type userIdInput " + user.Email);
            // 7788 matches the end of the TaxId set in AddUser.
            Phone.Do("type last4SSNInput 7788");
            Phone.Do("tap resetPasswordButton");

            var alert = Assert.Single(Phone.Dialogs);
            Assert.Equal((AppResources.Dialog_Title_ResetPassword, AppResources.Dialog_Message_ResetPassword), (alert.Title, alert.Message));
            // The server clears the lock while the alert is still open, before OK is answered.
            Assert.False(user.Locked);
            Phone.Do("answer OK");
            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        /// <summary>
        /// The rows are a letter in the last-four digits, and an email with no top-level domain.
        /// Each one puts the required-field error, built from that field's label, on the field.
        /// </summary>
        [Theory]
        [InlineData("someone@example.com", "12a4", "last4SSNInput", "ForgotPassword_Label_Last4SSN")]
        [InlineData("someone@example", "1234", "userIdInput", "ForgotPassword_Label_UserId")]
        public void J5ForgotPasswordFieldErrorsKeepResetDisabled(string userId, string last4, string field, string labelKey)
        {
            fixture.ToLoginPage();
            Phone.Do("tap forgotPasswordLabel");
            Phone.Do("type userIdInput " + userId);
            var screen = Phone.Do("type last4SSNInput " + last4);

            var error = string.Format(AppResources.ValidationError_Required, AppResources.ResourceManager.GetString(labelKey));
            // Field lines in the screen dump start with two spaces, the field name and a colon,
            // and end with the error in quotes. Single also checks that the field appears only
            // once.
            Assert.EndsWith($"error \"{error}\"", screen.Split('\n').Single(l => l.StartsWith($"  {field}: ")));
            Assert.Contains("resetPasswordButton: button \"Reset Password\" (disabled)", screen);

            // Leaving with edits asks first.
            Phone.Do("back");
            Assert.Equal(AppResources.Dialog_Title_GenericConfirmCancel, Assert.Single(Phone.Dialogs).Title);
            Phone.Do("answer " + AppResources.Text_Yes);
            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        [Fact]
        public void J5WrongSsnIsShownAsSentButLeavesTheAccountLocked()
        {
            var user = AddUser("signin.wrongssn@example.com");
            user.Locked = true;
            fixture.ToLoginPage();
            Phone.Do("tap forgotPasswordLabel");
            Phone.Do("type userIdInput " + user.Email);
            // 1111 does not match the 7788 at the end of the TaxId.
            Phone.Do("type last4SSNInput 1111");
            Phone.Do("tap resetPasswordButton");

            // The same reset alert title is shown as for a correct reset, while the server record
            // stays locked.
            Assert.Equal(AppResources.Dialog_Title_ResetPassword, Assert.Single(Phone.Dialogs).Title);
            Assert.True(user.Locked);
            Phone.Do("answer OK");
        }

        [Fact]
        public void J10TabsReturnToTheirRootAndBackAsksToLogOut()
        {
            fixture.LogIn();
            // List rows in the dump begin with four spaces and "- ", and their position becomes
            // the index given to the "item" command.
            var rows = Phone.Do("tap benefitsButton").Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            Phone.Do("item benefitsListView " + rows.FindIndex(l => l.StartsWith("    - Request A300001")));
            Assert.IsType<BenefitDetailPage>(Phone.TopPage);

            // Tapping the current tab again pops back to its root page.
            Phone.Do("tap benefitsButton");
            Assert.IsType<BenefitsPage>(Phone.TopPage);

            // Each tab opens its own root page.
            foreach (var (tab, page) in new[] { ("absencesButton", typeof(AbsencesPage)), ("contactButton", typeof(ContactPage)), ("profileButton", typeof(ProfilePage)), ("homeButton", typeof(HomePage)) })
            {
                Phone.Do("tap " + tab);
                Assert.IsType(page, Phone.TopPage);
            }

            // Back on Home's root asks whether to log out. Cancel keeps the user on Home, and
            // Accept ends the session and returns to LoginPage.
            Phone.Do("back");
            Assert.Equal(AppResources.PrimaryNav_Logout_Title, Assert.Single(Phone.Dialogs).Title);
            Phone.Do("answer " + AppResources.PrimaryNav_Logout_CancelButton);
            Assert.IsType<HomePage>(Phone.TopPage);

            Phone.Do("back");
            Phone.Do("answer " + AppResources.PrimaryNav_Logout_AcceptButton);
            Assert.IsType<LoginPage>(Phone.TopPage);
            Assert.False(LoggedIn());
        }
    }
}
