/*
 * Serves a remote configuration that is cached as JSON in simple storage under the "RemoteConfig"
 * key, and fetches a fresh copy from the data service only after the cached copy's expiry time has
 * passed. GetRemoteConfigAsync is the central path: the outage, property and store-URI lookups
 * call it whenever no config is passed in. Outage dismissal dates are kept only in the cached
 * copy, so each fetch copies them onto matching outages in the fetched config, and
 * SetDismissedInCacheAsync writes a new dismissal back to storage. The cache lifetime comes from
 * the environment configuration's CacheExpireSeconds entry.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Services
{
        public class RemoteConfigService : IRemoteConfigService
        {
            private readonly IEnvironmentConfiguration configuration;
            private readonly IDataService dataService;
            private readonly ISimpleStorage simpleStorage;

            public RemoteConfigService(IDataService dataService,
                IEnvironmentConfiguration configuration,
                ISimpleStorage simpleStorage)
            {
                this.dataService = dataService;
                this.configuration = configuration;
                this.simpleStorage = simpleStorage;
            }

            public static class ConfigurationKeys
            {
                public const string CacheExpireSeconds = "CacheExpireSeconds";
            }

            /// <summary>
            /// This is parsed again on every read, and int.Parse throws if the configured value is
            /// not an integer.
            /// </summary>
            public int CacheExpireSeconds => int.Parse(configuration[ConfigurationKeys.CacheExpireSeconds]);

            public async Task<Outage> GetActiveOutageAsync(RemoteConfig config = null)
            {
                config = config ?? await GetRemoteConfigAsync();
                if (config.Outages == null)
                {
                    return null;
                }

                // The local time is kept so that a dismissal can be compared against today's local
                // date, while the alert, begin and end times are compared against UTC.
                var date = DateTime.Now;
                var now = date.ToUniversalTime();
                foreach (var outage in config.Outages)
                {
                    // This returns the first outage in list order that is inside its alert window
                    // and either was never dismissed, was dismissed before today, or has already
                    // begun. For example, with alerting from 08:00, a begin time of 12:00 and a
                    // dismissal at 09:00 today, the outage is hidden at 10:00 but returned again
                    // at 12:30.
                    if (outage.AlertAfterDateTime < now
                    && outage.EndDateTime > now
                    && (outage.Dismissed == DateTime.MinValue
                       || outage.Dismissed < date.Date
                       || outage.BeginDateTime < now))
                    {
                        return outage;
                    }
                }
                return null;
            }

            /// <summary>
            /// When consuming certain properties from the configuration, utilize this
            /// method so that in the event of a failed call, you still have a previously
            /// cached response if available.  Finally, if no cached response is available
            /// this method returns null;  In this circumstance, it is advised to use
            /// XF.Material.Forms.UI.Dialogs.Configurations.MaterialColorConfiguration when
            /// applying base material theme, for example.  Also in this case, certain features may
            /// need to be hidden until the remote configuration is successfully retreived
            /// once.
            /// </summary>
            /// <returns>Full remote configuration or null.</returns>
            public async Task<RemoteConfig> GetRemoteConfigAsync()
            {
                RemoteConfig config = null;

                // When nothing is cached, an empty config stands in, so the fallback return below
                // never yields null.
                var cachedConfig = GetCachedConfig() ?? new RemoteConfig();

                // The cached outages are captured before the config is replaced, so that their
                // dismissal dates can be carried over to the fetched copy.
                var cachedOutages = cachedConfig.Outages ?? new List<Outage>();
                if (cachedConfig.CacheExpires > DateTime.Now)
                {
                    config = cachedConfig;
                }

                if (config == null)
                {
                    var response = await dataService.GetRemoteConfigAsync();
                    config = response.Content;
                    // A fetch with no content falls back to the stale or empty copy without
                    // setting a new expiry, so the next call tries the fetch again.
                    if (config == null)
                    {
                        return cachedConfig;
                    }

                    // Outages that were dismissed in the cache keep their Dismissed date. A null
                    // Outages list stays null.
                    config.Outages = config.Outages?.Select((o) => SetDismissedFromReference(o, cachedOutages)).ToList();

                    // For example, a CacheExpireSeconds value of 3600 keeps this copy in use for
                    // one hour.
                    config.CacheExpires = DateTime.Now.AddSeconds(CacheExpireSeconds);

                    await SetRemoteConfigAppProperty(config);
                }

                return config;
            }

            public async Task<string> GetPropertyValueAsync(string key)
            {
                var config = await GetRemoteConfigAsync();
                return config?.Properties.GetValueOrDefaultExtension(key);
            }

            /// <summary>
            /// This reads only local storage and never makes a network call. It returns null when
            /// nothing has been cached yet.
            /// </summary>
            public string GetPropertyValueFromLocalCache(string key)
            {
                var config = GetCachedConfig();
                if (config == null)
                {
                    return null;
                }

                var value = config.Properties.GetValueOrDefaultExtension(key);
                return value;
            }

            public async Task<string> GetStoreUriAsync(string runtimePlatform, string currentVersion, string currentBuild, RemoteConfig config = null)
            {
                config = config ?? await GetRemoteConfigAsync();
                var uri = config.StoreUri.GetValueOrDefaultExtension(runtimePlatform.ToLower());
                var remoteBuild = config.Build.GetValueOrDefaultExtension(runtimePlatform.ToLower());
                int build;
                int currentBuildInt;
                // The store URI is returned only when both builds parse and the local build is
                // lower than the remote one. For example, "41" against "42" returns the URI, and
                // "42" against "42" returns null.
                if (int.TryParse(currentBuild, out currentBuildInt) && int.TryParse(remoteBuild, out build)
                    && (currentBuildInt < build))
                {
                    return uri;
                }

                return null;
            }

            /// <summary>
            /// The original outage is changed in place. When several reference outages equal it,
            /// the last match wins.
            /// </summary>
            public Outage SetDismissedFromReference(Outage original, List<Outage> reference)
            {
                foreach (var o in reference)
                {
                    if (o.Equals(original))
                    {
                        original.Dismissed = o.Dismissed;
                    }
                }

                return original;
            }

            /// <summary>
            /// Set the dismissal date in the locally cached configuration
            /// </summary>
            /// <param name="outage">Active outage to be dismissed</param>
            public async Task SetDismissedInCacheAsync(Outage outage)
            {
                var config = GetCachedConfig();

                // Only the outage that equals the given one takes its Dismissed date; every other
                // outage is left unchanged.
                config.Outages = config.Outages.Select(
                    (o) => SetDismissedFromReference(
                        o,
                        new List<Outage> { outage }))
                        .ToList();

                await SetRemoteConfigAppProperty(config);
            }


            public async Task SetRemoteConfigAppProperty(RemoteConfig config)
            {
                var json = JsonConvert.SerializeObject(config);
                await this.simpleStorage.SetValueAsync("RemoteConfig", json);
            }

            private RemoteConfig GetCachedConfig()
            {
                // Json.NET returns null for an empty string, so a missing entry yields a null
                // config instead of throwing.
                var json = this.simpleStorage.GetValue("RemoteConfig") ?? string.Empty;
                var config = JsonConvert.DeserializeObject<RemoteConfig>(json);
                return config;
            }

        }
}
