/*
 * Wraps an analytics service so that events, navigation steps and validation failures are reported
 * as a name plus string key/value pairs. TrackNavigation and TrackValidationFailure each build
 * their own pairs and hand them to TrackEvent. TrackEvent can append claim details before
 * forwarding everything to the underlying service's TrackEvent. Any exception thrown while
 * building or sending is passed to TrackException instead of being rethrown to the caller.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.Extensions
{
    internal static class AnalyticsServiceExtensions
    {
        /// <summary>
        /// The seven claim pairs are appended after the caller's pairs, so a navigation event with
        /// four pairs and a claim context sends eleven.
        /// </summary>
        public static void TrackEvent(this IAnalyticsService analyticsService, string name, ClaimContext claimContext = null, params Tuple<string, string>[] properties)
        {
            try
            {
                // Always send something with the request; keep in mind different server implementations have different behavior
                properties ??= new Tuple<string, string>[0];

                // Inject ClaimContext details if given
                if (claimContext != null)
                {
                    // Product details
                    properties = properties.Concat(new[]
                    {
                        Tuple.Create("main_status", claimContext.MainStatus),
                        Tuple.Create("product_code", claimContext.ProductCode),
                        Tuple.Create("product_description", claimContext.ProductDescription),
                        Tuple.Create("product_second_description", claimContext.ProductSecondDescription),
                        Tuple.Create("product_type", claimContext.ProductType),
                        Tuple.Create("task_id", claimContext.TaskIdentifier),
                        Tuple.Create("task_type_id", claimContext.TaskTypeID)
                    }).ToArray();
                }

                analyticsService.TrackEvent(name, properties);
            }
            catch (Exception ex)
            {
                // Failures here are reported to the same service rather than rethrown, so a broken
                // analytics call does not interrupt the calling flow.
                analyticsService.TrackException(ex);
            }
        }

        public static void TrackNavigation(this IAnalyticsService analyticsService, string currentKey, string newKey = "", ClaimContext claimContext = null, NavigationMode navigationMode = NavigationMode.New, bool result = true)
        {
            // Mode and success are sent as the enum and bool ToString text, for example "Back" and
            // "False".
            var properties = new[]
            {
                Tuple.Create("current_key", currentKey),
                Tuple.Create("navigation_mode", navigationMode.ToString()),
                Tuple.Create("success", result.ToString())
            };

            // The new key is added only when a non-empty one is passed; the default empty string
            // leaves it out.
            if (!newKey.Equals(string.Empty))
            {
                properties = properties.Concat(new[]
                {
                    Tuple.Create("new_key", newKey)
                }).ToArray();
            }

            analyticsService.TrackEvent("navigate", claimContext, properties);
        }

        public static void TrackValidationFailure(this IAnalyticsService analyticsService, BaseValidatableModel validatableModel)
        {
            const string modelPropertyKey = "model_property_name";

            // ModelName is always included
            var properties = new List<Tuple<string, string>>
            {
                Tuple.Create("model_name", validatableModel.ModelName)
            };

            // Analyze all properties for values with errors
            foreach (var property in validatableModel.FullPropertyList)
            {
                // Null entries and properties whose Error is empty or whitespace are skipped, so
                // only failing properties are reported.
                if (!string.IsNullOrWhiteSpace(property?.Error))
                {
                    var propertyName = property.PropertyName;

                    // Fall back to dynamic key if nothing is provided
                    if (string.IsNullOrWhiteSpace(propertyName))
                    {
                        // The suffix counts the pairs already collected, including model_name, so
                        // if the first failing property has no name it becomes
                        // model_property_name_2.
                        propertyName = $"{modelPropertyKey}_{properties.Count + 1}";
                    }

                    properties.Add(Tuple.Create(propertyName, property.Error));
                }
            }

            analyticsService.TrackEvent("validation_failure", null, properties.ToArray());
        }
    }
}
