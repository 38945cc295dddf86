/*
 * Data contracts for an available-protection-time response: a completion block plus a list of
 * items, each pairing an Account's balance and utilized amounts with its TimeAccount type and
 * name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContract]
    internal class AvailableProtectionTimeItem
    {
        [DataMember(Name = "Account")]
        public Account Account { get; set; }

        [DataMember(Name = "TimeAccount")]
        public TimeAccount TimeAccount { get; set; }
    }

    [DataContract]
    internal class TimeAccount
    {
        /// <summary>
        /// Nullable, so a missing or null type ID stays null instead of becoming zero.
        /// </summary>
        [DataMember(Name = "TypeID")]
        public int? TypeID { get; set; }

        [DataMember(Name = "Name")]
        public string Name { get; set; }
    }

    [DataContract]
    internal class GetAvailableProtectionTime
    {
        [DataMember(Name = "Completion")]
        public EsbCompletion Completion { get; set; }

        [DataMember(Name = "AvailableProtectionTime")]
        public List<AvailableProtectionTimeItem> AvailableProtectionTime { get; set; }
    }

    [DataContract]
    internal class Account
    {
        /// <summary>
        /// Balance and utilized amounts are kept as the strings received, unparsed.
        /// </summary>
        [DataMember(Name = "TimeAccountBalance")]
        public string TimeAccountBalance { get; set; }

        [DataMember(Name = "TimeAccountUtilized")]
        public string TimeAccountUtilized { get; set; }
    }
}
