/*
 * Reports and uses device capabilities on Android. Biometric checks go to the fingerprint plugin,
 * and face authentication is always reported unavailable. Phone-call detection and opening
 * notification settings use the activity tracked by the current-activity plugin.
 */
using System;
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.IServices.Common.Android.Services
{
    public class DeviceCapabilityService : IDeviceCapabilityService
    {
        /// <summary>
        /// Read again on every use, so callers need a current activity. With none,
        /// CanMakePhoneCalls returns false and OpenNotifications throws.
        /// </summary>
        private Context CurrentContext => CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Returns an already completed NotAvailable result without prompting the user.
        /// </summary>
        public Task<FingerprintAuthenticationResult> AttemptFaceAuthentication(string reason)
        {
            return Task.FromResult(new FingerprintAuthenticationResult() 
            { 
                Status = FingerprintAuthenticationResultStatus.NotAvailable, 
                ErrorMessage = "No face authentication available"
            });
        }

        public async Task<FingerprintAuthenticationResult> AttemptTouchAuthentication(string reason)
        {
            FingerprintAuthenticationResult result = await CrossFingerprint.Current.AuthenticateAsync(reason);
            return result;
        }

        public Task<bool> CanDoFaceAuthentication()
        {
            return Task.FromResult(false);
        }

        public async Task<bool> CanDoTouchAuthentication()
        {
            bool result = await CrossFingerprint.Current.IsAvailableAsync(false);
            return result;
        }

        public bool CanMakePhoneCalls()
        {
            try
            {
                // First test: some installed app can handle an ACTION_CALL intent.
                Intent intent = new Intent(Intent.ActionCall);
                var component = intent.ResolveActivity(CurrentContext.PackageManager);

                if (component != null)
                {
                    return true;
                }

                // Fallback: any system feature whose lowercased name contains "telephon", such as
                // android.hardware.telephony, counts as call support.
                var features = CurrentContext.PackageManager.GetSystemAvailableFeatures();

                foreach (var feature in features)
                {
                    if (feature?.Name?.ToLower().Contains("telephon") == true)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while querying the package manager, including a missing activity,
                // yields false.
                return false;
            }

            return false;
        }

        public void OpenNotifications()
        {
            // Opens the system screen for notification listener access, not the app's own
            // notification settings.
            CurrentContext.StartActivity(new Intent("android.settings.ACTION_NOTIFICATION_LISTENER_SETTINGS"));
        }

        public void RequestAuthorizationForNotifications()
        {
        }
    }
}
