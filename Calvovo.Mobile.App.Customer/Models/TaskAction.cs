/*
 * Data contract for one action on an outstanding task, with display text, a type string and a
 * parameter string. Assigning either the type or the parameter runs InitializeInputText. Whichever
 * order the deserializer sets them in, the second assignment sees both values and can set the date
 * prompt. LinkNavigationKey maps Link parameters to page key strings through the constants
 * declared here.
 */
using System;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class TaskAction
    {
        public const string ActionTypeTextLink = "Link";
        public const string ActionTypeTextSingleField = "SingleField";
        public const string ActionParameterDate = "Date";
        public const string ActionParameterForms = "Forms";
        public const string ActionParameterKeyDatesDelivery = "KeyDates_Delivery";
        public const string ActionParameterKeyDatesLastDayWorked = "KeyDates_LastDayWorked";
        public const string ActionParameterKeyDatesReturnToWork = "KeyDates_ReturnToWork";
        public const string ActionParameterLettersAndDocuments = "LettersAndDocuments";
        public const string ActionParameterSendAMessage = "SendAMessage";
        public const string ActionParameterUpload = "Upload";

        /// <summary>
        /// Backing fields exist so the setters can rerun InitializeInputText after each assignment.
        /// </summary>
        private string actionParameterText;
        private string actionTypeText;

        [DataMember(Name = "ActionDisplayText")]
        public string ActionDisplayText { get; set; }

        [DataMember(Name = "ActionParameterText")]
        public string ActionParameterText
        {
            get => actionParameterText;
            set
            {
                actionParameterText = value;
                InitializeInputText();
            }
        }

        [DataMember(Name = "ActionTypeText")]
        public string ActionTypeText
        {
            get => actionTypeText;
            set
            {
                actionTypeText = value;
                InitializeInputText();
            }
        }

        /// <summary>
        /// Not a DataMember, so it is never serialized; it starts null and is filled only by
        /// InitializeInputText or by callers.
        /// </summary>
        public string InputText { get; set; }

        /// <summary>
        /// Empty unless the type is Link in any case. The parameter must then match a constant
        /// exactly, case included, so "forms" gives empty while "Forms" gives FormsPage.
        /// </summary>
        public string LinkNavigationKey
        {
            get
            {
                if (ActionTypeText?.Equals(ActionTypeTextLink, StringComparison.InvariantCultureIgnoreCase) ?? false)
                {
                    switch (ActionParameterText ?? string.Empty)
                    {
                        case ActionParameterForms:
                            return "FormsPage";

                        case ActionParameterKeyDatesDelivery:
                            return "DeliveryDatePage";

                        case ActionParameterKeyDatesLastDayWorked:
                            return "LastWorkDatePage";

                        case ActionParameterKeyDatesReturnToWork:
                            return "ReturnToWorkPage";

                        case ActionParameterLettersAndDocuments:
                            return "LettersAndDocumentsPage";

                        case ActionParameterSendAMessage:
                            return "SendAMessagePage";

                        case ActionParameterUpload:
                            return "UploadDocumentPage";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Sets InputText only while it is null and the action is SingleField with parameter Date,
        /// ignoring case. Once set, later changes to type or parameter do not reset it, and other
        /// types leave it null.
        /// </summary>
        private void InitializeInputText()
        {
            if (InputText == null)
            {
                if (ActionTypeText?.Equals(ActionTypeTextSingleField, StringComparison.InvariantCultureIgnoreCase) ?? false)
                {
                    if (ActionParameterText?.Equals(ActionParameterDate, StringComparison.InvariantCultureIgnoreCase) ?? false)
                    {
                        InputText = AppResources.Text_SelectDate;
                    }
                }
            }
        }
    }
}
