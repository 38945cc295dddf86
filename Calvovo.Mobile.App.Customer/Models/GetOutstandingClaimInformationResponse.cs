/*
 * Response shape for outstanding claim information: a completion block and a list of claim items,
 * with members named after their serialized keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class GetOutstandingClaimInformationResponse
    {
        [DataMember(Name = "Completion")]
        public EsbCompletion Completion { get; set; }

        [DataMember(Name = "ClaimInformation")]
        public List<OutstandingClaimInformationItem> ClaimInformation { get; set; }
    }
}
