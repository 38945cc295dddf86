/*
 * Decides whether to show a communication-preference prompt and which page to navigate to. Two
 * remote config flags, read from the local cache, switch the paperless and text-preference checks
 * on. Each enabled check asks the data service, and answers found set are remembered as per-user
 * local values, so later runs skip the remote call. ShouldDisplayInterrupter combines the two
 * outcomes into a page name and navigation parameters.
 */
using Prism.Navigation;
using System;
using System.Net;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class PreferencesInterrupterHelper
    {
        readonly IAppDataService dataService;
        readonly IAppRemoteConfigService remoteConfig;

        public PreferencesInterrupterHelper(IAppDataService dataService, IAppRemoteConfigService remoteConfig)
        {
            // A null dependency throws ArgumentException at construction.
            this.dataService = dataService ?? throw new ArgumentException($"{nameof(dataService)} can't be null!", nameof(dataService));
            this.remoteConfig = remoteConfig ?? throw new ArgumentException($"{nameof(remoteConfig)} can't be null!", nameof(remoteConfig));
        }

        /// <summary>
        /// Returns a null path when no prompt is needed; the parameters object is never null. Both
        /// preferences unset gives the communication page with its text section shown. Paperless
        /// alone gives the same page with HideTextPreferenceSection set, and text alone gives the
        /// text page.
        /// </summary>
        public async Task<Tuple<string, NavigationParameters>> ShouldDisplayInterrupter()
        {
            string path = null;
            var parameters = new NavigationParameters();

            var shouldNavigateToPaperless = false;
            var shouldNavigateToTextPreferenceOption = false;

            var paperlessFlagValue = remoteConfig.GetPropertyValueFromLocalCache("enablePaperlessInterrupter");
            var textPreferenceFlagValue = remoteConfig.GetPropertyValueFromLocalCache("enableTextPreferenceInterrupter");

            // A missing flag reads as null and leaves the check off; the value is compared with
            // True case-insensitively.
            if (paperlessFlagValue?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) == true)
            {
                shouldNavigateToPaperless = !await IsBenefitCorrespondencePreferenceSet();
            }

            if (textPreferenceFlagValue?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) == true)
            {
                shouldNavigateToTextPreferenceOption = !await IsTextPreferenceSet();
            }

            if (shouldNavigateToPaperless && shouldNavigateToTextPreferenceOption)
            {
                path = "CommunicationPreferencesInterrupterPage";
            }
            else if (shouldNavigateToPaperless)
            {
                parameters.Add("HideTextPreferenceSection", true);
                path = "CommunicationPreferencesInterrupterPage";
            }
            else if (shouldNavigateToTextPreferenceOption)
            {
                path = "TextPreferenceInterrupterPage";
            }

            return Tuple.Create(path, parameters);
        }

        /// <summary>
        /// Returns false as soon as either preference is known to be unset. A response that is not
        /// a success stores no marker and does not stop the method, so it can end in true while the
        /// service is asked again on the next call.
        /// </summary>
        private async Task<bool> IsBenefitCorrespondencePreferenceSet()
        {
            var isW2Set = await dataService.GetLocalValueForUser("BenefitCorrespondencePreferenceSetW2");
            // Any stored value counts as set; only a missing value triggers the remote call.
            if (isW2Set == null)
            {
                var hrW2 = await dataService.GetW2CorrespondencePreference();
                var decW2 = hrW2.ConvertToDerivedResponseCode<string>();
                if (decW2.Equals("Success"))
                {
                    // On a success code of 0 or 3, the method reports not set. With any other
                    // successful code the W2 marker is stored; checking then continues with the
                    // pay stub preference.
                    if ((hrW2.Content?.Equals("0") ?? false)
                        || (hrW2.Content?.Equals("3") ?? false))
                    {
                        return false;
                    }
                    else
                    {
                        await dataService.SetLocalValueForUser("BenefitCorrespondencePreferenceSetW2", bool.TrueString);
                    }
                }
            }

            var isPayStubsSet = await dataService.GetLocalValueForUser("BenefitCorrespondencePreferenceSet");
            if (isPayStubsSet == null)
            {
                var payStubsHr = await dataService.GetCorrespondencePreference();
                var payStubsDec = payStubsHr.ConvertToDerivedResponseCode<string>();
                if (payStubsDec.Equals("Success"))
                {
                    // Only these two success codes mark the pay stub preference as set; any other
                    // successful code reports it unset.
                    if ((payStubsHr.Content?.Equals("8449") ?? false)
                        || (payStubsHr.Content?.Equals("8450") ?? false))
                    {
                        await dataService.SetLocalValueForUser("BenefitCorrespondencePreferenceSet", bool.TrueString);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private async Task<bool> IsTextPreferenceSet()
        {
            var textPref = await dataService.GetLocalValueForUser("TextPrefSet");
            if (textPref == null)
            {
                var preferences = await dataService.CommunicationPreferences();

                // NotFound means no preferences exist and OK stores the marker. Any other status
                // returns true without storing a marker, so the service is asked again next time.
                if (preferences.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }
                else if (preferences.StatusCode == HttpStatusCode.OK)
                {
                    await dataService.SetLocalValueForUser("TextPrefSet", bool.TrueString);
                }
            }

            return true;
        }
    }
}
