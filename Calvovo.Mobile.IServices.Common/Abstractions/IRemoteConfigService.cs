using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// Reads remote settings, store links and outages. Methods with an optional config use the
    /// given object when one is passed.
    /// </summary>
    public interface IRemoteConfigService
    {
		/// <summary>
		/// Returns all the application properties stored in the remote config json file
    	/// </summary>
    	/// <returns>the remote config</returns>
        Task<RemoteConfig> GetRemoteConfigAsync();

		/// <summary>
		/// Returns the value of an application property using the given key
		/// </summary>
		/// <param name="key">the application property's key</param>
		/// <returns>the value of the application property or <see langword="null"/></returns>
        Task<string> GetPropertyValueAsync(string key);

		/// <summary>
		/// Returns the value of an application property using the given key
		/// using the local cached version of the config json
		/// </summary>
		/// <param name="key">the application ropperty's key</param>
		/// <returns>the value of the application prpoerty or <see langword="null"/></returns>
        string GetPropertyValueFromLocalCache(string key);

		/// <summary>
		/// Gets the file's name explicitly stored for the given platform and version
		/// hash stored in the config file using the given current version. 
		/// Looks for the most compatible version. If that version is different then the app's current 
		/// version, it prompts the user to update (via <see cref="Constants.Resources.Text_OutdatedVersion"/>). 
		/// If that version matches the app's current version, no prompt is sent.
		/// If no version could be found for the <paramref name="runtimePlatform"/>,
		/// it attempts to get the value using "Global"
		/// </summary>
		/// <param name="runtimePlatform">the current runtime plaform (i.e. UWP, iOS)</param>
		/// <param name="currentVersion">the building of the current application version (i.e. 5.4.1108222)</param>
		/// <param name="currentBuild">the emulated or physical device the app is running on</param>
		/// <param name="config">a configuration object to retrieve</param>
		/// <returns>the URI, as a string, to the store for the given platform, or <see langword="null"/></returns>
		Task<string> GetStoreUriAsync(string runtimePlatform, string currentVersion, string currentBuild, RemoteConfig config = null);

        /// <summary>
        /// Returns an active outage for the client if one exists, otherwise null
        /// </summary>
        /// <param name="config">a configuration object to use</param>
        Task<Outage> GetActiveOutageAsync(RemoteConfig config = null);

        /// <summary>
        /// Sets the dismissed flag for the <paramref name="outage" /> in the remote config cache
        /// </summary>
        Task SetDismissedInCacheAsync(Outage outage);

        /// <summary>
        /// Sets the dismissed flag for the <paramref name="original" /> from the matching outage in <paramref name="reference" />
        /// </summary>
        Outage SetDismissedFromReference(Outage original, List<Outage> reference);

        /// <summary>
        /// Takes a whole RemoteConfig object, while the other setters here act on a single outage.
        /// </summary>
        Task SetRemoteConfigAppProperty(RemoteConfig config);
    }
}
