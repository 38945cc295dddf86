/*
 * Records one sent message: its ids, body, send time and any error text. An unset MessageSendDate
 * stays DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class SentMessage
    {
        public string ClaimId { get; set; }

        public string ErrorMessage { get; set; }

        public string Id { get; set; }

        public string MessageBody { get; set; }

        public DateTime MessageSendDate { get; set; }

        public SentMessage()
        {

        }
    }
}
