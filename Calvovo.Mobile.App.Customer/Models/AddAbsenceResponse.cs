/*
 * Data contract holding the single ConfirmationNumber string read from an add-absence reply.
 */
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class AddAbsenceResponse
    {
        [DataMember(Name = "ConfirmationNumber")]
        public string ConfirmationNumber { get; set; }
    }
}
