// Stand-in for Xamarin.Essentials: the phone's photo gallery, document picker and browser that the app calls; the phone (stubs/Host) plugs in each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public sealed class DevicePlatform
    {
        public static readonly DevicePlatform iOS = new DevicePlatform();
        public static readonly DevicePlatform Android = new DevicePlatform();
    }

    public class FilePickerFileType
    {
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
        }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    /// <summary>A file the user picked on the phone.</summary>
    public class FileResult
    {
        private readonly string fullPath;

        public FileResult(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public string FileName => Path.GetFileName(this.fullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(this.fullPath));
    }

    public static class MediaPicker
    {
        /// <summary>The phone's gallery: opened with the picker's title, it answers with the chosen photo, or null when cancelled.</summary>
        public static Func<string, Task<FileResult>> Gallery { get; set; }

        /// <summary>Whether the phone's camera can take a photo.</summary>
        public static bool IsCaptureSupported { get; set; }

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Gallery(options?.Title);
    }

    public static class FilePicker
    {
        /// <summary>The phone's document picker: opened with the picker's title, it answers with the chosen files, or null when cancelled.</summary>
        public static Func<string, Task<IEnumerable<FileResult>>> Documents { get; set; }

        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => Documents(options?.PickerTitle);
    }

    public static class Browser
    {
        /// <summary>The phone's browser, opening an address.</summary>
        public static Action<Uri> Open { get; set; }

        public static Task OpenAsync(Uri uri)
        {
            Open(uri);
            return Task.CompletedTask;
        }
    }
}
