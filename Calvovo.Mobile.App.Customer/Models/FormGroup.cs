/*
 * Groups forms for display under a shared name, description and disclaimer, with the contained
 * Form entries read from the Forms member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
	[DataContract]
	internal class FormGroup
	{
		[DataMember(Name = "FormDisplayGroupName")]
		public string FormDisplayGroupName { get; set; }

		[DataMember(Name = "FormDisplayGroupDescription")]
		public string FormDisplayGroupDescription { get; set; }

		[DataMember(Name = "FormDisplayGroupDisclaimer")]
		public string FormDisplayGroupDisclaimer { get; set; }

		[DataMember(Name = "Forms")]
		public List<Form> Forms { get; set; }
	}
}
