/*
 * Event arguments that carry one Outage to handlers; the outage is set once, in the constructor.
 */
using System;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class OutageEventArgs : EventArgs
    {
        public OutageEventArgs(Outage outage)
        {
            Outage = outage;
        }

        public Outage Outage { get; private set; }
    }
}
