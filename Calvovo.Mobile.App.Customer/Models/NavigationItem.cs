/*
 * Describes one navigation target with its text, icon, route and parameters. Two properties fall
 * back to computed values until set explicitly, and TagList splits the pipe-separated Tags.
 */
using System;
using Xamarin.Forms;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class NavigationItem
    {
        string cardDescription;

        public ClaimType RequiredClaimTypes { set; get; }

        public string ActionDescription { set; get; }

        bool? mustChooseClaim;

        public string Description { set; get; }

        public string IconFileName { set; get; }

        public bool Modal { set; get; }

        public string NavigationKey { set; get; }

        public NavigationParameters NavigationParameters { set; get; }

        public string Tags { set; get; }

        public string Uri { set; get; }

        public string CardDescription
        {
            get
            {
                // Uses Description until a card-specific text is assigned, and assigning null
                // restores that fallback.
                return cardDescription ?? Description;
            }
            set
            {
                cardDescription = value;
            }
        }
        public bool MustChooseClaim
        {
            get
            {
                // An explicit value, even false, overrides the default derived from
                // RequiredClaimTypes.
                return mustChooseClaim ?? RequiredClaimTypes.Any();
            }
            set
            {
                mustChooseClaim = value;
            }
        }

        /// <summary>
        /// "claims|auto||home" gives ["claims","auto","home"], and a null Tags gives null rather
        /// than an empty list.
        /// </summary>
        public List<string> TagList => Tags?.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries).ToList();

        internal Func<NavigationItem, ClaimListItem, bool> ListPredicate { set; get; }
    }
}
