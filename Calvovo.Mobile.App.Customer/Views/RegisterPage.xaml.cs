/*
 * Shows a remote registration form in a web view and injects JavaScript after each successful
 * load, chosen by matching segments in the upper-cased URL. Confirmation pages get a style that
 * hides the site header and footer and, on Android, a rewired login button. Registration pages get
 * the same style plus input-type and numeric-pattern changes, and on Android a keyboard-scrolling
 * script as well. All the scripts are built once in the constructor, and the web view fades in
 * when it is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Matched against the upper-cased URL, so these constants must be upper case.
        /// </summary>
        public const string ConfirmationSegment = "CONFIRMATION";
        public const string RegistrationSegment = "SELFREG_CLAIMANT";
        public const string LoginSegment = "_FWLOGIN";

        private readonly string jsAddStyleToHead;
        private readonly string jsConfirm;
        private readonly string jsRegister;

        #region Constructors

        public RegisterPage()
        {
            InitializeComponent();

            // Gives the submit button a 240px bottom margin so the page can scroll it above the
            // on-screen keyboard.
            string keyboardStrip = @"document.getElementById('_ctl0_formPlaceHolder_SubmitButton').style.margin = '0px 0px 240px 0px';";

            // On Android only: when a text input gains focus, the body scrolls so that the field
            // sits near the middle of the window, offset by 70. The doubled braces are escapes
            // required by the interpolated string.
            string keyboardOffsetScript =
                Device.RuntimePlatform != Device.Android
                    ? String.Empty
                    : $@"(function() {{
                    {keyboardStrip}
                    var elements = document.querySelectorAll('.form-textbox, .input10Char'); 
                    Array.prototype.forEach.call(elements, function(el, i) {{ 
                      el.addEventListener('focus', function() {{ 
                        document.body.scrollTop = el.getBoundingClientRect().top + document.body.scrollTop - window.innerHeight / 2 + 70;
                      }}); 
                    }});
                   }})();";

            //Turns off header and footer of fwebsite
            jsAddStyleToHead =
                @"(function() {
                  var s = document.createElement('style');
                  s.innerText = 'header, footer { display: none; }';
                  document.getElementsByTagName('head')[0].appendChild(s);
                  return true;
                })();";

            // Changing the type to 'button' stops the login button from submitting the form; its
            // click goes straight to the login path instead.
            jsConfirm =
                @"(function() { 
                    var loginButton = document.getElementById('_ctl0_formPlaceHolder_LoginButton');
                    loginButton.type = 'button';
                    loginButton.onclick = function() { window.location.href='/_fwLogin/fw_default.aspx' };
                    return true;
                  })();";

			// Email fields get type 'email' and numeric fields the pattern '[0-9]*'. The try/catch
			// swallows an error from a missing element, which also skips the statements after it.
			// Replace is used instead of string.Format because the script's own braces would be
			// read as format items.
			jsRegister = @"try {
                   document.getElementById('_ctl0_formPlaceHolder_ClaimantSelfRegInfoControl_EmailAddressTextBox').type = 'email';
                   document.getElementById('_ctl0_formPlaceHolder_ClaimantSelfRegInfoControl_ReEnterEmailAddress').type = 'email';
                   document.getElementById('_ctl0_formPlaceHolder_ClaimantSelfRegInfoControl_SSNControl_txtSSN').pattern = '[0-9]*';
                   document.getElementById('_ctl0_formPlaceHolder_ClaimantSelfRegInfoControl_ReEnterSSNControl_txtSSN').pattern = '[0-9]*';
                   document.getElementById('_ctl0_formPlaceHolder_ClaimantSelfRegInfoControl_BirthDateControl_txtDate').pattern = '[0-9]*';
                   document.getElementById('_ctl0_formPlaceHolder_ClaimantSelfRegInfoControl_PhoneNumberControl_txtPhone').pattern = '[0-9]*';
                   {0}
                  } catch (e) { }".Replace("{0}", keyboardOffsetScript);


            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);

            // Webviews are transparant on Android until loaded
            CrossDisplay.AddSafeAreaPadding(webViewGrid, false, false, false, true); // Bottom
            // PropertyChanging fires before the new value is set, so a still-hidden view here is
            // about to be shown; it starts transparent and fades in over 750 ms.
            webView.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName.Equals(IsVisibleProperty.PropertyName))
                {
                    if (!webView.IsVisible)
                    {
                        webView.Opacity = 0;
                        webView.FadeTo(1, 750, Easing.SinIn);
                    }
                }
            };
        }

        #endregion
		
		/// <summary>
		/// Failed loads and senders that are not ExtendedWebView2 are ignored. The confirmation
		/// check runs first, so a URL matching both segments gets only the confirmation scripts.
		/// </summary>
		private async void ExtendedWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            var wv = sender as ExtendedWebView2;

            if (wv != null && e.Result == WebNavigationResult.Success)
            {
                if (e.Url.ToUpperInvariant().Contains(ConfirmationSegment))
                {
                    await wv.EvaluateJavascript(jsAddStyleToHead);
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        await wv.EvaluateJavascript(jsConfirm); // login button is originally disabled on android
                    }
                }
                else if (e.Url.ToUpperInvariant().Contains(RegistrationSegment))
                {
                    // Joined into one string so that both scripts run in a single evaluation.
                    await wv.EvaluateJavascript(jsAddStyleToHead + jsRegister);
                }
            }
        }
    }
}
