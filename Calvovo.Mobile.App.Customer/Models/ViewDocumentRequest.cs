/*
 * Bundles the claim id, file name, source, document identifier and image format that identify a
 * document to view.
 */
namespace Calvovo.Mobile.App.Customer.Models
{
    public class ViewDocumentRequest
    {
        /// <summary>
        /// Stores the arguments as given. The setters stay public, so any field can still change
        /// after construction.
        /// </summary>
        public ViewDocumentRequest(string claimId, string fileName, string source, string documentIdentifier, string imageFormat)
        {
            ClaimId = claimId;
            FileName = fileName;
            Source = source;
            DocumentIdentifier = documentIdentifier;
            ImageFormat = imageFormat;
        }

        public string ClaimId { get; set; }
        public string FileName { get; set; }
        public string Source { get; set; }
        public string DocumentIdentifier { get; set; }
        public string ImageFormat { get; set; }
    }
}
