/*
 * Classifies file extensions for upload screens: it sorts them into document or image groups, maps
 * them to media type strings, shortens them to display labels, and checks file sizes against an 8
 * MB limit. All methods expect the extension with its leading dot, such as ".pdf". The list checks
 * compare with invariant culture and ignore case. The dictionary lookups lower-case the input
 * first, and every key is lowercase, so ".PDF" and ".pdf" are treated alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Mobile.App.Customer.Views;
namespace Calvovo.Mobile.App.Customer.Utilities
{
    public static class CustomFileExtension
    {
        /// <summary>
        /// Maximum Allowed size for upload
        /// 8MB
        /// 1024*1024*8=8388608
        /// </summary>
        static long maxFileSizeForUpload = 1024 * 1024 * 8;



        /// <summary>
        /// Supported document file types
        /// </summary>
        private static List<string> documentExtensions = new List<string>()
      {
          ".doc",
          ".docx",
          ".pdf",
          ".rtf",
          ".txt"
      };

        private static List<string> msDocExtensions = new List<string>()
      {
          ".doc",
          ".docx",

      };


        private const string wordExtension = "WORD";

        /// <summary>
        /// Supported image file types
        /// </summary>
        private static List<string> imageExtensions = new List<string>()
      {
          ".bmp",
          ".gif",
          ".jpg",
          ".jpeg",
          ".tif",
          ".tiff",
          ".png"
      };

        /// <summary>
        /// Keys are exactly the union of documentExtensions and imageExtensions, 12 entries in all,
        /// so this dictionary also defines which extensions may be uploaded.
        /// </summary>
        private static Dictionary<string, string> mediaTypesDictionary = new Dictionary<string, string>()
      {
        {".doc" ,"application/msword" },
        {".docx" ,"application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
        {".pdf" ,"application/pdf" },
        {".rtf" ,"application/rtf" },
        {".txt" ,"text/plain" },
        {".bmp" ,"image/bmp" },
        {".gif" ,"image/gif" },
        {".jpg" ,"image/jpeg" },
        {".jpeg" ,"image/jpeg" },
        {".tif" ,"image/tiff" },
        {".tiff" ,"image/tiff" },
        {".png" ,"image/png" }
      };


        public static string GetDisplayableFileExtension(string fileExtension)
        {
            // ".doc" and ".docx" in any case both collapse to the single label "WORD".
            if (msDocExtensions.Any(d => d.Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase)))
            {
                return wordExtension;
            }
            else
            {
                // Drops the leading dot, so ".png" becomes "PNG". An empty or null extension
                // throws here.
                return fileExtension.Substring(1).ToUpperInvariant();
            }
        }

        /// <summary>
        /// To Decide whether to navigate to DocumentReview view/Image review view
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static bool IsDocument(string fileExtension)
        {
            return documentExtensions.Any(d => d.Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase));
        }

        public static bool IsImage(string fileExtension)
        {
            return imageExtensions.Any(d => d.Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase));
        }


        public static string GetMediaType(string fileExtension)
        {
            // A null extension throws at ToLower.
            if (CustomFileExtension.mediaTypesDictionary.ContainsKey(fileExtension.ToLower()))
            {
                return CustomFileExtension.mediaTypesDictionary[fileExtension.ToLower()];
            }
            else
            {
                // Unknown extensions such as ".zip" still get a wildcard image type rather than
                // null. IsValidFileExtensionToUpload is the check that rejects them.
                return "image/*";
            }
        }



        /// <summary>
        /// To Validate file size is below the maximum allowed size for upload
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        public static bool IsValidSizeToUpload(long fileSize)
        {
            // The comparison is strict, so exactly 8388608 bytes is rejected and 8388607 is
            // accepted.
            return fileSize < maxFileSizeForUpload;
        }



        /// <summary>
        /// To validate supported file extensions to upload
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static bool IsValidFileExtensionToUpload(string fileExtension)
        {
            return CustomFileExtension.mediaTypesDictionary.ContainsKey(fileExtension.ToLower());
        }




    }
}
