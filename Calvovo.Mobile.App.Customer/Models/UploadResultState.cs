namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// Failure codes of a DocumentResult; -1 is the failure code the document helper writes.
    /// </summary>
    public enum UploadResultState
    {
        Failure = -1,
        TooBig = -2,
        ServerError = -3,
        UntrustedCertificiate = -4
    }
}
