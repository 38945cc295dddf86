/*
 * Wraps the single ClaimDetail object that data contract serialization reads from the ClaimDetail
 * member of a response.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;


namespace Calvovo.Mobile.App.Customer.Models
{
	[DataContract]
	class ClaimDetailResponse
	{
		public ClaimDetailResponse()
		{
		}

		[DataMember(Name = "ClaimDetail")]
		public ClaimDetail ClaimDetail { get; set; }
	}
}
