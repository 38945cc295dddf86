/*
 * Shared key names for persisted application properties such as prompts already shown, the device
 * token, the environment and the cached remote config. Each constant's string equals its own
 * identifier.
 */
namespace Calvovo.Mobile.IServices.Common.Constants
{
	public static class ApplicationPropertyKeys
	{
		public const string AcceptedEmployerCustomSplashDate = "AcceptedEmployerCustomSplashDate";
		public const string AskedToEnableIOSNotifications = "AskedToEnableIOSNotifications";
		public const string AskedToEnableTouchLogin = "AskedToEnableTouchLogin";
		public const string DeviceToken = "DeviceToken";
		public const string EnableFingerprintLogin = "EnableFingerprintLogin";
		public const string Environment = "Environment";
		public const string FinishedFirstWelcomeTutorial = "FinishedFirstWelcomeTutorial";
		public const string RemoteConfig = "RemoteConfig";
	}
}
