/*
 * Supplies Android bitmaps for Xamarin.Forms image sources, but only for sources whose text
 * contains the upload working folder name. Those are decoded from disk with the "File: " prefix
 * removed and downsampled. Every other source gets a completed task holding null.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Calvovo.Mobile.App.Customer.Droid
{
    public class FileImageSourceHandler : IImageSourceHandler
    {
        /// <summary>
        /// Passed as InSampleSize, so each decoded side is reduced by this factor, for example
        /// 1200x1800 pixels to about 200x300.
        /// </summary>
        const int DownSampleSize = 6;
        const string FileSourcePrefix = "File: ";
        const string UploadWorkingDirectory = "uploadWorking";

        public Task<Bitmap> LoadImageAsync(ImageSource imagesource,
                                            Context context,
                                            CancellationToken cancelationToken = default(CancellationToken)
                                            )
        {
            string filePath = imagesource.ToString();

            if (filePath.Contains(UploadWorkingDirectory))
            {
                // Decoding runs synchronously here, and the returned task is already complete.
                return Task.FromResult(BitmapFactory.DecodeFile(filePath.Replace(FileSourcePrefix, string.Empty),
                new BitmapFactory.Options { InSampleSize = DownSampleSize }));
            }

            return Task.FromResult<Bitmap>(null);

        }
    }
}
