/*
 * Holds the single Message text of a PTO alert response.
 */
namespace Calvovo.Mobile.App.Customer.Models
{
    class ShowPTOAlertResponse
    {
        public ShowPTOAlertResponse()
        {
        }
        public string Message { get; set; }
    }
}
