// Stand-in for Plugin.VersionTracking: the app's version and build, with the versions seen kept in a file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Plugin.VersionTracking.Abstractions;

namespace Plugin.VersionTracking.Abstractions
{
    public interface IVersionTracking
    {
        string CurrentVersion { get; }

        string CurrentBuild { get; }

        void Track();
    }
}

namespace Plugin.VersionTracking
{
    public static class CrossVersionTracking
    {
        static readonly Lazy<IVersionTracking> implementation = new Lazy<IVersionTracking>(() => new VersionTrackingImplementation());

        public static IVersionTracking Current => implementation.Value;
    }

    public class VersionTrackingImplementation : IVersionTracking
    {
        static readonly Version version = (Assembly.GetEntryAssembly() ?? typeof(VersionTrackingImplementation).Assembly).GetName().Version;

        /// <summary>Folder of the record file; set by the host before Track().</summary>
        public string Folder { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        public string RecordPath => Path.Combine(Folder, "versiontracking.txt");

        public string CurrentVersion => $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";

        public string CurrentBuild => Math.Max(version.Revision, 0).ToString();

        /// <summary>Records this launch's version and build (one "version build" line per pair seen).</summary>
        public void Track()
        {
            var entry = $"{CurrentVersion} {CurrentBuild}";
            var seen = File.Exists(RecordPath) ? File.ReadAllLines(RecordPath) : new string[0];
            if (seen.Contains(entry))
                return;

            Directory.CreateDirectory(Folder);
            File.AppendAllLines(RecordPath, new[] { entry });
        }
    }
}
