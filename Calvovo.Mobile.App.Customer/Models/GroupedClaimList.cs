/*
 * One titled group of claim list items; ClaimListResponse uses the Title to decide whether its
 * items are archived.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class GroupedClaimList
    {
        [DataMember(Name = "Title")]
        public string Title { get; set; }

        [DataMember(Name = "Claims")]
        public List<ClaimListItem> Claims { get; set; }
    }
}
