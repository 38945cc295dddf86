/*
 * Models the return-to-work form as seven ValidatableProperty fields on BaseValidatableModel. The
 * constructor builds them with their names and a callback into IsValid(false), then collects them
 * once into the list that FullPropertyList returns. IsValid sets each property's Error. The date
 * and the work status are always required, while the transition plan and the restrictions are
 * required and length-limited only when their matching indicator is false. WorkStatus holds a
 * display label, which WorkStatusCode turns into a two-letter code.
 */
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class ReturnToWork : BaseValidatableModel
    {
        #region Constants
        
        public const string WorkStatusFullTimeCode = "FT";
        public const string WorkStatusPartTimeCode = "PT";
        public const int ExpectedTransitionPlanMaxLength = 1200;
        public const int WorkRestrictionsMaxLength = 1200;
        /// <summary>
        /// Read from AppResources once, when the type is initialized; WorkStatusCode compares
        /// WorkStatus.Value against these strings.
        /// </summary>
        public static readonly string WorkStatusFullTime = AppResources.ReturnToWork_Label_FullTime;
        public static readonly string WorkStatusPartTime = AppResources.ReturnToWork_Label_PartTime;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Built once in the constructor, so FullPropertyList returns the same instance on every
        /// read.
        /// </summary>
        private readonly List<IValidatableProperty> fullPropertyList;

        #endregion Fields

        #region Constructors

        public ReturnToWork()
        {
            ExpectedTransitionPlan = new ValidatableProperty<string>(() => IsValid(false), nameof(ReturnToWork.ExpectedTransitionPlan));
            NormalWorkDutiesIndicator = new ValidatableProperty<bool>(() => IsValid(false), nameof(ReturnToWork.NormalWorkDutiesIndicator));
            NormalWorkScheduleIndicator = new ValidatableProperty<bool>(() => IsValid(false), nameof(ReturnToWork.NormalWorkScheduleIndicator));
            PayUnchangedIndicator = new ValidatableProperty<bool>(() => IsValid(false), nameof(ReturnToWork.PayUnchangedIndicator));
            ReturnToWorkDate = new ValidatableProperty<string>(() => IsValid(false), nameof(ReturnToWork.ReturnToWorkDate));
            WorkRestrictions = new ValidatableProperty<string>(() => IsValid(false), nameof(ReturnToWork.WorkRestrictions));
            WorkStatus = new ValidatableProperty<string>(() => IsValid(false), nameof(ReturnToWork.WorkStatus));

            // Filled only after all seven properties exist, since it stores references to them.
            fullPropertyList = new List<IValidatableProperty>()
            {
                ExpectedTransitionPlan,
                NormalWorkDutiesIndicator,
                NormalWorkScheduleIndicator,
                PayUnchangedIndicator,
                ReturnToWorkDate,
                WorkRestrictions,
                WorkStatus
            };

            ExpectedTransitionPlan.Value = string.Empty;
            // The indicators start true, so ExpectedTransitionPlan and WorkRestrictions stay
            // optional until NormalWorkScheduleIndicator or NormalWorkDutiesIndicator is cleared.
            // PayUnchangedIndicator has no rule in IsValid.
            NormalWorkDutiesIndicator.Value = true;
            NormalWorkScheduleIndicator.Value = true;
            PayUnchangedIndicator.Value = true;
            ReturnToWorkDate.Value = string.Empty;
            WorkRestrictions.Value = string.Empty;
            WorkStatus.Value = string.Empty;
        }

        #endregion Constructors

        #region Properties

        public ValidatableProperty<string> ExpectedTransitionPlan { get; }
        public override List<IValidatableProperty> FullPropertyList => fullPropertyList;
        public override string ModelName => nameof(ReturnToWork);
        public ValidatableProperty<bool> NormalWorkDutiesIndicator { get; }
        public ValidatableProperty<bool> NormalWorkScheduleIndicator { get; }
        public ValidatableProperty<bool> PayUnchangedIndicator { get; }
        public ValidatableProperty<string> ReturnToWorkDate { get; }
        public ValidatableProperty<string> WorkRestrictions { get; }
        public ValidatableProperty<string> WorkStatus { get; }
        /// <summary>
        /// ?? binds tighter than ?:, so each test reads as (equal to label) ?? false. The full-time
        /// label gives FT and the part-time label gives PT; null or any other text gives an empty
        /// string. string.Equals here is ordinal and case-sensitive.
        /// </summary>
        public string WorkStatusCode => WorkStatus.Value?.Equals(WorkStatusFullTime) ?? false ? WorkStatusFullTimeCode : WorkStatus.Value?.Equals(WorkStatusPartTime) ?? false ? WorkStatusPartTimeCode : string.Empty;

        #endregion Properties

        #region Methods

        /// <summary>
        /// With fullValidation false, only dirty properties are rechecked. Clearing an indicator on
        /// its own does not rerun the dependent text rule, which waits until that text is dirty or
        /// a full run happens.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            // Return To Work Date validation
            if (ReturnToWorkDate.IsDirty || fullValidation)
            {
                // Blank text is required and a parsed date after today fails. Text that does not
                // parse clears the error.
                if (string.IsNullOrWhiteSpace(ReturnToWorkDate.Value))
                    ReturnToWorkDate.Error = AppResources.ReturnToWork_ValidationError_ReturnToWorkDate_Required;
                else if (System.DateTime.TryParse(ReturnToWorkDate.Value, out System.DateTime actualDeliveryDate) && actualDeliveryDate > System.DateTime.Now.Date)
                    ReturnToWorkDate.Error = AppResources.ReturnToWork_ValidationError_ReturnToWorkDate_LessThanOrEqualTo_CurrentDate;
                else
                    ReturnToWorkDate.Error = null;
            }

            // Work Status validation
            if (WorkStatus.IsDirty || fullValidation)
            {
                // Only presence is checked, so any non-blank text passes even if WorkStatusCode
                // maps it to an empty string.
                if (string.IsNullOrWhiteSpace(WorkStatus.Value))
                    WorkStatus.Error = AppResources.ReturnToWork_ValidationError_WorkStatus_Required;
                else
                    WorkStatus.Error = null;
            }

            // Expected Transition Plan validation
            if (ExpectedTransitionPlan.IsDirty || fullValidation)
            {
                // Length is read only when the indicator is false and the text is non-blank, so a
                // null value never reaches it. For example, with the indicator false, 1201
                // characters gives the max-length message formatted with 1200. With the indicator
                // true, both checks are skipped and the error is cleared.
                if (!NormalWorkScheduleIndicator.Value && string.IsNullOrWhiteSpace(ExpectedTransitionPlan.Value))
                    ExpectedTransitionPlan.Error = AppResources.ReturnToWork_ValidationError_ExpectedTranslationPlan_Required;
                else if (!NormalWorkScheduleIndicator.Value && ExpectedTransitionPlan.Value.Length > ExpectedTransitionPlanMaxLength)
                    ExpectedTransitionPlan.Error = string.Format(AppResources.ReturnToWork_ValidationError_ExpectedTranslationPlan_MaxLength, ExpectedTransitionPlanMaxLength);
                else
                    ExpectedTransitionPlan.Error = null;
            }

            // Work Restrictions validation
            if (WorkRestrictions.IsDirty || fullValidation)
            {
                // Same pattern as the transition plan, keyed on NormalWorkDutiesIndicator instead.
                if (!NormalWorkDutiesIndicator.Value &&  string.IsNullOrWhiteSpace(WorkRestrictions.Value))
                    WorkRestrictions.Error = AppResources.ReturnToWork_ValidationError_WorkRestrictions_Required;
                else if (!NormalWorkDutiesIndicator.Value && WorkRestrictions.Value.Length > WorkRestrictionsMaxLength)
                    WorkRestrictions.Error = string.Format(AppResources.ReturnToWork_ValidationError_WorkRestrictions_MaxLength, WorkRestrictionsMaxLength);
                else
                    WorkRestrictions.Error = null;
            }

            // HasAnyErrors is inherited from the base model.
            return !HasAnyErrors;
        }

        #endregion Methods
    }
}
