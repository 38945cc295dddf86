/*
 * Data contract for a party's name parts, holding person and organisation names side by side as
 * separate strings; OutstandingClaimInformationItem carries one.
 */
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class Party
    {
        [DataMember(Name = "NamePrefix")]
        public string NamePrefix { get; set; }

        [DataMember(Name = "NameSuffix")]
        public string NameSuffix { get; set; }

        [DataMember(Name = "OrganisationName")]
        public string OrganisationName { get; set; }

        [DataMember(Name = "OrganisationNameSecond")]
        public string OrganisationNameSecond { get; set; }

        /// <summary>
        /// Nothing here combines the name parts or chooses between person and organisation; each
        /// field is exactly what was deserialized, possibly null.
        /// </summary>
        [DataMember(Name = "PartyIdentifier")]
        public string PartyIdentifier { get; set; }

        [DataMember(Name = "PersonFirstName")]
        public string PersonFirstName { get; set; }

        [DataMember(Name = "PersonLastName")]
        public string PersonLastName { get; set; }

        [DataMember(Name = "PersonMiddleName")]
        public string PersonMiddleName { get; set; }

        [DataMember(Name = "PersonNamePrefixTitles")]
        public string PersonNamePrefixTitles { get; set; }
    }
}
