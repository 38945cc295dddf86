/*
 * Data contract for one outstanding task on a claim, carrying its text, identifiers, party and
 * list of actions. It implements IOutstandingItemCell through CellType, the one member beyond the
 * serialized fields, which is derived from the number and kind of actions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class OutstandingClaimInformationItem : IOutstandingItemCell
    {
        [DataMember(Name = "Actions")]
        public List<TaskAction> Actions { get; set; }

        [DataMember(Name = "Party")]
        public Party Party { get; set; }

        [DataMember(Name = "TaskActualStartDate")]
        public string TaskActualStartDate { get; set; }

        [DataMember(Name = "TaskDisplayText")]
        public string TaskDisplayText { get; set; }

        [DataMember(Name = "TaskIdentifier")]
        public string TaskIdentifier { get; set; }

        [DataMember(Name = "TaskName")]
        public string TaskName { get; set; }

        [DataMember(Name = "TaskTitleText")]
        public string TaskTitleText { get; set; }

        [DataMember(Name = "TaskTypeID")]
        public string TaskTypeID { get; set; }

        /// <summary>
        /// Recomputed on every read from Actions. Exactly one Link action gives OneActionCell,
        /// exactly one SingleField action with a Date parameter gives DateFieldCell, and exactly
        /// two actions give TwoActionCell whatever their types. Three or more actions, or one
        /// action of any other type, give NoActionCell.
        /// </summary>
        public OutstandingItemTypeCell CellType
        {
            get
            {
                // A null or empty action list falls through to NoActionCell.
                if (Actions?.Any() == true)
                {
                    if (Actions.Count == 1)
                    {
                        // Matches use the same literals TaskAction holds as constants, ignoring
                        // case, so changing those values means changing both places.
                        if (Actions[0].ActionTypeText?.Equals("Link", System.StringComparison.InvariantCultureIgnoreCase) ?? false)
                        {
                            return OutstandingItemTypeCell.OneActionCell;
                        }
                        else if (Actions[0].ActionTypeText?.Equals("SingleField", System.StringComparison.InvariantCultureIgnoreCase) ?? false)
                        {
                            // A single SingleField action with any parameter other than Date gives
                            // NoActionCell.
                            if (Actions[0].ActionParameterText?.Equals("Date", System.StringComparison.InvariantCultureIgnoreCase) ?? false)
                            {
                                return OutstandingItemTypeCell.DateFieldCell;
                            }
                        }
                    }
                    else if (Actions.Count == 2)
                    {
                        return OutstandingItemTypeCell.TwoActionCell;
                    }
                }

                return OutstandingItemTypeCell.NoActionCell;
            }
        }
    }
}
