using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// The completion status the backend adds to some responses.
    /// </summary>
    [DataContract]
    internal class EsbCompletion
    {
        [DataMember(Name = "Successful")]
        public bool Successful { get; set; }
    }
}
