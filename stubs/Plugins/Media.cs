// Stand-in for Plugin.Media: a device camera and gallery that hand back a blank 1x1 PNG saved as the photo.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
    }

    public class StoreCameraMediaOptions
    {
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options);

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> implementation = new Lazy<IMedia>(() => new MediaImplementation());

        public static IMedia Current => implementation.Value;
    }

    public class MediaImplementation : IMedia
    {
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC");

        /// <summary>Folder the photos are saved in; settable by the host.</summary>
        public string Folder { get; set; } = Path.Combine(Path.GetTempPath(), "Camera");

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        /// <summary>
        /// Both calls open no camera or picker and always save and return a new blank 1x1 PNG.
        /// Plugin.Media shows the device's camera or gallery and returns null when the user
        /// cancels.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) => Task.FromResult(SaveBlankPhoto());

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(SaveBlankPhoto());

        MediaFile SaveBlankPhoto()
        {
            Directory.CreateDirectory(Folder);
            var path = Path.Combine(Folder, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}.png");
            File.WriteAllBytes(path, blankPng);
            return new MediaFile(path);
        }
    }
}
