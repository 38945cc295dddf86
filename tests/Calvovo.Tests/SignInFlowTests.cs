/*
 * Drives sign-in side paths on the shared phone: the registration web view, first-time activation,
 * forced terms and password changes, legal pages, outage and forced-update pages, and analytics
 * events. Each test first sets up server state, either by editing a user record or by changing the
 * remote config under Store.Sync. It then pushes the app through its screens and checks the pages,
 * dialogs, opened URIs and request counts. The app only sees remote config changes through
 * Recheck, which drops the cached copy and sleeps and resumes the app. Tests that change the
 * config restore it in finally blocks through ClearRemoteChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.StubServer;
using Newtonsoft.Json.Linq;
using Plugin.VersionTracking.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>
    /// J6 registration web view and first-sign-in activation, J7 forced terms and password change,
    /// J8 legal pages, J52 outage page, J53 force update, J54 analytics.
    /// </summary>
    [Collection("App")]
    public class SignInFlowTests : PhoneTests
    {
        /// <summary>
        /// The base address the registration rows below are built on.
        /// </summary>
        private const string RegisterUrl = "https://dev2-services.company.example/SelfReg/";

        public SignInFlowTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Each row is an address the web view moves to and whether the register page should close
        /// back to login. The plain registration step and the plain confirmation page stay open. A
        /// confirmation whose query leads to the login path closes the page, as do the login path
        /// and the portal home page.
        /// </summary>
        [Theory]
        [InlineData(RegisterUrl + "SelfReg_Claimant.aspx?step=2", false)]
        [InlineData(RegisterUrl + "Confirmation.aspx", false)]
        [InlineData(RegisterUrl + "Confirmation.aspx?next=/_fwLogin/fw_default.aspx", true)]
        [InlineData("https://dev2-services.company.example/_fwLogin/fw_default.aspx", true)]
        [InlineData("https://services.company.example/portal/home.aspx", true)]
        public void J6RegisterPageClosesOnTheUrlsTheCodeWatches(string url, bool closes)
        {
            OpenRegisterPage();

            // The "web" command makes the named web view navigate to the address.
            Phone.Do("web webView " + url);

            if (closes) Assert.IsType<LoginPage>(Phone.TopPage);
            else Assert.IsType<RegisterPage>(Phone.TopPage);
            // Closing the register page must not show any dialog.
            Assert.Empty(Phone.Dialogs);
            // Closes the page only when the row left it open, so the next row starts from the
            // login page.
            CloseRegisterPage();
        }

        [Fact]
        public void J6RegisterPageSendsTelephoneLinksToTheDialerAndClosesOnALoadFailure()
        {
            OpenRegisterPage();
            Phone.Do("web webView tel:18005550100");
            Assert.IsType<RegisterPage>(Phone.TopPage);
            // A telephone link goes to the phone's dialer and the register page stays open.
            Assert.Equal("tel:18005550100", Phone.OpenedUris.Last().ToString());
            CloseRegisterPage();

            OpenRegisterPage();
            var web = Phone.TopPage.FindByName<WebView>("webView");
            // Raises a failed navigation directly on the web view through Phone.Run.
            Phone.Run(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = RegisterUrl }, RegisterUrl, WebNavigationResult.Failure)));
            Assert.Equal("Error", Phone.Dialogs.Single().Title);
            // The error dialog's first button closes the register page back to login.
            Phone.Do("answer " + Phone.Dialogs.Single().Buttons[0]);
            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        [Fact]
        public void J6FirstSignInActivatesTheAccountInOneUserUpdate()
        {
            // Puts the user back into a never-activated state: must activate, known password, and
            // the chained assignment sets the security question, answer, terms version and terms
            // date all to null. This makes the test give the same result whatever ran before.
            var user = ResetUser("new.user@example.com", u => { u.Password = "Welcome1!"; u.MustActivateAccount = true; u.SecurityQuestion = u.SecurityAnswer = u.MobileEulaVersionSigned = u.MobileDateEulaSigned = null; });
            fixture.ToLoginPage();
            Phone.Do("type usernameInput new.user@example.com");
            Phone.Do("type passwordInput Welcome1!");
            // Login is tapped by hand here instead of through LogIn, and the activation page is
            // expected next.
            Phone.Do("tap loginButton");
            Assert.IsType<ActivationPage>(Phone.TopPage);
            // A baseline count of user updates, since the server's request log covers the whole
            // run.
            var updates = UserUpdates();

            Phone.Do("tap actionButton");
            Assert.IsType<TermsOfUsePage>(Phone.TopPage);
            Phone.Do("tap actionButton");
            Assert.IsType<SetNewPasswordPage>(Phone.TopPage);
            EnterNewPassword("Autumn2025!", "actionButton");
            Assert.IsType<SetSecurityQuestionAndAnswerPage>(Phone.TopPage);
            // None of the activation steps so far has sent an update: the choices are collected
            // until the last step.
            Assert.Equal(updates, UserUpdates());
            Phone.Do("type securityQuestionInput What was my first car?");
            Phone.Do("type securityAnswerInput Beetle");
            Phone.Do("tap actionButton");
            // The fingerprint offer and the preferences prompt may or may not open here, so each
            // is closed only if it is on top.
            if (Phone.TopPage is LocalAuthenticationPage) Phone.Do("tap actionButton");
            // The new user has no preferences yet: the J48 interrupter opens over home.
            if (Phone.TopPage is CommunicationPreferencesInterrupterPage) Phone.Do("tap continueButton");

            Assert.IsType<HomePage>(Phone.TopPage);
            // The whole activation reached the server as exactly one user update.
            Assert.Equal(updates + 1, UserUpdates());
            lock (Store.Sync)
            {
                Assert.False(user.MustActivateAccount);
                Assert.Equal("Autumn2025!", user.Password);
                Assert.Equal("What was my first car?", user.SecurityQuestion);
                Assert.Equal("Beetle", user.SecurityAnswer);
                Assert.Equal("5.0", user.MobileEulaVersionSigned);
                // The terms date is stored with today's local date at its start.
                Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), user.MobileDateEulaSigned);
            }
            // The activation pages are gone from the navigation stack, so back cannot return to
            // them.
            Assert.DoesNotContain(Phone.App.MainPage.Navigation.NavigationStack, p => p is ActivationPage || p is TermsOfUsePage || p is SetNewPasswordPage || p is SetSecurityQuestionAndAnswerPage);
        }

        [Fact]
        public void J7OutdatedTermsMustBeAcceptedAtSignIn()
        {
            // A user who signed an older terms version ("4.0") must accept the current one at
            // sign-in.
            var user = ResetUser("terms.update@example.com", u => { u.MobileEulaVersionSigned = "4.0"; u.MobileDateEulaSigned = "2021-05-01T12:00:00.000"; });

            fixture.LogIn("terms.update@example.com");
            Assert.IsType<TermsOfUsePage>(Phone.TopPage);
            // In this forced case the accept button shows. On legal pages opened from login or
            // profile it is absent, as AssertLegalPage checks.
            Assert.True(Phone.TopPage.FindByName<View>("actionButton").IsVisible);
            Phone.Do("tap actionButton");
            if (Phone.TopPage is LocalAuthenticationPage) Phone.Do("tap actionButton");

            Assert.IsType<HomePage>(Phone.TopPage);
            lock (Store.Sync)
            {
                Assert.Equal("5.0", user.MobileEulaVersionSigned);
                Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), user.MobileDateEulaSigned);
            }
        }

        [Theory]
        [InlineData("", "Answer is required.")]
        [InlineData("Shelbyville", "The answer is incorrect.")]
        public void J7SecurityAnswerErrorsKeepTheUserOnTheQuestion(string answer, string error)
        {
            ResetChangePasswordUser();
            fixture.LogIn("change.password@example.com");
            Assert.IsType<VerifySecurityAnswerPage>(Phone.TopPage);
            // The question on the page is the one stored for this user, read through the view
            // model.
            Assert.Equal("What city were you born in?", ((VerifySecurityAnswerPageViewModel)Phone.TopPage.BindingContext).SecurityQuestion);

            // For the empty row nothing is typed, so the answer field stays empty.
            if (answer.Length > 0) Phone.Do("type securityAnswerInput " + answer);
            var screen = Phone.Do("tap actionButton");

            Assert.IsType<VerifySecurityAnswerPage>(Phone.TopPage);
            Assert.Contains($"error \"{error}\"", screen);
            Assert.Equal("Missing or Invalid Information", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");
        }

        [Fact]
        public void J7ForcedPasswordChangeAfterTheSecurityAnswerRejectsAnOldPassword()
        {
            // The reset puts "Autumn2023!" into the history and sets the must-change-password
            // flag.
            var user = ResetChangePasswordUser();
            fixture.LogIn("change.password@example.com");
            Phone.Do("type securityAnswerInput springfield");
            Phone.Do("tap actionButton");
            Assert.IsType<SetNewPasswordPage>(Phone.TopPage);

            EnterNewPassword("Autumn2023!", "actionButton");
            // A password from the history is refused with a dialog, and the page stays open.
            Assert.Equal("You have used this password before. Please choose a different password.", Phone.Dialogs.Single().Message);
            Phone.Do("answer OK");
            Assert.IsType<SetNewPasswordPage>(Phone.TopPage);

            EnterNewPassword("Winter2025!", "actionButton");
            if (Phone.TopPage is LocalAuthenticationPage) Phone.Do("tap actionButton");

            Assert.IsType<HomePage>(Phone.TopPage);
            lock (Store.Sync)
            {
                Assert.Equal("Winter2025!", user.Password);
                // The accepted change also clears the flag, so the next login goes straight
                // through.
                Assert.False(user.MustChangePassword);
            }
        }

        [Fact]
        public void J8TermsAndPrivacyOpenFromLoginAndProfileWithoutAcceptButton()
        {
            fixture.ToLoginPage();
            Phone.Do("tap Terms of Use");
            AssertLegalPage<TermsOfUsePage>();
            Phone.Do("tap Privacy Notice.");
            AssertLegalPage<PrivacyNoticePage>();

            fixture.LogIn();
            Phone.Do("tap profileButton");
            Phone.Do("tap termsOfUseButton");
            // Only file: addresses stay in the view; other links go to the phone's browser.
            Phone.Do("web webView https://www.example.com/legal");
            Assert.Equal("https://www.example.com/legal", Phone.OpenedUris.Last().ToString());
            AssertLegalPage<TermsOfUsePage>();
            Phone.Do("tap privacyPolicyButton");
            AssertLegalPage<PrivacyNoticePage>();
            // After both legal pages close, the profile page they were opened from is on top
            // again.
            Assert.IsType<ProfilePage>(Phone.TopPage);
        }

        [Fact]
        public void J8ALegalPageThatFailsToLoadShowsTheErrorAndCloses()
        {
            fixture.ToLoginPage();
            Phone.Do("tap Terms of Use");
            var web = Phone.TopPage.FindByName<WebView>("webView");

            // A failed navigation to the local terms file, with no source, stands for a page that
            // cannot load.
            Phone.Run(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, "file:///TermsOfUse.html", WebNavigationResult.Failure)));

            Assert.Equal("Error", Phone.Dialogs.Single().Title);
            Phone.Do("answer " + Phone.Dialogs.Single().Buttons[0]);
            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        [Fact]
        public void J52AnOutageBeforeItsBeginCanBeDismissedAndStaysDismissed()
        {
            fixture.ToLoginPage();
            try
            {
                // The outage begins two hours from now, so only the dismissible alert shows.
                SetOutage(TimeSpan.FromHours(2));
                Assert.IsType<OutagePage>(Phone.TopPage);
                var screen = Phone.Screen();
                Assert.Contains("titleLabel: label \"Scheduled Maintenance\"", screen);
                Assert.Contains("Maintenance from ", screen);
                // The "{{...}}" placeholders in the message template have all been filled in.
                Assert.DoesNotContain("{{", screen);

                Phone.Do("tap actionButton");
                Assert.IsType<LoginPage>(Phone.TopPage);
                Phone.Do("sleep");
                // A plain sleep and resume, which does not drop the cached config, does not bring
                // the dismissed alert back.
                Phone.Do("resume");
                Assert.IsType<LoginPage>(Phone.TopPage);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start with no outage and the
                // current build.
                ClearRemoteChanges();
            }
        }

        [Fact]
        public void J52AnOutageUnderwayBlocksLeavingItsPage()
        {
            fixture.ToLoginPage();
            try
            {
                // The outage began 30 minutes ago, so the blocking version of the page shows: no
                // action button, and the view model refuses to navigate.
                SetOutage(TimeSpan.FromMinutes(-30));
                Assert.IsType<OutagePage>(Phone.TopPage);
                var screen = Phone.Screen();
                Assert.Contains("titleLabel: label \"App Unavailable\"", screen);
                Assert.False(Phone.TopPage.FindByName<View>("actionButton").IsVisible);
                Assert.False(((OutagePageViewModel)Phone.TopPage.BindingContext).CanNavigate(null));

                // Back does not leave the page: it closes the app, and the app opens on it again.
                Assert.Contains("the app is closed", Phone.Do("back"));
                // Relaunching opens on the outage page again while the outage lasts.
                Phone.Do("launch");
                Assert.IsType<OutagePage>(Phone.TopPage);
            }
            finally
            {
                ClearRemoteChanges();
                // The page refuses to be left even once the outage is over: the user closes the app and opens it again.
                Phone.Do("back");
                // The app is closed and launched again so that the test ends on the login page.
                Phone.Do("launch");
            }

            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        [Fact]
        public void J53ANewerRemoteBuildForcesTheUpdateUntilTheBuildIsCurrent()
        {
            fixture.ToLoginPage();
            try
            {
                // Sets the remote build for the "host" key one above the running build, which
                // forces the update page.
                var build = int.Parse(fixture.Resolve<IVersionTracking>().CurrentBuild);
                lock (Store.Sync) Store.RemoteConfig["Build"]["host"] = (build + 1).ToString();
                // SetOutage also runs the recheck. Afterwards the update page sits modally above
                // the outage alert.
                SetOutage(TimeSpan.FromHours(2));
                Assert.Equal(new[] { typeof(OutagePage), typeof(ForceUpdatePage) }, Phone.App.MainPage.Navigation.ModalStack.Select(p => p.GetType()));

                // The outage notice under the update page closes when the outage is over; the update page stays.
                lock (Store.Sync) Store.RemoteConfig["Outages"] = new JArray();
                Recheck();
                // With the outages emptied, the recheck closes the alert and only the update page
                // remains.
                Assert.IsType<ForceUpdatePage>(Assert.Single(Phone.App.MainPage.Navigation.ModalStack));

                Phone.Do("tap actionButton");
                // The update button opens the store page address from the remote config.
                Assert.Equal("https://store.example/apps/calvovo", Phone.OpenedUris.Last().ToString());

                // As with the outage, back closes the app and a relaunch opens the update page
                // again.
                Assert.Contains("the app is closed", Phone.Do("back"));
                Phone.Do("launch");
                Assert.IsType<ForceUpdatePage>(Phone.TopPage);
            }
            finally
            {
                ClearRemoteChanges();
            }

            // ClearRemoteChanges sets the remote build to "0", and after its recheck the update
            // page is gone and login is on top.
            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        [Fact]
        public void J54AnalyticsReceivesTheLoginAndNavigationEvents()
        {
            var lines = new List<string>();
            // The list is locked in case AppCenter raises the event on a thread other than the
            // test's.
            void Logged(string line) { lock (lines) lines.Add(line); }
            Microsoft.AppCenter.AppCenterLog.Logged += Logged;
            try
            {
                fixture.LogIn();
                Phone.Do("tap benefitsButton");
            }
            finally
            {
                // The handler is removed even if the login fails, so later tests do not keep
                // adding to a finished list.
                Microsoft.AppCenter.AppCenterLog.Logged -= Logged;
            }

            Assert.Contains("AppCenter event: login {user_identifier=u1001}", lines);
            // The navigation event after login must carry the signed-in user's id, the one the
            // login event reports.
            Assert.Contains(lines, l => l.StartsWith("AppCenter event: navigate {current_key=LoginPageViewModel, navigation_mode=New, success=True, new_key=PrimaryNavigationPage") && l.EndsWith("user_identifier=u1001}"));
            Assert.Contains(lines, l => l.StartsWith("AppCenter event: set_user_property {touch_enabled=False"));
        }

        private void OpenRegisterPage()
        {
            fixture.ToLoginPage();
            Phone.Do("tap registerLabel");
            Assert.IsType<RegisterPage>(Phone.TopPage);
        }

        private void CloseRegisterPage()
        {
            // Taps back only when the register page is still open, because rows that close it
            // leave login on top.
            if (Phone.TopPage is RegisterPage) Phone.Do("tap backButton");
        }

        /// <summary>
        /// Counts the user-update requests the server's middleware has recorded since the fixture
        /// started.
        /// </summary>
        private int UserUpdates() => fixture.Requests.Count(r => r == "PATCH /directory/v1/user");

        private UserRecord ResetUser(string email, Action<UserRecord> reset)
        {
            // The edit takes the store's lock. The record is returned so the test can check it
            // later, again under the lock.
            lock (Store.Sync)
            {
                var user = Store.FindUser(email);
                reset(user);
                return user;
            }
        }

        /// <summary>
        /// A user who must change password, with "Spring2024!" as the current password and
        /// "Autumn2023!" as the only old one.
        /// </summary>
        private UserRecord ResetChangePasswordUser() => ResetUser("change.password@example.com", u =>
        {
            u.Password = "Spring2024!";
            u.PasswordHistory = new List<string> { "Autumn2023!" };
            u.MustChangePassword = true;
        });

        /// <summary>An outage that alerted an hour ago, begins after <paramref name="begin"/> and ends in four hours.</summary>
        private void SetOutage(TimeSpan begin)
        {
            // Times are set relative to UTC now. With a begin of -30 minutes the outage is
            // underway; with +2 hours it has only alerted.
            var now = DateTime.UtcNow;
            lock (Store.Sync)
            {
                // The message template keeps "{{...}}" placeholders that the app fills with the
                // begin and end times.
                Store.RemoteConfig["Outages"] = new JArray(new JObject
                {
                    ["AlertAfterDateTime"] = now.AddHours(-1),
                    ["BeginDateTime"] = now.Add(begin),
                    ["EndDateTime"] = now.AddHours(4),
                    ["Messages"] = new JArray(new JObject
                    {
                        ["Language"] = "en-US",
                        ["Alert"] = "Maintenance from {{beginDateTime}} to {{endDateTime}}.",
                        ["Blocked"] = "We are down until {{endDateTime}}."
                    })
                });
            }
            Recheck();
        }

        private void ClearRemoteChanges()
        {
            lock (Store.Sync)
            {
                Store.RemoteConfig["Outages"] = new JArray();
                // Build "0" sits below the running build, so no update is forced.
                Store.RemoteConfig["Build"]["host"] = "0";
            }
            Recheck();
        }

        /// <summary>The app checks the remote config on resume; the cached copy is dropped, as when it expires.</summary>
        private void Recheck()
        {
            // Removes the cached remote config through Phone.Run, so the resume that follows
            // fetches the edited copy from the server.
            Phone.Run(() => fixture.Resolve<ISimpleStorage>().RemoveValueAsync("RemoteConfig"));
            Phone.Do("sleep");
            Phone.Do("resume");
        }

        private void AssertLegalPage<TPage>() where TPage : Page
        {
            Assert.IsType<TPage>(Phone.TopPage);
            // Legal pages show HTML in the web view and have no accept button. Back then closes
            // the page, so the next step starts from the page that opened it.
            Assert.Contains("webView: web view (html)", Phone.Screen());
            Assert.DoesNotContain("actionButton", Phone.Screen());
            Phone.Do("tap backButton");
        }
    }
}
