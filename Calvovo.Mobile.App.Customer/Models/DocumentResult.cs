/*
 * Describes one file picked for upload and the outcome of uploading it. Each instance has a fixed
 * size and a new Guid, display helpers derived from the file name, extension and size, and a
 * result code translated into localized error text. Upload state is recorded through IsUploaded,
 * which stamps the local time whenever it is set to true.
 */
using System;
using Humanizer;
using Calvovo.Mobile.App.Customer.Utilities;
using Calvovo.Mobile.App.Customer.Views;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class DocumentResult
    {
        string resultCodetext;
        bool isUploaded;
        DateTime? uploadDate;

        public DocumentResult(string fileName, string fileExtension, string filePath, long fileSizeInBytes, int resultCode, bool selected = false)
        {
            // A fresh Guid per instance keeps two picks of the same file distinct.
            Id = Guid.NewGuid();
            FileName = fileName;
            FileExtension = fileExtension;
            FilePath = filePath;
            FileSizeInBytes = fileSizeInBytes;
            ResultCode = resultCode;
            Selected = selected;

            isUploaded = false;
            uploadDate = null;
        }

        public Guid Id { get; }

        public string FileName { get; set; }

        /// <summary>
        /// Only the base name is shortened, to 20 characters via Humanizer. The stored extension is
        /// appended afterwards, so it stays visible.
        /// </summary>
        public string FileNameTruncated => System.IO.Path.GetFileNameWithoutExtension(FileName).Truncate(20) + FileExtension;

        public string FileExtension { get; set; }

        public string DisplayableFileExtension => CustomFileExtension.GetDisplayableFileExtension(FileExtension);

        public bool IsDocument => CustomFileExtension.IsDocument(FileExtension);

        public bool IsImage => CustomFileExtension.IsImage(FileExtension);

        public string MediaType => CustomFileExtension.GetMediaType(FileExtension);

        public bool IsUploaded
        {
            get => isUploaded;
            set
            {
                // Each assignment of true overwrites the timestamp with the local time, while
                // assigning false keeps the last date.
                if (value == true)
                    uploadDate = DateTime.Now;

                isUploaded = value;
            }
        }

        public DateTime? UploadDate => uploadDate;

        public string ResultDescription { get; set; }

        public bool HasError { get; set; }

        public string FilePath { get; set; }

        public long FileSizeInBytes { get; }

        /// <summary>
        /// Humanizer formats the byte count with up to two decimals, so 1536 bytes gives "1.5 KB".
        /// </summary>
        public string FileSizeHumanized => FileSizeInBytes.Bytes().Humanize("#.##");

        public int ResultCode { get; set; }

        public bool Selected { get; set; }

        public string ResultCodeText
        {
            // An assigned text takes precedence. When none is set, the text is derived from
            // ResultCode on every read.
            get => resultCodetext ?? GetResultCodeText();
            set => resultCodetext = value;
        }

        string GetResultCodeText()
        {
            switch (ResultCode)
            {
                case (int)UploadResultState.Failure:
                    return AppResources.DocumentResult_Error_1;
                case (int)UploadResultState.TooBig:
                    return AppResources.DocumentResult_Error_2;
                case (int)UploadResultState.ServerError:
                    return AppResources.DocumentResult_Error_3;
                case (int)UploadResultState.UntrustedCertificiate:
                    return AppResources.DocumentResult_Error_4;
                // Any code not listed above gives an empty string.
                default:
                    return string.Empty;
            }
        }
    }
}
