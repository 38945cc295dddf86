/*
 * Data contract for the claim list reply, whose only serialized member is ClaimLists, a list of
 * titled groups. Assigning ClaimLists, whether by the deserializer or by code, immediately
 * recomputes ActiveClaimTypes and sorts every item into Claims, Leaves or Archived. Those lists
 * reflect only the latest assignment, so changing the group lists in place afterwards leaves them
 * stale. The remaining members are read-only views and lookups over the three lists, combined with
 * LINQ Union, which drops duplicates by the items' own equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class ClaimListResponse
    {
        private List<GroupedClaimList> claimLists;

        public ClaimType ActiveClaimTypes { get; private set; } = new ClaimType(false, false, false);
        public List<ClaimListItem> Archived { get; private set; } = new List<ClaimListItem>();
        /// <summary>
        /// Takes recent-payment items from Claims and Archived only; Leaves are not searched here.
        /// </summary>
        public List<ClaimListItem> BenefitsWithPayments => Claims.Where(c => c.HasRecentPayment)
                                                                .Union(Archived.Where(c => c.HasRecentPayment))
                                                                .ToList();
        /// <summary>
        /// Searches Claims and Leaves only; archived items are not included.
        /// </summary>
        public List<ClaimListItem> BenefitsWithTodoItems => Claims.Where(c => c.HasOutstandingItems)
                                                                  .Union(Leaves.Where(l => l.HasOutstandingItems))
                                                                  .ToList();

        [DataMember(Name = "ClaimLists")]
        public List<GroupedClaimList> ClaimLists
        {
            get => claimLists;

            set
            {
                claimLists = value;
                SetActiveClaimTypes();
                SetBenefitLists();
            }
        }

        public List<ClaimListItem> Claims { get; private set; } = new List<ClaimListItem>();
        public bool HasActiveLeaves => Leaves.Any(l => l.IsActiveLeave);
        public bool HasNonArchivedBenefits => Leaves.Any() || Claims.Any();
        public List<ClaimListItem> Leaves { get; private set; } = new List<ClaimListItem>();
        public List<ClaimListItem> SavedForLaterOrEmployerInitiated => Claims.Where(c => c.IsSavedForLaterOrEmployerInitiated)
                                                                             .Union(Leaves.Where(l => l.IsSavedForLaterOrEmployerInitiated))
                                                                             .ToList();

        /// <summary>
        /// Applies the predicate to all three lists, then sorts by BenefitDate. OrderBy is stable,
        /// so ties keep the Claims, then Leaves, then Archived order before each item is converted
        /// with ToClaimContext.
        /// </summary>
        public List<ClaimContext> GetFilteredClaimContextList(Func<ClaimListItem, bool> predicate)
        {
            return Claims.Where(predicate)
                         .Union(Leaves.Where(predicate))
                         .Union(Archived.Where(predicate))
                         .OrderBy(c => c.BenefitDate)
                         .Select(c => c.ToClaimContext())
                         .ToList();
        }

        /// <summary>
        /// Returns the first match, looking in Claims, then Leaves, then Archived, or null when
        /// none matches; enumeration stops at the first hit.
        /// </summary>
        public ClaimListItem GetClaimListItem(Func<ClaimListItem, bool> predicate)
        {
            return Claims.Where(predicate)
                         .Union(Leaves.Where(predicate))
                         .Union(Archived.Where(predicate))
                         .FirstOrDefault();
        }

        /// <summary>
        /// Unlike SetBenefitLists, this goes by each item's IsArchived flag rather than the group
        /// title, and it also skips items that block navigation to their detail.
        /// </summary>
        private void SetActiveClaimTypes()
        {
            var activeClaimTypes = new ClaimType(false, false, false);

            if (ClaimLists != null)
            {
                foreach (var claimList in ClaimLists ?? new List<GroupedClaimList>())
                {
                    foreach (var claim in claimList?.Claims ?? new List<ClaimListItem>())
                    {
                        if (!claim.IsArchived && !claim.ShouldPreventBenefitDetailNavigation)
                        {
                            // The ADA test comes first, so an item for which both flags hold marks
                            // only ADARequest.
                            if (claim.IsFmlAdaClaim)
                            {
                                activeClaimTypes.ADARequest = true;
                            }
                            else if (claim.IsFmlClaim)
                            {
                                activeClaimTypes.Leave = true;
                            }
                            else
                            {
                                activeClaimTypes.Claim = true;
                            }
                        }
                    }
                }
            }

            ActiveClaimTypes = activeClaimTypes;
        }

        /// <summary>
        /// Replaces the three lists with new instances rather than clearing them, so a list
        /// obtained before the reassignment keeps its old contents.
        /// </summary>
        private void SetBenefitLists()
        {
            Archived = new List<ClaimListItem>();
            Claims = new List<ClaimListItem>();
            Leaves = new List<ClaimListItem>();

            if (ClaimLists?.Any() == true)
            {
                foreach (var claimList in ClaimLists)
                {
                    // Groups with no items or a blank title are skipped whole, so their items
                    // appear in none of the lists.
                    if (claimList.Claims?.Any() == true && !string.IsNullOrWhiteSpace(claimList.Title))
                    {
                        // The title is matched by prefix against the localized archive label,
                        // ignoring case.
                        if (claimList.Title.StartsWith(AppResources.Text_Archived, StringComparison.InvariantCultureIgnoreCase))
                        {
                            Archived.AddRange(claimList.Claims);
                        }
                        else
                        {
                            foreach (var claim in claimList.Claims)
                            {
                                if (claim.IsFmlClaim)
                                {
                                    Leaves.Add(claim);
                                }
                                else
                                {
                                    Claims.Add(claim);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
