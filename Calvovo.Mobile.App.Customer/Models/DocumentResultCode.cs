namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// The result code of a DocumentResult that succeeded.
    /// </summary>
    public enum DocumentResultCode
    {
        Success = 0
    }
}
