/*
 * Maps an eligibility reply under data contract rules: a list of agreement identifiers, and the
 * serialized name IsUserEligible, which lands in the IsAuthorized property.
 */
using System.Net.Http;
using System.Collections.Generic;
using Humanizer;
using Newtonsoft.Json;
using Calvovo.Mobile.App.Customer.Utilities;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Prism.Services;
using System.Runtime.Serialization;
using Calvovo.Mobile.IServices.Common.Utilities;
using System.Net.Http.Headers;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Constants;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContract]
    class UserEligibilityResponse
    {
        [DataMember(Name = "AgreementIdentifiers")]
        public List<string> AgreementIdentifiers { get; set; }

        /// <summary>
        /// The wire name differs from the property name, so renaming the property leaves the
        /// serialized field unchanged, while editing this Name changes it.
        /// </summary>
        [DataMember(Name = "IsUserEligible")]
        public bool IsAuthorized { get; set; }
    }
}
