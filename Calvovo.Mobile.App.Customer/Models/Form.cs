/*
 * Describes one form a service returns: its internal and display names, description, document
 * category, and two online-submission flags kept as raw strings, all read through data contract
 * serialization.
 */
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
	[DataContract]
	internal class Form
	{
		[DataMember(Name = "FormName")]
		public string FormName { get; set; }

		[DataMember(Name = "FormDisplayName")]
		public string FormDisplayName { get; set; }

		[DataMember(Name = "FormDescription")]
		public string FormDescription { get; set; }

		[DataMember(Name = "IsFormSubmittedOnline")]
		public string IsFormSubmittedOnline { get; set; }

		[DataMember(Name = "IsOnlineSubmissionAllowed")]
		public string IsOnlineSubmissionAllowed { get; set; }

		[DataMember(Name = "DocumentCategoryIdentifier")]
		public string DocumentCategoryIdentifier { get; set; }
	}
}
