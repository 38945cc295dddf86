/*
 * Prism pub-sub events: two carry no payload, and the benefit-name event carries a ClaimContext.
 */
using Prism.Events;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class OutstandingItemSubmittedEvent : PubSubEvent { }

    public class DocumentUploadedEvent : PubSubEvent { }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class BenefitNameUpdatedEvent : PubSubEvent<ClaimContext> { }
}
