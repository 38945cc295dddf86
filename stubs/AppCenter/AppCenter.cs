// Stand-in for Microsoft.AppCenter (AppCenter.Start, Analytics.TrackEvent, Crashes.TrackError): calls go to a log sink.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Unlike the real SDK, appSecret is ignored and nothing starts or is sent; Start and the
        /// track calls below only write a log line.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            AppCenterLog.Write($"AppCenter started: {string.Join(", ", services.Select(s => s.Name))}");
        }
    }

    /// <summary>Where the calls go: a line on standard error, and the Logged event for the host or tests.</summary>
    public static class AppCenterLog
    {
        public static event Action<string> Logged;

        internal static void Write(string line)
        {
            Console.Error.WriteLine(line);
            Logged?.Invoke(line);
        }

        internal static string Format(IDictionary<string, string> properties) =>
            properties == null ? string.Empty : " {" + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}")) + "}";
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            AppCenterLog.Write($"AppCenter event: {name}{AppCenterLog.Format(properties)}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties)
        {
            AppCenterLog.Write($"AppCenter error: {exception?.GetType().Name}: {exception?.Message}{AppCenterLog.Format(properties)}");
        }
    }
}
