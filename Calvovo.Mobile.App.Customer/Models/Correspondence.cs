/*
 * Data contract for ClaimDetail's correspondence: a single FromYou record and a list of ToYou
 * items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class Correspondence
    {
        [DataMember(Name = "FromYou")]
        public FromYou FromYou { get; set; }

        [DataMember(Name = "ToYou")]
        public List<ToYou> ToYou { get; set; }
    }
}
