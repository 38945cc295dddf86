/*
 * Decides which page comes next during sign-in from flags set by the caller: account activation
 * takes precedence over accepting terms of use, which takes precedence over changing the password.
 * Each call to NextNavigationInfo takes the current page key and returns the next page key with
 * navigation parameters that carry this same helper. Every page in the flow therefore reads and
 * updates one shared instance, including ActivationUpdateObject. Reaching the primary page marks
 * sign-in complete, and every other key returned is recorded once in ReturnedKeys.
 */
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    class SignInNavigationHelper
    {
        public const string SignInNavigationHelperKey = "SignInNavigationHelperKey";

        /// <summary>
        /// Keeps keys in first-visit order and skips duplicates.
        /// </summary>
        readonly List<string> returnedKeys = new List<string>();

        /// <summary>
        /// A single UserUpdate is created per helper and shared by every page that receives the
        /// helper.
        /// </summary>
        public UserUpdate ActivationUpdateObject { get; } = new UserUpdate();

        public bool IsSignInComplete { get; private set; }

        public bool MustAcceptTermsOfUse { get; set; }

        public bool MustActivateAccount { get; set; }

        public bool MustChangePassword { get; set; }

        public List<string> ReturnedKeys { get { return returnedKeys; } }

        public string SecurityQuestion { get; set; }

        // The following are pages that can be navigated to during the sign in process, and where they are navigated from:
        // ActivationPage: LoginPage
        // SetNewPasswordPage: TermsOfUsePage, VerifySecurityAnswerPage
        // SetSecurityQuestionAndAnswerPage: SetNewPasswordPage
        // TermsOfUsePage: LoginPage, ActivationPage
        // VerifySecurityAnswerPage: TermsOfUsePage, LoginPage
        public Tuple<string, NavigationParameters> NextNavigationInfo(string currentNavigationKey)
        {
            // This is the default target. Any unlisted page key, the final page of a flow, or no
            // flag set at all leads here and completes sign-in.
            string nextNavigationKey = "PrimaryNavigationPage";
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { SignInNavigationHelperKey, this }
            };

            // Flags are checked in this order and only the first true one drives the flow.
            // MustChangePassword is therefore ignored during activation, whose path always
            // includes SetNewPasswordPage.
            if (MustActivateAccount)
            {
                switch (currentNavigationKey)
                {
                    case "LoginPage":
                        {
                            nextNavigationKey = "ActivationPage";
                            break;
                        }
                    case "ActivationPage":
                        {
                            nextNavigationKey = "TermsOfUsePage";
                            // Tells the terms page to offer acceptance. Only the two steps that
                            // lead into TermsOfUsePage add this parameter.
                            navigationParameters.Add("showAcceptButton", true);

                            break;
                        }
                    case "TermsOfUsePage":
                        {
                            nextNavigationKey = "SetNewPasswordPage";

                            break;
                        }
                    case "SetNewPasswordPage":
                        {
                            nextNavigationKey = "SetSecurityQuestionAndAnswerPage";

                            break;
                        }
                    case "SetSecurityQuestionAndAnswerPage":
                        {
                            // Navigation ends.

                            break;
                        }
                }
            }
            else if (MustAcceptTermsOfUse)
            {
                switch (currentNavigationKey)
                {
                    case "LoginPage":
                        {
                            nextNavigationKey = "TermsOfUsePage";
                            navigationParameters.Add("showAcceptButton", true);

                            break;
                        }
                    case "TermsOfUsePage":
                        {
                            // With both the terms and password flags set, the path is LoginPage,
                            // TermsOfUsePage, VerifySecurityAnswerPage, SetNewPasswordPage, then
                            // PrimaryNavigationPage.
                            nextNavigationKey = MustChangePassword ? "VerifySecurityAnswerPage" : "PrimaryNavigationPage";

                            break;
                        }
                    case "VerifySecurityAnswerPage":
                        {
                            nextNavigationKey = "SetNewPasswordPage";

                            break;
                        }
                    case "SetNewPasswordPage":
                        {
                            // Navigation ends.

                            break;
                        }
                }
            }
            else if (MustChangePassword)
            {
                switch (currentNavigationKey)
                {
                    case "LoginPage":
                        {
                            nextNavigationKey = "VerifySecurityAnswerPage";

                            break;
                        }
                    case "VerifySecurityAnswerPage":
                        {
                            nextNavigationKey = "SetNewPasswordPage";

                            break;
                        }
                    case "SetNewPasswordPage":
                        {
                            // Navigation ends.

                            break;
                        }
                }
            }

            // Once IsSignInComplete is true it stays true for this instance, since nothing here
            // sets it back.
            if (nextNavigationKey.Equals("PrimaryNavigationPage"))
            {
                IsSignInComplete = true;
            }
            else if (!returnedKeys.Contains(nextNavigationKey))
            {
                returnedKeys.Add(nextNavigationKey);
            }

            return new Tuple<string, NavigationParameters>(nextNavigationKey, navigationParameters);
        }
    }
}
