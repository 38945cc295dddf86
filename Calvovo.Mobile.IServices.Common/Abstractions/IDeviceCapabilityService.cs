using Plugin.Fingerprint.Abstractions;
using System.Threading.Tasks;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// Determines device features (i.e. if it can make a phone call)
    /// </summary>
    public interface IDeviceCapabilityService
    {
        /// <summary>
        /// Face and touch each have their own check and attempt methods, and both return the
        /// Plugin.Fingerprint result type.
        /// </summary>
        Task<FingerprintAuthenticationResult> AttemptFaceAuthentication(string reason);

        Task<FingerprintAuthenticationResult> AttemptTouchAuthentication(string reason);

        Task<bool> CanDoFaceAuthentication();

        Task<bool> CanDoTouchAuthentication();

        bool CanMakePhoneCalls();

        /// <summary>
        /// Opens the settings page to the Notifications page
        /// for the user to enable notifications
        /// </summary>
        void OpenNotifications();

        void RequestAuthorizationForNotifications();
    }
}
