/*
 * Carries out the platform file work behind the document abstraction. Files are written, read,
 * listed and deleted under paths chosen by callers. Captured images are turned into JPEGs, and a
 * set of pages becomes one multi-page TIFF in the app's private files folder. Outcomes come back
 * as DocumentResult values that carry 0 for success and -1 for failure.
 */
using Android.Graphics;
using Plugin.CurrentActivity;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.DocumentHelper.Android;

namespace Calvovo.Mobile.App.Customer.Droid.Services
{
    public class AppDocumentHelper : IAppDocumentHelper
    {
        private const int SuccessResultCode = 0;
        private const int FailureResultCode = -1;

        /// <summary>
        /// Gives each finalized TIFF a random file name.
        /// </summary>
        private Java.Security.SecureRandom secureRandom = new Java.Security.SecureRandom();

        public void CreateFolder(string folderPath)
        {
            Directory.CreateDirectory(folderPath);
        }

        public void DeleteDocuments(List<string> documentPathsToDelete)
        {
            // A null list is skipped; otherwise each path is deleted in order.
            documentPathsToDelete?.ForEach(doc => File.Delete(doc));
        }

        public DocumentResult DumpFile(byte[] file, string path)
        {
            // Starts as success with size 0; only the path is filled in.
            var result = new DocumentResult(string.Empty, string.Empty, path, 0, SuccessResultCode, false);
            try
            {
                File.WriteAllBytes(path, file);
            }
            catch (System.Exception ex)
            {
                // A write error is reported in the result rather than thrown.
                result.ResultCode = FailureResultCode;
                result.ResultCodeText = ex.Message;
            }
            return result;

        }

        public DocumentResult FinalizeDocument(List<string> filePaths)
        {
            // NextLong can be negative, giving names such as "-42.tif".
            var path = $"{GetDocumentsFolder()}/{secureRandom.NextLong()}.tif";
            // The native helper returns a bool, which is mapped to 0 or -1 below.
            var resultCode = DocumentHelper.Android.DocumentHelper.WriteMultiPageTiff(filePaths.ToArray(), filePaths.Count, path);
            return new DocumentResult(string.Empty, string.Empty, path, 0, resultCode ? SuccessResultCode : FailureResultCode, false);
        }

        public byte[] GetDocument(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }

        public string GetDocumentsFolder()
        {
            // Depends on a current activity being tracked by the plugin.
            return CrossCurrentActivity.Current.Activity.FilesDir.AbsolutePath;
        }

        public List<string> GetExistingDocuments(string pathToSearch)
        {
            return new List<string>(Directory.GetFiles(pathToSearch));
        }

        public DocumentResult SaveDocument(byte[] image, string path)
        {
            // InJustDecodeBounds reads only the header and fills OutWidth and OutHeight without
            // allocating pixels.
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeByteArray(image, 0, image.Length, options);
            // The JPEG is written to path plus ".jpg", but the result reports path without the
            // extension.
            var fileName = $"{path}.jpg";
            // The native helper's int code is passed through unchanged.
            int result = DocumentHelper.Android.DocumentHelper.ProcessImage(image, options.OutWidth, options.OutHeight, fileName, path);
            return new DocumentResult(string.Empty, string.Empty, path, 0, result, false);
        }

        public async Task<DocumentResult> SaveDocumentWithoutProcessing(string fileName, string fileExtension, Stream fileStream, string path)
        {
            // File.Create replaces any existing file at path.
            using (var writeStream = File.Create(path))
            {
                await fileStream.CopyToAsync(writeStream);
            }

            // The size is read after the using block has closed, and so flushed, the file.
            return new DocumentResult(fileName, fileExtension, path, new FileInfo(path).Length, SuccessResultCode, false);
        }        

        public string GetFileExtension(string path)
        {
            return Path.GetExtension(path);
        }
    }
}
