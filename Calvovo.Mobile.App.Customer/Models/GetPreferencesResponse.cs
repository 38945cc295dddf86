/*
 * Data contracts for a communication-preferences response, nested as person, then a list of
 * channel options, each carrying a purpose, a medium, a preference value and lists of telephone
 * and email entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContract]
    internal class ContactMethodPreferences
    {
        /// <summary>
        /// The DataMember names are lower camel case and must match the serialized keys exactly,
        /// while the C# properties stay in Pascal case.
        /// </summary>
        [DataMember(Name = "dateOfBirth")]
        public string DateOfBirth { get; set; }

        [DataMember(Name = "enterpriseIdentifier")]
        public string EnterpriseIdentifier { get; set; }

        [DataMember(Name = "communicationChannelOptions")]
        public List<CommunicationChannelOptionObj> CommunicationChannelOptions { get; set; }
    }

    [DataContract]
    internal class CommunicationChannelOptionObj
    {
        [DataMember(Name = "communicationPurpose")]
        public string CommunicationPurpose { get; set; }

        [DataMember(Name = "communicationMedium")]
        public string CommunicationMedium { get; set; }

        [DataMember(Name = "communicationPreferenceValue")]
        public string CommunicationPreferenceValue { get; set; }

        /// <summary>
        /// Telephone and email entries each wrap a single string, so every number or address sits
        /// inside its own object in the list.
        /// </summary>
        [DataMember(Name = "telephones")]
        public List<TelephoneObj> Telephones { get; set; }

        [DataMember(Name = "emails")]
        public List<EmailObj> Emails { get; set; }
    }

    [DataContract]
    internal class TelephoneObj
    {
        [DataMember(Name = "telephone")]
        public string Telephone { get; set; }
    }

    [DataContract]
    internal class EmailObj
    {
        [DataMember(Name = "email")]
        public string Email { get; set; }
    }

    [DataContract]
    internal class GetPreferencesResponse
    {
        [DataMember(Name = "person")]
        public ContactMethodPreferences Person { get; set; }
    }
}
