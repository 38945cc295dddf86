/*
 * Holds one claim's identifiers, product details, status text and task fields as a plain model
 * whose only logic is a display string. Every setter first compares the incoming value with the
 * stored one and returns early when they match, so assigning the same value again leaves the field
 * untouched. No change notifications are raised, so a bound view does not refresh when these
 * values change after binding. Description is the only derived member, and it is rebuilt from
 * NameOrProduct and ClaimId on every read.
 */
namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// No constructor is declared, so every string starts as null and IsECSSavedForLater starts
    /// false until a caller assigns them.
    /// </summary>
    public class ClaimContext
    {
        string claimEventIdentifier;

        string claimId;

        string claimName;

        string claimNameIdentifier;

        string claimSourceSystem;

        bool isECSSavedForLater;

        string mainStatus;

        string nameOrProduct;
        string productCode;

        string productDescription;

        string productSecondDescription;

        string productType;

        string sessionItemId;

        string statusSummary;

        string taskIdentifier;

        string taskTitleText;

        string taskTypeID;

        /// <summary>
        /// Every property below repeats this equality guard. For strings, == compares contents
        /// ordinally and case-sensitively, so assigning "A1" over a stored "A1" returns early while
        /// "a1" replaces it.
        /// </summary>
        public string ClaimEventIdentifier
        {
            set
            {
                if (claimEventIdentifier == value)
                {
                    return;
                }

                claimEventIdentifier = value;
            }
            get
            {
                return claimEventIdentifier;
            }
        }

        public string ClaimId
        {
            set
            {
                if (claimId == value)
                {
                    return;
                }

                claimId = value;
            }
            get
            {
                return claimId;
            }
        }

        public string ClaimName
        {
            set
            {
                if (claimName == value)
                {
                    return;
                }

                claimName = value;
            }
            get
            {
                return claimName;
            }
        }

        public string ClaimNameIdentifier
        {
            set
            {
                if (claimNameIdentifier == value)
                {
                    return;
                }

                claimNameIdentifier = value;
            }
            get
            {
                return claimNameIdentifier;
            }
        }

        public string ClaimSourceSystem
        {
            set
            {
                if (claimSourceSystem == value)
                {
                    return;
                }

                claimSourceSystem = value;
            }
            get
            {
                return claimSourceSystem;
            }
        }

        /// <summary>
        /// Built fresh on each read from NameOrProduct and ClaimId, and a null part interpolates as
        /// empty text. NameOrProduct "Home" with ClaimId "4471" gives "Home (4471)", while a null
        /// ClaimId gives "Home ()".
        /// </summary>
        public string Description => $"{NameOrProduct} ({ClaimId})";

        /// <summary>
        /// A bool compares by value, so setting true twice has the same effect as setting it once.
        /// The field's false default applies until the first assignment.
        /// </summary>
        public bool IsECSSavedForLater
        {
            set
            {
                if (isECSSavedForLater == value)
                {
                    return;
                }

                isECSSavedForLater = value;
            }
            get
            {
                return isECSSavedForLater;
            }
        }

        public string MainStatus
        {
            set
            {
                if (mainStatus == value)
                {
                    return;
                }

                mainStatus = value;
            }
            get
            {
                return mainStatus;
            }
        }

        /// <summary>
        /// This value feeds the first part of Description. With no notifications, a change here is
        /// seen only by callers that read Description again.
        /// </summary>
        public string NameOrProduct
        {
            set
            {
                if (nameOrProduct == value)
                {
                    return;
                }

                nameOrProduct = value;
            }
            get
            {
                return nameOrProduct;
            }
        }

        public string ProductCode
        {
            set
            {
                if (productCode == value)
                {
                    return;
                }

                productCode = value;
            }
            get
            {
                return productCode;
            }
        }

        public string ProductDescription
        {
            set
            {
                if (productDescription == value)
                {
                    return;
                }

                productDescription = value;
            }
            get
            {
                return productDescription;
            }
        }

        public string ProductSecondDescription
        {
            set
            {
                if (productSecondDescription == value)
                {
                    return;
                }

                productSecondDescription = value;
            }
            get
            {
                return productSecondDescription;
            }
        }

        public string ProductType
        {
            set
            {
                if (productType == value)
                {
                    return;
                }

                productType = value;
            }
            get
            {
                return productType;
            }
        }

        public string SessionItemId
        {
            set
            {
                if (sessionItemId == value)
                {
                    return;
                }

                sessionItemId = value;
            }
            get
            {
                return sessionItemId;
            }
        }

        public string StatusSummary
        {
            set
            {
                if (statusSummary == value)
                {
                    return;
                }

                statusSummary = value;
            }
            get
            {
                return statusSummary;
            }
        }

        public string TaskIdentifier
        {
            set
            {
                if (taskIdentifier == value)
                {
                    return;
                }

                taskIdentifier = value;
            }
            get
            {
                return taskIdentifier;
            }
        }

        public string TaskTitleText
        {
            set
            {
                if (taskTitleText == value)
                {
                    return;
                }

                taskTitleText = value;
            }
            get
            {
                return taskTitleText;
            }
        }

        public string TaskTypeID
        {
            set
            {
                if (taskTypeID == value)
                {
                    return;
                }

                taskTypeID = value;
            }
            get
            {
                return taskTypeID;
            }
        }
    }
}
