/*
 * Holds one static class of public string constants, grouped by a screen prefix, whose values
 * mostly repeat their own names in the form Prefix_Kind_Element, with a few values that are
 * suffixes, open prefixes or differ from their names.
 */
namespace Calvovo.Mobile.App.Customer.Views
{
    /// <summary>
    /// A static class cannot be instantiated, and its const fields are implicitly static
    /// compile-time constants. Their values are copied into any code that reads them when that code
    /// is compiled, so changing a value here takes effect elsewhere only after the referencing code
    /// is rebuilt. Being constants, they can also appear in attribute arguments and switch case
    /// labels. The entries are grouped by prefix in a mostly alphabetical order. Nothing in the
    /// class reads that order, so new entries can go anywhere, though keeping them beside their
    /// group keeps each screen's set easy to scan.
    /// </summary>
    public static class AutomationIds
    {
        /// <summary>
        /// Most values here split on underscores into three parts: the screen prefix, a control
        /// kind such as Button, Image, Label or Picker, and an element name. For example,
        /// "AbsenceHistory_Picker_MonthPicker" gives AbsenceHistory, Picker and MonthPicker. The
        /// value repeats the constant name, but the compiler does not enforce that. Renaming a
        /// constant with a refactoring tool leaves its string unchanged unless the string is edited
        /// as well, and any code that matches on the string keeps seeing the old text.
        /// </summary>
        public const string AbsenceHistory_Button_AddAbsence = "AbsenceHistory_Button_AddAbsence";
        public const string AbsenceHistory_Image_NavHeaderInfo = "AbsenceHistory_Image_NavHeaderInfo";
        public const string AbsenceHistory_Label_NavHeader = "AbsenceHistory_Label_NavHeader";
        public const string AbsenceHistory_Picker_MonthPicker = "AbsenceHistory_Picker_MonthPicker";
        public const string AbsenceHistory_Label_NoItems = "AbsenceHistory_Label_NoItems";
        /// <summary>
        /// AbsenceHistoryFilter and AbsenceHistoryLoading are separate prefixes that begin with the
        /// same letters as AbsenceHistory. A plain StartsWith("AbsenceHistory") test matches all
        /// three groups. Including the underscore keeps them apart:
        /// "AbsenceHistoryFilter_Button_ApplyFilter" does not start with "AbsenceHistory_", because
        /// the character after AbsenceHistory is F.
        /// </summary>
        public const string AbsenceHistoryFilter_Button_ApplyFilter = "AbsenceHistoryFilter_Button_ApplyFilter";
        public const string AbsenceHistoryLoading_Button_Close = "AbsenceHistoryLoading_Button_Close";
        /// <summary>
        /// This value has only two parts, prefix and Container, with no kind segment. Code that
        /// expects three underscore-separated parts gets just two from it. The Label and Image
        /// names in this group (ProductIcon, BenefitName, BenefitStatus, BenefitStatusExplanation,
        /// Loading) are repeated under the BenefitDetailLoading prefix further down, so the two
        /// sets differ only in their prefix.
        /// </summary>
        public const string AbsenceHistoryLoading_Container = "AbsenceHistoryLoading_Container";
        public const string AbsenceHistoryLoading_Image_ProductIcon = "AbsenceHistoryLoading_Image_ProductIcon";
        public const string AbsenceHistoryLoading_Label_BenefitName = "AbsenceHistoryLoading_Label_BenefitName";
        public const string AbsenceHistoryLoading_Label_BenefitStatus = "AbsenceHistoryLoading_Label_BenefitStatus";
        public const string AbsenceHistoryLoading_Label_BenefitStatusExplanation = "AbsenceHistoryLoading_Label_BenefitStatusExplanation";
        public const string AbsenceHistoryLoading_Label_Loading = "AbsenceHistoryLoading_Label_Loading";
        /// <summary>
        /// These Absences entries are distinct strings from the AbsenceHistory ones, even where the
        /// element name is the same. Absences_Button_AddAbsence and
        /// AbsenceHistory_Button_AddAbsence differ in their first part, and
        /// BenefitDetail_Button_AddAbsence is a third separate value.
        /// </summary>
        public const string Absences_Label_Title = "Absences_Label_Title";
        public const string Absences_Label_NoActiveLeaveMessage = "Absences_Label_NoActiveLeaveMessage";
        public const string Absences_Label_AddAbsence = "Absences_Label_AddAbsence";
        public const string Absences_Label_AbsenceHistory = "Absences_Label_AbsenceHistory";
        public const string Absences_Label_AvailableLeaveTime = "Absences_Label_AvailableLeaveTime";
        public const string Absences_Button_AvailableLeaveTime = "Absences_Button_AvailableLeaveTime";
        public const string Absences_Button_AddAbsence = "Absences_Button_AddAbsence";
        /// <summary>
        /// The kind segment here is RightHeaderButton, not Button. Code that sorts values by kind
        /// therefore puts this one in its own bucket. RightHeaderButton also appears as an element
        /// name in CustomHeader_Button_RightHeaderButton, where it is the last part and Button is
        /// the kind.
        /// </summary>
        public const string Absences_RightHeaderButton_Search = "Absences_RightHeaderButton_Search";
        /// <summary>
        /// The Account group is the largest in the class. It holds Label, Button, Input, Image,
        /// InputLabel, InputBottomLabel and Switch kinds, and its element names are reused across
        /// the kinds. For example, FirstName appears as Account_Input_FirstName,
        /// Account_InputLabel_FirstName and Account_InputBottomLabel_FirstName.
        /// </summary>
        public const string Account_Label_Date = "Account_Label_Date";
        public const string Account_Label_NameAndEmail = "Account_Label_NameAndEmail";
        public const string Account_Label_UserName = "Account_Label_UserName";
        public const string Account_Label_ContactInfo = "Account_Label_ContactInfo";
        public const string Account_Label_AccountSecurity = "Account_Label_AccountSecurity";
        public const string Account_Label_LocalAuthPrefs = "Account_Label_LocalAuthPrefs";
        public const string Account_Label_LocalAuthPrefsDescription = "Account_Label_LocalAuthPrefsDescription";
        public const string Account_Label_LocalAuth = "Account_Label_LocalAuth";
        public const string Account_Button_Cancel = "Account_Button_Cancel";
        public const string Account_Button_Edit = "Account_Button_Edit";
        public const string Account_Button_Save = "Account_Button_Save";
        /// <summary>
        /// The thirteen Input values that start here are matched by only eleven InputLabel values
        /// and eleven InputBottomLabel values. Password and SecurityAnswerReadOnly have an Input
        /// entry and no label entries. So a lookup that builds "Account_InputLabel_" + element from
        /// an Input name finds nothing for those two.
        /// </summary>
        public const string Account_Input_FirstName = "Account_Input_FirstName";
        public const string Account_Input_MiddleName = "Account_Input_MiddleName";
        public const string Account_Input_LastName = "Account_Input_LastName";
        public const string Account_Input_Suffix = "Account_Input_Suffix";
        public const string Account_Input_Email = "Account_Input_Email";
        public const string Account_Input_PhoneNumber = "Account_Input_PhoneNumber";
        /// <summary>
        /// The plain Password input sits beside CurrentPassword, NewPassword and
        /// ConfirmNewPassword. Its element name is shorter, so it is a separate string:
        /// "Account_Input_Password" is not a prefix of "Account_Input_CurrentPassword", because the
        /// part after the second underscore differs from its first letter.
        /// </summary>
        public const string Account_Input_Password = "Account_Input_Password";
        public const string Account_Input_CurrentPassword = "Account_Input_CurrentPassword";
        public const string Account_Input_NewPassword = "Account_Input_NewPassword";
        public const string Account_Input_ConfirmNewPassword = "Account_Input_ConfirmNewPassword";
        public const string Account_Input_SecurityQuestion = "Account_Input_SecurityQuestion";
        /// <summary>
        /// SecurityAnswerReadOnly and SecurityAnswer share a leading element name. A
        /// StartsWith("Account_Input_SecurityAnswer") test matches both, while an equality test
        /// separates them. SecurityAnswerReadOnly has no InputLabel or InputBottomLabel partner.
        /// </summary>
        public const string Account_Input_SecurityAnswerReadOnly = "Account_Input_SecurityAnswerReadOnly";
        public const string Account_Input_SecurityAnswer = "Account_Input_SecurityAnswer";
        /// <summary>
        /// Four Image values name a field followed by Visibility: CurrentPassword, NewPassword,
        /// ConfirmNewPassword and SecurityAnswer. The plain Password input has no Visibility entry
        /// here. ChangePassword, ChangeUserName and SetNewPassword follow the same
        /// Image_FieldVisibility form under their own prefixes, while AuthorizationForm and Login
        /// use other shapes.
        /// </summary>
        public const string Account_Image_CurrentPasswordVisibility = "Account_Image_CurrentPasswordVisibility";
        public const string Account_Image_NewPasswordVisibility = "Account_Image_NewPasswordVisibility";
        public const string Account_Image_ConfirmNewPasswordVisibility = "Account_Image_ConfirmNewPasswordVisibility";
        public const string Account_Image_SecurityAnswerVisibility = "Account_Image_SecurityAnswerVisibility";
        /// <summary>
        /// The InputLabel values follow the same field order as the Input values above, leaving out
        /// Password and SecurityAnswerReadOnly. With the InputBottomLabel block below, each of
        /// these eleven fields has three strings that differ only in the middle part.
        /// </summary>
        public const string Account_InputLabel_FirstName = "Account_InputLabel_FirstName";
        public const string Account_InputLabel_MiddleName = "Account_InputLabel_MiddleName";
        public const string Account_InputLabel_LastName = "Account_InputLabel_LastName";
        public const string Account_InputLabel_Suffix = "Account_InputLabel_Suffix";
        public const string Account_InputLabel_Email = "Account_InputLabel_Email";
        public const string Account_InputLabel_PhoneNumber = "Account_InputLabel_PhoneNumber";
        public const string Account_InputLabel_CurrentPassword = "Account_InputLabel_CurrentPassword";
        public const string Account_InputLabel_NewPassword = "Account_InputLabel_NewPassword";
        public const string Account_InputLabel_ConfirmNewPassword = "Account_InputLabel_ConfirmNewPassword";
        public const string Account_InputLabel_SecurityQuestion = "Account_InputLabel_SecurityQuestion";
        public const string Account_InputLabel_SecurityAnswer = "Account_InputLabel_SecurityAnswer";
        /// <summary>
        /// The InputBottomLabel kind is a single segment. "Account_InputBottomLabel_Email" splits
        /// into three parts just like "Account_InputLabel_Email", so code that splits on
        /// underscores sees only the kind change between the two.
        /// </summary>
        public const string Account_InputBottomLabel_FirstName = "Account_InputBottomLabel_FirstName";
        public const string Account_InputBottomLabel_MiddleName = "Account_InputBottomLabel_MiddleName";
        public const string Account_InputBottomLabel_LastName = "Account_InputBottomLabel_LastName";
        public const string Account_InputBottomLabel_Suffix = "Account_InputBottomLabel_Suffix";
        public const string Account_InputBottomLabel_Email = "Account_InputBottomLabel_Email";
        public const string Account_InputBottomLabel_PhoneNumber = "Account_InputBottomLabel_PhoneNumber";
        public const string Account_InputBottomLabel_CurrentPassword = "Account_InputBottomLabel_CurrentPassword";
        public const string Account_InputBottomLabel_NewPassword = "Account_InputBottomLabel_NewPassword";
        public const string Account_InputBottomLabel_ConfirmNewPassword = "Account_InputBottomLabel_ConfirmNewPassword";
        public const string Account_InputBottomLabel_SecurityQuestion = "Account_InputBottomLabel_SecurityQuestion";
        public const string Account_InputBottomLabel_SecurityAnswer = "Account_InputBottomLabel_SecurityAnswer";
        /// <summary>
        /// This Switch pairs by element name with Account_Label_LocalAuth above.
        /// LocalAuthentication_Switch_LocalAuth, lower down, has the same kind and element but a
        /// different prefix, so the two are separate strings.
        /// </summary>
        public const string Account_Switch_LocalAuth = "Account_Switch_LocalAuth";
        /// <summary>
        /// Activation uses a four-entry set: Action, Close, Message and Title. ForceUpdate,
        /// LocalAuthentication, SetNewPassword, TouchLogin and VerifySecurityAnswer reuse
        /// Button_Action, Label_Message and Label_Title under their own prefixes, so the same
        /// element name never clashes across screens.
        /// </summary>
        public const string Activation_Button_Action = "Activation_Button_Action";
        public const string Activation_Button_Close = "Activation_Button_Close";
        public const string Activation_Label_Message = "Activation_Label_Message";
        public const string Activation_Label_Title = "Activation_Label_Title";
        /// <summary>
        /// AddAbsence_Header has two parts with no kind segment. Many other groups have a Header
        /// entry of the same two-part shape, such as ADARequest_Header, Attachments_Header and
        /// ChangePassword_Header.
        /// </summary>
        public const string AddAbsence_Header = "AddAbsence_Header";
        public const string AddAbsence_Button_Close = "AddAbsence_Button_Close";
        public const string AddAbsence_Button_Submit = "AddAbsence_Button_Submit";
        /// <summary>
        /// DatePicker, TimePicker and AppointmentTimePicker are two-part values where the control
        /// type is part of the last segment rather than a separate kind. They are not in the Picker
        /// kind that the four Picker_ values below use.
        /// </summary>
        public const string AddAbsence_DatePicker = "AddAbsence_DatePicker";
        public const string AddAbsence_Label_PTOMessage = "AddAbsence_Label_PTOMessage";
        public const string AddAbsence_Label_PFLMessage = "AddAbsence_Label_PFLMessage";
        public const string AddAbsence_Label_Title = "AddAbsence_Label_Title";
        public const string AddAbsence_Picker_AbsenceReason = "AddAbsence_Picker_AbsenceReason";
        public const string AddAbsence_TimePicker = "AddAbsence_TimePicker";
        public const string AddAbsence_AppointmentTimePicker = "AddAbsence_AppointmentTimePicker";
        /// <summary>
        /// The Picker element names here do not all match the Input element names further down.
        /// Picker_IncludeLunch pairs with nothing, because the Input is IncludeLunchDinner, while
        /// Picker_IncludeOvertime does match Input_IncludeOvertime. Picker_BreakHoursPicker and
        /// Picker_BreakMinutesPicker repeat Picker in the element name.
        /// </summary>
        public const string AddAbsence_Picker_IncludeLunch = "AddAbsence_Picker_IncludeLunch";
        public const string AddAbsence_Picker_IncludeOvertime = "AddAbsence_Picker_IncludeOvertime";
        public const string AddAbsence_Picker_BreakHoursPicker = "AddAbsence_Picker_BreakHoursPicker";
        public const string AddAbsence_Picker_BreakMinutesPicker = "AddAbsence_Picker_BreakMinutesPicker";
        /// <summary>
        /// Label_BreakTime stands alone, and the break fields that follow are split into hours and
        /// minutes. Each of those has an Input, InputLabel and InputBottomLabel value, in that
        /// order.
        /// </summary>
        public const string AddAbsence_Label_BreakTime = "AddAbsence_Label_BreakTime";
        /// <summary>
        /// From here to the end of the group, fields come in blocks of three in the order Input,
        /// InputLabel, InputBottomLabel. There are seventeen such blocks, from BreakHours through
        /// OvertimeEndTime. Given an Input value, swapping the middle part for InputLabel or
        /// InputBottomLabel yields the other two strings of the same block.
        /// </summary>
        public const string AddAbsence_Input_BreakHours = "AddAbsence_Input_BreakHours";
        public const string AddAbsence_InputLabel_BreakHours = "AddAbsence_InputLabel_BreakHours";
        public const string AddAbsence_InputBottomLabel_BreakHours = "AddAbsence_InputBottomLabel_BreakHours";
        public const string AddAbsence_Input_BreakMinutes = "AddAbsence_Input_BreakMinutes";
        public const string AddAbsence_InputLabel_BreakMinutes = "AddAbsence_InputLabel_BreakMinutes";
        public const string AddAbsence_InputBottomLabel_BreakMinutes = "AddAbsence_InputBottomLabel_BreakMinutes";
        /// <summary>
        /// The start and end of the absence are each held as two fields, one with the Day suffix
        /// and one with the Time suffix. EndDateDay and EndDateTime share the start "EndDate", so a
        /// prefix test on "AddAbsence_Input_EndDate" matches both.
        /// </summary>
        public const string AddAbsence_Input_EndDateDay = "AddAbsence_Input_EndDateDay";
        public const string AddAbsence_InputLabel_EndDateDay = "AddAbsence_InputLabel_EndDateDay";
        public const string AddAbsence_InputBottomLabel_EndDateDay = "AddAbsence_InputBottomLabel_EndDateDay";
        public const string AddAbsence_Input_EndDateTime = "AddAbsence_Input_EndDateTime";
        public const string AddAbsence_InputLabel_EndDateTime = "AddAbsence_InputLabel_EndDateTime";
        public const string AddAbsence_InputBottomLabel_EndDateTime = "AddAbsence_InputBottomLabel_EndDateTime";
        public const string AddAbsence_Input_StartDateDay = "AddAbsence_Input_StartDateDay";
        public const string AddAbsence_InputLabel_StartDateDay = "AddAbsence_InputLabel_StartDateDay";
        public const string AddAbsence_InputBottomLabel_StartDateDay = "AddAbsence_InputBottomLabel_StartDateDay";
        public const string AddAbsence_Input_StartDateTime = "AddAbsence_Input_StartDateTime";
        public const string AddAbsence_InputLabel_StartDateTime = "AddAbsence_InputLabel_StartDateTime";
        public const string AddAbsence_InputBottomLabel_StartDateTime = "AddAbsence_InputBottomLabel_StartDateTime";
        /// <summary>
        /// Label_StartDateTime is followed by the same name with _Error and _Value appended. These
        /// values split into four parts on underscores. For example,
        /// "AddAbsence_Label_StartDateTime_Error" gives AddAbsence, Label, StartDateTime and Error.
        /// The same base, _Error, _Value shape recurs for Other below and in ReturnToWork and
        /// DeliveryDate.
        /// </summary>
        public const string AddAbsence_Label_StartDateTime = "AddAbsence_Label_StartDateTime";
        public const string AddAbsence_Label_StartDateTime_Error = "AddAbsence_Label_StartDateTime_Error";
        public const string AddAbsence_Label_StartDateTime_Value = "AddAbsence_Label_StartDateTime_Value";
        /// <summary>
        /// WhichLeave is also an element name under AvailableLeaveTime and in
        /// SendAMessage_Button_WhichLeave. Each prefix gives a separate string, so
        /// AddAbsence_Input_WhichLeave and AvailableLeaveTime_Input_WhichLeave do not collide.
        /// </summary>
        public const string AddAbsence_Input_WhichLeave = "AddAbsence_Input_WhichLeave";
        public const string AddAbsence_InputLabel_WhichLeave = "AddAbsence_InputLabel_WhichLeave";
        public const string AddAbsence_InputBottomLabel_WhichLeave = "AddAbsence_InputBottomLabel_WhichLeave";
        /// <summary>
        /// AbsenceReason is used by both Picker_AbsenceReason above and this Input block. Those
        /// values differ only in the kind part: "AddAbsence_Picker_AbsenceReason" against
        /// "AddAbsence_Input_AbsenceReason".
        /// </summary>
        public const string AddAbsence_Input_AbsenceReason = "AddAbsence_Input_AbsenceReason";
        public const string AddAbsence_InputLabel_AbsenceReason = "AddAbsence_InputLabel_AbsenceReason";
        public const string AddAbsence_InputBottomLabel_AbsenceReason = "AddAbsence_InputBottomLabel_AbsenceReason";
        public const string AddAbsence_Input_Episode = "AddAbsence_Input_Episode";
        public const string AddAbsence_InputLabel_Episode = "AddAbsence_InputLabel_Episode";
        public const string AddAbsence_InputBottomLabel_Episode = "AddAbsence_InputBottomLabel_Episode";
        public const string AddAbsence_Input_General = "AddAbsence_Input_General";
        public const string AddAbsence_InputLabel_General = "AddAbsence_InputLabel_General";
        public const string AddAbsence_InputBottomLabel_General = "AddAbsence_InputBottomLabel_General";
        public const string AddAbsence_Input_Treatment = "AddAbsence_Input_Treatment";
        public const string AddAbsence_InputLabel_Treatment = "AddAbsence_InputLabel_Treatment";
        public const string AddAbsence_InputBottomLabel_Treatment = "AddAbsence_InputBottomLabel_Treatment";
        public const string AddAbsence_Input_Other = "AddAbsence_Input_Other";
        public const string AddAbsence_InputLabel_Other = "AddAbsence_InputLabel_Other";
        public const string AddAbsence_InputBottomLabel_Other = "AddAbsence_InputBottomLabel_Other";
        public const string AddAbsence_Input_AppointmentTime = "AddAbsence_Input_AppointmentTime";
        public const string AddAbsence_InputLabel_AppointmentTime = "AddAbsence_InputLabel_AppointmentTime";
        public const string AddAbsence_InputBottomLabel_AppointmentTime = "AddAbsence_InputBottomLabel_AppointmentTime";
        /// <summary>
        /// Other has an Input block above and a Label, Label_Other_Error and Label_Other_Value set
        /// here, following the same four-part pattern as StartDateTime.
        /// </summary>
        public const string AddAbsence_Label_Other = "AddAbsence_Label_Other";
        public const string AddAbsence_Label_Other_Error = "AddAbsence_Label_Other_Error";
        public const string AddAbsence_Label_Other_Value = "AddAbsence_Label_Other_Value";
        /// <summary>
        /// The IncludeLunchDinner block is named differently from Picker_IncludeLunch. A search for
        /// the element name IncludeLunch still finds this block by substring, because
        /// IncludeLunchDinner begins with it, but an exact element comparison does not.
        /// </summary>
        public const string AddAbsence_Input_IncludeLunchDinner = "AddAbsence_Input_IncludeLunchDinner";
        public const string AddAbsence_InputLabel_IncludeLunchDinner = "AddAbsence_InputLabel_IncludeLunchDinner";
        public const string AddAbsence_InputBottomLabel_IncludeLunchDinner = "AddAbsence_InputBottomLabel_IncludeLunchDinner";
        public const string AddAbsence_Input_IncludeOvertime = "AddAbsence_Input_IncludeOvertime";
        public const string AddAbsence_InputLabel_IncludeOvertime = "AddAbsence_InputLabel_IncludeOvertime";
        public const string AddAbsence_InputBottomLabel_IncludeOvertime = "AddAbsence_InputBottomLabel_IncludeOvertime";
        /// <summary>
        /// OvertimeBeginTime and OvertimeEndTime close the AddAbsence group. With them the count of
        /// Input, InputLabel, InputBottomLabel blocks in this group reaches seventeen.
        /// </summary>
        public const string AddAbsence_Input_OvertimeBeginTime = "AddAbsence_Input_OvertimeBeginTime";
        public const string AddAbsence_InputLabel_OvertimeBeginTime = "AddAbsence_InputLabel_OvertimeBeginTime";
        public const string AddAbsence_InputBottomLabel_OvertimeBeginTime = "AddAbsence_InputBottomLabel_OvertimeBeginTime";
        public const string AddAbsence_Input_OvertimeEndTime = "AddAbsence_Input_OvertimeEndTime";
        public const string AddAbsence_InputLabel_OvertimeEndTime = "AddAbsence_InputLabel_OvertimeEndTime";
        public const string AddAbsence_InputBottomLabel_OvertimeEndTime = "AddAbsence_InputBottomLabel_OvertimeEndTime";
        /// <summary>
        /// Odd names such as ADARequest are used as they stand. Within the group, Editor is a kind
        /// with two elements, Edit and Label. Edit also has InputLabel and InputBottomLabel values
        /// but no Input value.
        /// </summary>
        public const string ADARequest_Button_Submit = "ADARequest_Button_Submit";
        public const string ADARequest_Editor_Edit = "ADARequest_Editor_Edit";
        public const string ADARequest_Editor_Label = "ADARequest_Editor_Label";
        public const string ADARequest_Header = "ADARequest_Header";
        public const string ADARequest_InputBottomLabel_Edit = "ADARequest_InputBottomLabel_Edit";
        public const string ADARequest_InputLabel_Edit = "ADARequest_InputLabel_Edit";
        public const string ADARequest_Label_AfterSubmission = "ADARequest_Label_AfterSubmission";
        /// <summary>
        /// These two values have four parts, with MessageBody as a shared base. The remaining-count
        /// element here is spelled CharactersRemaining, as in
        /// UploadDocs_Label_Notes_CharactersRemaining. SendAMessage_Label_MessageBody_CharRemaining
        /// uses the shorter CharRemaining, so a substring search for "CharactersRemaining" does not
        /// find that one.
        /// </summary>
        public const string ADARequest_Label_MessageBody_CharactersRemaining = "ADARequest_Label_MessageBody_CharactersRemaining";
        public const string ADARequest_Label_MessageBody_Error = "ADARequest_Label_MessageBody_Error";
        public const string ADARequest_Label_Title = "ADARequest_Label_Title";
        public const string ADARequest_Label_TopName = "ADARequest_Label_TopName";
        public const string ADARequest_Label_TopDescription = "ADARequest_Label_TopDescription";
        public const string ADARequest_Label_TopExamplesTitle = "ADARequest_Label_TopExamplesTitle";
        public const string ADARequest_Label_TopExamples = "ADARequest_Label_TopExamples";
        /// <summary>
        /// Attachments introduces ListView as a kind. Other groups reuse it in both three-part
        /// forms, such as LettersAndDocuments_ListView_FromYou, and two-part forms, such as
        /// Attachments_ListView and Forms_ListView.
        /// </summary>
        public const string Attachments_Header = "Attachments_Header";
        public const string Attachments_Label_NoAttachments = "Attachments_Label_NoAttachments";
        public const string Attachments_ListView = "Attachments_ListView";
        public const string Attachments_Label_MainLetterDate = "Attachments_Label_MainLetterDate";
        public const string Attachments_Label_MainLetterSubtitle = "Attachments_Label_MainLetterSubtitle";
        public const string Attachments_Label_MainLetterTitle = "Attachments_Label_MainLetterTitle";
        /// <summary>
        /// AuthorizationForm lists its Input, InputLabel and InputBottomLabel values grouped by
        /// kind rather than by field. All three kinds still cover the same three elements:
        /// InsuredName, Relationship and SSN. Relationship has both a Picker and an Input value.
        /// </summary>
        public const string AuthorizationForm_Button_Accept = "AuthorizationForm_Button_Accept";
        public const string AuthorizationForm_Button_Close = "AuthorizationForm_Button_Close";
        public const string AuthorizationForm_Picker_Relationship = "AuthorizationForm_Picker_Relationship";
        public const string AuthorizationForm_Input_InsuredName = "AuthorizationForm_Input_InsuredName";
        public const string AuthorizationForm_Input_Relationship = "AuthorizationForm_Input_Relationship";
        public const string AuthorizationForm_Input_SSN = "AuthorizationForm_Input_SSN";
        public const string AuthorizationForm_InputLabel_InsuredName = "AuthorizationForm_InputLabel_InsuredName";
        public const string AuthorizationForm_InputLabel_Relationship = "AuthorizationForm_InputLabel_Relationship";
        public const string AuthorizationForm_InputLabel_SSN = "AuthorizationForm_InputLabel_SSN";
        public const string AuthorizationForm_InputBottomLabel_InsuredName = "AuthorizationForm_InputBottomLabel_InsuredName";
        public const string AuthorizationForm_InputBottomLabel_Relationship = "AuthorizationForm_InputBottomLabel_Relationship";
        public const string AuthorizationForm_InputBottomLabel_SSN = "AuthorizationForm_InputBottomLabel_SSN";
        /// <summary>
        /// VisibilityImage is used here as the kind, with SSN as the element. In the Account,
        /// ChangePassword and ChangeUserName groups the same idea is spelled Image as the kind and
        /// FieldVisibility as the element. A search for "_Image_" therefore misses this value.
        /// </summary>
        public const string AuthorizationForm_VisibilityImage_SSN = "AuthorizationForm_VisibilityImage_SSN";
        public const string AuthorizationForm_Label_ClaimName = "AuthorizationForm_Label_ClaimName";
        public const string AuthorizationForm_Label_Disclaimer1 = "AuthorizationForm_Label_Disclaimer1";
        public const string AuthorizationForm_Label_Disclaimer2 = "AuthorizationForm_Label_Disclaimer2";
        public const string AuthorizationForm_Label_RequiredFieldsLabel = "AuthorizationForm_Label_RequiredFieldsLabel";
        /// <summary>
        /// CustomLabel is a kind of its own. It appears again in
        /// ContactInformation_CustomLabel_SubTitle and in the two Forms_CustomLabel values, and is
        /// separate from the Label kind in every case.
        /// </summary>
        public const string AuthorizationForm_CustomLabel_FormDisplayDescription = "AuthorizationForm_CustomLabel_FormDisplayDescription";
        public const string AuthorizationForm_WebView_FormContent = "AuthorizationForm_WebView_FormContent";
        public const string AuthorizationForm_Header = "AuthorizationForm_Header";
        /// <summary>
        /// AvailableLeaveTime mixes a ListView, two Buttons, several Labels and three Input blocks.
        /// WhichLeave appears as both a Button and an Input element.
        /// </summary>
        public const string AvailableLeaveTime_Header = "AvailableLeaveTime_Header";
        public const string AvailableLeaveTime_ListView = "AvailableLeaveTime_ListView";
        public const string AvailableLeaveTime_Button_WhichLeave = "AvailableLeaveTime_Button_WhichLeave";
        public const string AvailableLeaveTime_Button_Compute = "AvailableLeaveTime_Button_Compute";
        public const string AvailableLeaveTime_Label_BannerText = "AvailableLeaveTime_Label_BannerText";
        /// <summary>
        /// HoursAvailableLabel and HoursAvailableValue put Label and Value inside the element name,
        /// so these stay three-part values. For example,
        /// "AvailableLeaveTime_Label_HoursAvailableValue" splits into AvailableLeaveTime, Label and
        /// HoursAvailableValue. Compare the four-part _Value form in
        /// "AddAbsence_Label_StartDateTime_Value".
        /// </summary>
        public const string AvailableLeaveTime_Label_LeaveTypeName = "AvailableLeaveTime_Label_LeaveTypeName";
        public const string AvailableLeaveTime_Label_HoursAvailableLabel = "AvailableLeaveTime_Label_HoursAvailableLabel";
        public const string AvailableLeaveTime_Label_HoursAvailableValue = "AvailableLeaveTime_Label_HoursAvailableValue";
        public const string AvailableLeaveTime_Label_HoursTakenLabel = "AvailableLeaveTime_Label_HoursTakenLabel";
        public const string AvailableLeaveTime_Label_HoursTakenValue = "AvailableLeaveTime_Label_HoursTakenValue";
        public const string AvailableLeaveTime_Label_BottomText = "AvailableLeaveTime_Label_BottomText";
        /// <summary>
        /// The WhichLeave and SelectDate fields each have an Input, InputLabel and InputBottomLabel
        /// value, in the same order as the AddAbsence blocks.
        /// </summary>
        public const string AvailableLeaveTime_Input_WhichLeave = "AvailableLeaveTime_Input_WhichLeave";
        public const string AvailableLeaveTime_InputLabel_WhichLeave = "AvailableLeaveTime_InputLabel_WhichLeave";
        public const string AvailableLeaveTime_InputBottomLabel_WhichLeave = "AvailableLeaveTime_InputBottomLabel_WhichLeave";
        public const string AvailableLeaveTime_Input_SelectDate = "AvailableLeaveTime_Input_SelectDate";
        public const string AvailableLeaveTime_InputLabel_SelectDate = "AvailableLeaveTime_InputLabel_SelectDate";
        public const string AvailableLeaveTime_InputBottomLabel_SelectDate = "AvailableLeaveTime_InputBottomLabel_SelectDate";
        public const string AvailableLeaveTime_Label_ProtectionMessage = "AvailableLeaveTime_Label_ProtectionMessage";
        public const string AvailableLeaveTime_Label_NoDataMessage = "AvailableLeaveTime_Label_NoDataMessage";
        /// <summary>
        /// BusyIndicator has no underscore and no screen prefix, so it splits into a single part. A
        /// filter that groups values by the text before the first underscore puts it in a group of
        /// its own, and a filter on any Prefix_ pattern leaves it out.
        /// </summary>
        public const string BusyIndicator = "BusyIndicator";
        /// <summary>
        /// Benefits_ is a separate prefix from BenefitDetail_, BenefitDetailButton_ and
        /// BenefitDetailLoading_. A StartsWith("Benefit") test matches all four groups plus the BB
        /// values' constant names but not their values. StartsWith("Benefits_") matches only this
        /// group.
        /// </summary>
        public const string Benefits_Label_GroupHeader = "Benefits_Label_GroupHeader";
        public const string Benefits_Label_Message = "Benefits_Label_Message";
        public const string Benefits_Label_Title = "Benefits_Label_Title";
        public const string Benefits_Label_TitleSmall = "Benefits_Label_TitleSmall";
        public const string Benefits_Button_New = "Benefits_Button_New";
        public const string Benefits_Button_NewSmall = "Benefits_Button_NewSmall";
        public const string Benefits_Button_Search = "Benefits_Button_Search";
        /// <summary>
        /// These three values are "BB1", "BB2" and "BB3". They do not repeat their constant names
        /// and carry no BenefitDetail prefix, so a filter on "BenefitDetail_" does not match them
        /// and code must use these short strings. They are numbered from 1, unlike the 0-based
        /// DirectDepositInterrupter_Label_ and Search_ numbered values.
        /// </summary>
        public const string BenefitDetail_BigButton1 = "BB1";
        public const string BenefitDetail_BigButton2 = "BB2";
        public const string BenefitDetail_BigButton3 = "BB3";
        /// <summary>
        /// The rest of the BenefitDetail group returns to the full Prefix_Kind_Element form. It
        /// includes Grid, Image, Label and Line kinds. Line_Status, Grid_Status, Label_Status and
        /// Image_StatusInfo share the Status element start.
        /// </summary>
        public const string BenefitDetail_Button_AddAbsence = "BenefitDetail_Button_AddAbsence";
        public const string BenefitDetail_Button_Call = "BenefitDetail_Button_Call";
        public const string BenefitDetail_Button_ContactInformation = "BenefitDetail_Button_ContactInformation";
        public const string BenefitDetail_Button_DirectDeposit = "BenefitDetail_Button_DirectDeposit";
        public const string BenefitDetail_Button_Forms = "BenefitDetail_Button_Forms";
        public const string BenefitDetail_Button_SendCalvovoInfo = "BenefitDetail_Button_SendCalvovoInfo";
        public const string BenefitDetail_Button_UploadDocument = "BenefitDetail_Button_UploadDocument";
        public const string BenefitDetail_Grid_BigButtons = "BenefitDetail_Grid_BigButtons";
        public const string BenefitDetail_Grid_ClaimFormCompletion = "BenefitDetail_Grid_ClaimFormCompletion";
        public const string BenefitDetail_Grid_Status = "BenefitDetail_Grid_Status";
        public const string BenefitDetail_Image_ClaimFormCompletionProgress = "BenefitDetail_Image_ClaimFormCompletionProgress";
        public const string BenefitDetail_Image_EditIcon = "BenefitDetail_Image_EditIcon";
        public const string BenefitDetail_Image_NavHeaderInfo = "BenefitDetail_Image_NavHeaderInfo";
        public const string BenefitDetail_Image_ProductIcon = "BenefitDetail_Image_ProductIcon";
        public const string BenefitDetail_Image_StatusInfo = "BenefitDetail_Image_StatusInfo";
        /// <summary>
        /// Label_ClaimFormCompletion and Label_ClaimFormCompletionProgress share a leading element
        /// name. So do Grid_ClaimFormCompletion and Image_ClaimFormCompletionProgress. A prefix
        /// test on "BenefitDetail_Label_ClaimFormCompletion" therefore matches both labels.
        /// </summary>
        public const string BenefitDetail_Label_ClaimFormCompletion = "BenefitDetail_Label_ClaimFormCompletion";
        public const string BenefitDetail_Label_ClaimFormCompletionProgress = "BenefitDetail_Label_ClaimFormCompletionProgress";
        public const string BenefitDetail_Label_Date = "BenefitDetail_Label_Date";
        public const string BenefitDetail_Label_Identifier = "BenefitDetail_Label_Identifier";
        public const string BenefitDetail_Label_Name = "BenefitDetail_Label_Name";
        public const string BenefitDetail_Label_NavHeader = "BenefitDetail_Label_NavHeader";
        public const string BenefitDetail_Label_Product = "BenefitDetail_Label_Product";
        public const string BenefitDetail_Label_Status = "BenefitDetail_Label_Status";
        public const string BenefitDetail_Label_TodoItemCount = "BenefitDetail_Label_TodoItemCount";
        public const string BenefitDetail_Line_Status = "BenefitDetail_Line_Status";
        /// <summary>
        /// BenefitDetailButton values name parts such as Icon, Number, Top1, Top2 and Bottom, with
        /// no per-instance index in the string. The numbered forms in this file are the BB values,
        /// DirectDepositInterrupter_Label_0 to 3, Search_Frame_Suggested_0 to 3 and WelcomePage1 to
        /// 6.
        /// </summary>
        public const string BenefitDetailButton_Image_Icon = "BenefitDetailButton_Image_Icon";
        public const string BenefitDetailButton_Label_Bottom = "BenefitDetailButton_Label_Bottom";
        public const string BenefitDetailButton_Label_Number = "BenefitDetailButton_Label_Number";
        public const string BenefitDetailButton_Label_Top1 = "BenefitDetailButton_Label_Top1";
        public const string BenefitDetailButton_Label_Top2 = "BenefitDetailButton_Label_Top2";
        /// <summary>
        /// BenefitDetailLoading repeats the AbsenceHistoryLoading element set and adds
        /// Label_TodoItemsCount. It has no Button_Close. Both groups share Container as a two-part
        /// value.
        /// </summary>
        public const string BenefitDetailLoading_Container = "BenefitDetailLoading_Container";
        public const string BenefitDetailLoading_Image_ProductIcon = "BenefitDetailLoading_Image_ProductIcon";
        public const string BenefitDetailLoading_Label_BenefitName = "BenefitDetailLoading_Label_BenefitName";
        public const string BenefitDetailLoading_Label_BenefitStatus = "BenefitDetailLoading_Label_BenefitStatus";
        public const string BenefitDetailLoading_Label_BenefitStatusExplanation = "BenefitDetailLoading_Label_BenefitStatusExplanation";
        public const string BenefitDetailLoading_Label_Loading = "BenefitDetailLoading_Label_Loading";
        public const string BenefitDetailLoading_Label_TodoItemsCount = "BenefitDetailLoading_Label_TodoItemsCount";
        /// <summary>
        /// ChangePassword lists each field in the order InputBottomLabel, InputLabel, Input, Image.
        /// The fields run ConfirmNewPassword, NewPassword, CurrentPassword. Code that reads these
        /// by name does not depend on that order.
        /// </summary>
        public const string ChangePassword_Button_Save = "ChangePassword_Button_Save";
        public const string ChangePassword_Header = "ChangePassword_Header";
        public const string ChangePassword_InputBottomLabel_ConfirmNewPassword = "ChangePassword_InputBottomLabel_ConfirmNewPassword";
        public const string ChangePassword_InputLabel_ConfirmNewPassword = "ChangePassword_InputLabel_ConfirmNewPassword";
        public const string ChangePassword_Input_ConfirmNewPassword = "ChangePassword_Input_ConfirmNewPassword";
        public const string ChangePassword_Image_ConfirmNewPasswordVisibility = "ChangePassword_Image_ConfirmNewPasswordVisibility";
        public const string ChangePassword_InputBottomLabel_NewPassword = "ChangePassword_InputBottomLabel_NewPassword";
        public const string ChangePassword_InputLabel_NewPassword = "ChangePassword_InputLabel_NewPassword";
        public const string ChangePassword_Input_NewPassword = "ChangePassword_Input_NewPassword";
        public const string ChangePassword_Image_NewPasswordVisibility = "ChangePassword_Image_NewPasswordVisibility";
        public const string ChangePassword_InputBottomLabel_CurrentPassword = "ChangePassword_InputBottomLabel_CurrentPassword";
        public const string ChangePassword_InputLabel_CurrentPassword = "ChangePassword_InputLabel_CurrentPassword";
        public const string ChangePassword_Input_CurrentPassword = "ChangePassword_Input_CurrentPassword";
        public const string ChangePassword_Image_CurrentPasswordVisibility = "ChangePassword_Image_CurrentPasswordVisibility";
        public const string ChangePassword_Label_Subtitle = "ChangePassword_Label_Subtitle";
        /// <summary>
        /// ChangeSecurityQuestion has the three input kinds for SecurityQuestion and SecurityAnswer
        /// and no Visibility image for either. That is unlike
        /// Account_Image_SecurityAnswerVisibility, which exists for the same element under the
        /// Account prefix.
        /// </summary>
        public const string ChangeSecurityQuestion_Button_Save = "ChangeSecurityQuestion_Button_Save";
        public const string ChangeSecurityQuestion_Header = "ChangeSecurityQuestion_Header";
        public const string ChangeSecurityQuestion_InputBottomLabel_SecurityQuestion = "ChangeSecurityQuestion_InputBottomLabel_SecurityQuestion";
        public const string ChangeSecurityQuestion_InputLabel_SecurityQuestion = "ChangeSecurityQuestion_InputLabel_SecurityQuestion";
        public const string ChangeSecurityQuestion_Input_SecurityQuestion = "ChangeSecurityQuestion_Input_SecurityQuestion";
        public const string ChangeSecurityQuestion_InputBottomLabel_SecurityAnswer = "ChangeSecurityQuestion_InputBottomLabel_SecurityAnswer";
        public const string ChangeSecurityQuestion_InputLabel_SecurityAnswer = "ChangeSecurityQuestion_InputLabel_SecurityAnswer";
        public const string ChangeSecurityQuestion_Input_SecurityAnswer = "ChangeSecurityQuestion_Input_SecurityAnswer";
        public const string ChangeSecurityQuestion_Label_Subtitle = "ChangeSecurityQuestion_Label_Subtitle";
        /// <summary>
        /// ChangeUserName gives each of its three fields (NewUserName, ConfirmNewUserName and
        /// Password) an Image_FieldVisibility value. That makes it the one group here with a
        /// Visibility image on a user name field.
        /// </summary>
        public const string ChangeUserName_Button_Save = "ChangeUserName_Button_Save";
        public const string ChangeUserName_Header = "ChangeUserName_Header";
        public const string ChangeUserName_InputBottomLabel_NewUserName = "ChangeUserName_InputBottomLabel_NewUserName";
        public const string ChangeUserName_InputLabel_NewUserName = "ChangeUserName_InputLabel_NewUserName";
        public const string ChangeUserName_Input_NewUserName = "ChangeUserName_Input_NewUserName";
        public const string ChangeUserName_Image_NewUserNameVisibility = "ChangeUserName_Image_NewUserNameVisibility";
        public const string ChangeUserName_InputBottomLabel_ConfirmNewUserName = "ChangeUserName_InputBottomLabel_ConfirmNewUserName";
        public const string ChangeUserName_InputLabel_ConfirmNewUserName = "ChangeUserName_InputLabel_ConfirmNewUserName";
        public const string ChangeUserName_Input_ConfirmNewUserName = "ChangeUserName_Input_ConfirmNewUserName";
        public const string ChangeUserName_Image_ConfirmNewUserNameVisibility = "ChangeUserName_Image_ConfirmNewUserNameVisibility";
        public const string ChangeUserName_InputBottomLabel_Password = "ChangeUserName_InputBottomLabel_Password";
        public const string ChangeUserName_InputLabel_Password = "ChangeUserName_InputLabel_Password";
        public const string ChangeUserName_Input_Password = "ChangeUserName_Input_Password";
        public const string ChangeUserName_Image_PasswordVisibility = "ChangeUserName_Image_PasswordVisibility";
        public const string ChangeUserName_Label_Subtitle = "ChangeUserName_Label_Subtitle";
        /// <summary>
        /// MessageList and Message are separate elements. "CheckConnection_Label_MessageList"
        /// starts with "CheckConnection_Label_Message", so only an exact comparison tells them
        /// apart.
        /// </summary>
        public const string CheckConnection_Label_Message = "CheckConnection_Label_Message";
        public const string CheckConnection_Label_MessageList = "CheckConnection_Label_MessageList";
        public const string CheckConnection_Label_Title = "CheckConnection_Label_Title";
        /// <summary>
        /// The value is "_Label": it starts with an underscore and has no prefix, so it reads as a
        /// tail rather than a full id. Joining it after another value gives a longer string; for
        /// example, "Profile_Button_Logout" + "_Label" gives "Profile_Button_Logout_Label".
        /// SwitchButton_Label below holds the same "_Label" text, so the two constants cannot be
        /// told apart by value.
        /// </summary>
        public const string ChevronButton_Label = "_Label";
        /// <summary>
        /// The value "_BottomLabel" is a tail in the same way as the line above. Joined after
        /// "Account_Button_Edit" it gives "Account_Button_Edit_BottomLabel". No other constant in
        /// the class holds this text.
        /// </summary>
        public const string ChevronButton_BottomLabel = "_BottomLabel";
        /// <summary>
        /// ClaimContext uses BenefitPicker as the element for both a Button and a Picker, so those
        /// two values differ only in their kind part. SendAMessage_Picker_BenefitPicker has the
        /// same kind and element under another prefix.
        /// </summary>
        public const string ClaimContext_Editor_BenefitDescription = "ClaimContext_Editor_BenefitDescription";
        public const string ClaimContext_Button_BenefitPicker = "ClaimContext_Button_BenefitPicker";
        public const string ClaimContext_Button_Submit = "ClaimContext_Button_Submit";
        /// <summary>
        /// Element name CallCalvovo, used as it stands. ForgotPassword has an element of the same
        /// name under its own prefix.
        /// </summary>
        public const string ClaimContext_Button_CallCalvovo = "ClaimContext_Button_CallCalvovo";
        public const string ClaimContext_Button_Close = "ClaimContext_Button_Close";
        public const string ClaimContext_Picker_BenefitPicker = "ClaimContext_Picker_BenefitPicker";
        /// <summary>
        /// ClaimFormCompletion carries a Header, a ListView and two labels. Its prefix is a single
        /// segment, while BenefitDetail_Label_ClaimFormCompletion uses the same words as an element
        /// name under BenefitDetail.
        /// </summary>
        public const string ClaimFormCompletion_Header = "ClaimFormCompletion_Header";
        public const string ClaimFormCompletion_Label_BenefitName = "ClaimFormCompletion_Label_BenefitName";
        public const string ClaimFormCompletion_Label_Subtitle = "ClaimFormCompletion_Label_Subtitle";
        public const string ClaimFormCompletion_ListView = "ClaimFormCompletion_ListView";
        /// <summary>
        /// CommunicationPreferences pairs a Button and a Label for each of TextingNotifications,
        /// BenefitLetters and W2. The element names match across each pair, so swapping Button for
        /// Label in the middle part maps one to the other.
        /// </summary>
        public const string CommunicationPreferences_Header = "CommunicationPreferences_Header";
        public const string CommunicationPreferences_Label_BannerText = "CommunicationPreferences_Label_BannerText";
        public const string CommunicationPreferences_Button_TextingNotifications = "CommunicationPreferences_Button_TextingNotifications";
        public const string CommunicationPreferences_Label_TextingNotifications = "CommunicationPreferences_Label_TextingNotifications";
        public const string CommunicationPreferences_Label_Question = "CommunicationPreferences_Label_Question";
        public const string CommunicationPreferences_Button_BenefitLetters = "CommunicationPreferences_Button_BenefitLetters";
        public const string CommunicationPreferences_Label_BenefitLetters = "CommunicationPreferences_Label_BenefitLetters";
        public const string CommunicationPreferences_Button_W2 = "CommunicationPreferences_Button_W2";
        public const string CommunicationPreferences_Label_W2 = "CommunicationPreferences_Label_W2";
        /// <summary>
        /// CommunicationPreferencesDelivery is a longer prefix that starts with
        /// CommunicationPreferences. StartsWith("CommunicationPreferences") matches this group, the
        /// one above and CommunicationPreferencesInterrupter. Adding the underscore, as in
        /// "CommunicationPreferences_", matches only the first group.
        /// </summary>
        public const string CommunicationPreferencesDelivery_Header = "CommunicationPreferencesDelivery_Header";
        public const string CommunicationPreferencesDelivery_Label_BannerText = "CommunicationPreferencesDelivery_Label_BannerText";
        public const string CommunicationPreferencesDelivery_Label_PaperlessDeliveryMessage = "CommunicationPreferencesDelivery_Label_PaperlessDeliveryMessage";
        /// <summary>
        /// PaperlessDelivery and MailDelivery each have a Label and a Button. Each also has a
        /// separate Message label, spelled PaperlessDeliveryMessage and MailDeliveryMessage, which
        /// share the leading element name with their plain labels.
        /// </summary>
        public const string CommunicationPreferencesDelivery_Label_PaperlessDelivery = "CommunicationPreferencesDelivery_Label_PaperlessDelivery";
        public const string CommunicationPreferencesDelivery_Button_PaperlessDelivery = "CommunicationPreferencesDelivery_Button_PaperlessDelivery";
        public const string CommunicationPreferencesDelivery_Label_MailDelivery = "CommunicationPreferencesDelivery_Label_MailDelivery";
        public const string CommunicationPreferencesDelivery_Label_MailDeliveryMessage = "CommunicationPreferencesDelivery_Label_MailDeliveryMessage";
        public const string CommunicationPreferencesDelivery_Button_MailDelivery = "CommunicationPreferencesDelivery_Button_MailDelivery";
        public const string CommunicationPreferencesDelivery_Label_BottomMessage = "CommunicationPreferencesDelivery_Label_BottomMessage";
        /// <summary>
        /// The PhoneNumber field here uses a Grid, a Label, an Input and a bottom label. Unlike
        /// most input groups it has no InputLabel value.
        /// </summary>
        public const string CommunicationPreferencesDelivery_Grid_PhoneNumber = "CommunicationPreferencesDelivery_Grid_PhoneNumber";
        public const string CommunicationPreferencesDelivery_Label_PhoneNumber = "CommunicationPreferencesDelivery_Label_PhoneNumber";
        public const string CommunicationPreferencesDelivery_Input_PhoneNumber = "CommunicationPreferencesDelivery_Input_PhoneNumber";
        /// <summary>
        /// The value's kind part is BottomLabelInput, while the constant name says
        /// InputBottomLabel. Code must match the value
        /// "CommunicationPreferencesDelivery_BottomLabelInput_PhoneNumber". A search over values
        /// for "_InputBottomLabel_" does not include this one.
        /// </summary>
        public const string CommunicationPreferencesDelivery_InputBottomLabel_PhoneNumber = "CommunicationPreferencesDelivery_BottomLabelInput_PhoneNumber";
        public const string CommunicationPreferencesDelivery_Label_TextQuestion = "CommunicationPreferencesDelivery_Label_TextQuestion";
        /// <summary>
        /// The Indicator element comes as a Grid and a Switch, with four labels built on it:
        /// IndicatorLabel, IndicatorYesLabel, IndicatorNoLabel and the PleaseNoteMessage label
        /// listed between them. Each of these differs from the others in its element part.
        /// </summary>
        public const string CommunicationPreferencesDelivery_Grid_Indicator = "CommunicationPreferencesDelivery_Grid_Indicator";
        public const string CommunicationPreferencesDelivery_Label_IndicatorLabel = "CommunicationPreferencesDelivery_Label_IndicatorLabel";
        public const string CommunicationPreferencesDelivery_Label_PleaseNoteMessage = "CommunicationPreferencesDelivery_Label_PleaseNoteMessage";
        public const string CommunicationPreferencesDelivery_Label_IndicatorYesLabel = "CommunicationPreferencesDelivery_Label_IndicatorYesLabel";
        public const string CommunicationPreferencesDelivery_Switch_Indicator = "CommunicationPreferencesDelivery_Switch_Indicator";
        public const string CommunicationPreferencesDelivery_Label_IndicatorNoLabel = "CommunicationPreferencesDelivery_Label_IndicatorNoLabel";
        public const string CommunicationPreferencesDelivery_Button_Submit = "CommunicationPreferencesDelivery_Button_Submit";
        /// <summary>
        /// CommunicationPreferencesInterrupter groups its labels into Letters, TextMessage and W2
        /// sets, with each set's element names starting with the set's name. TextMessage has the
        /// most: Title, Subtitle, Question, Disclaimer, Yes and No.
        /// </summary>
        public const string CommunicationPreferencesInterrupter_Button_Continue = "CommunicationPreferencesInterrupter_Button_Continue";
        public const string CommunicationPreferencesInterrupter_Button_Save = "CommunicationPreferencesInterrupter_Button_Save";
        public const string CommunicationPreferencesInterrupter_Label_Title = "CommunicationPreferencesInterrupter_Label_Title";
        public const string CommunicationPreferencesInterrupter_Label_LettersTitle = "CommunicationPreferencesInterrupter_Label_LettersTitle";
        public const string CommunicationPreferencesInterrupter_Label_LettersSubtitle = "CommunicationPreferencesInterrupter_Label_LettersSubtitle";
        public const string CommunicationPreferencesInterrupter_Label_TextMessageTitle = "CommunicationPreferencesInterrupter_Label_TextMessageTitle";
        public const string CommunicationPreferencesInterrupter_Label_TextMessageSubtitle = "CommunicationPreferencesInterrupter_Label_TextMessageSubtitle";
        public const string CommunicationPreferencesInterrupter_Label_TextMessageQuestion = "CommunicationPreferencesInterrupter_Label_TextMessageQuestion";
        public const string CommunicationPreferencesInterrupter_Label_TextMessageDisclaimer = "CommunicationPreferencesInterrupter_Label_TextMessageDisclaimer";
        public const string CommunicationPreferencesInterrupter_Label_TextMessageYes = "CommunicationPreferencesInterrupter_Label_TextMessageYes";
        public const string CommunicationPreferencesInterrupter_Label_TextMessageNo = "CommunicationPreferencesInterrupter_Label_TextMessageNo";
        /// <summary>
        /// The PhoneNumber field here has the full Input, InputLabel and InputBottomLabel set. That
        /// differs from the PhoneNumber field under CommunicationPreferencesDelivery, which uses a
        /// Grid and a Label instead of an InputLabel.
        /// </summary>
        public const string CommunicationPreferencesInterrupter_Input_PhoneNumber = "CommunicationPreferencesInterrupter_Input_PhoneNumber";
        public const string CommunicationPreferencesInterrupter_InputLabel_PhoneNumber = "CommunicationPreferencesInterrupter_InputLabel_PhoneNumber";
        public const string CommunicationPreferencesInterrupter_InputBottomLabel_PhoneNumber = "CommunicationPreferencesInterrupter_InputBottomLabel_PhoneNumber";
        public const string CommunicationPreferencesInterrupter_Label_W2Title = "CommunicationPreferencesInterrupter_Label_W2Title";
        public const string CommunicationPreferencesInterrupter_Label_W2Question = "CommunicationPreferencesInterrupter_Label_W2Question";
        /// <summary>
        /// The value ends in Label_Paperless and the next one in Label_Mail, dropping the W2 found
        /// in the constant names. A search over values for "W2" finds W2Title and W2Question but
        /// not these two.
        /// </summary>
        public const string CommunicationPreferencesInterrupter_Label_W2Paperless = "CommunicationPreferencesInterrupter_Label_Paperless";
        public const string CommunicationPreferencesInterrupter_Label_W2Mail = "CommunicationPreferencesInterrupter_Label_Mail";
        /// <summary>
        /// Required, ResultTitle and ResultMessage end this group as plain three-part labels.
        /// TextPreferencesInterrupter below has its own Label_Required under its own prefix.
        /// </summary>
        public const string CommunicationPreferencesInterrupter_Label_Required = "CommunicationPreferencesInterrupter_Label_Required";
        public const string CommunicationPreferencesInterrupter_Label_ResultTitle = "CommunicationPreferencesInterrupter_Label_ResultTitle";
        public const string CommunicationPreferencesInterrupter_Label_ResultMessage = "CommunicationPreferencesInterrupter_Label_ResultMessage";
        /// <summary>
        /// Contact uses the Frame kind for its two actions, SendMessage and Call, and gives each a
        /// matching Label with the same element name. Frame appears again under UploadDocs and
        /// Search.
        /// </summary>
        public const string Contact_Frame_SendMessage = "Contact_Frame_SendMessage";
        public const string Contact_Frame_Call = "Contact_Frame_Call";
        public const string Contact_Label_SendMessage = "Contact_Label_SendMessage";
        public const string Contact_Label_Call = "Contact_Label_Call";
        public const string Contact_Label_RepAvailability = "Contact_Label_RepAvailability";
        public const string Contact_Label_SubTitle = "Contact_Label_SubTitle";
        public const string Contact_Label_Title = "Contact_Label_Title";
        /// <summary>
        /// ContactInformation lists its eight fields by kind: all Input values first, then
        /// InputBottomLabel, then InputLabel. The fields are AddressLine1, AddressLine2, City,
        /// Country, Jurisdiction, PhoneNumber, PhoneNumberType and PostalCode. PhoneNumber and
        /// PhoneNumberType share a leading element name, so only exact comparison separates them.
        /// </summary>
        public const string ContactInformation_Button_Close = "ContactInformation_Button_Close";
        public const string ContactInformation_Header = "ContactInformation_Header";
        public const string ContactInformation_Button_Save = "ContactInformation_Button_Save";
        /// <summary>
        /// CustomLabel_SubTitle and Label_SubTitle both exist in this group and differ only in the
        /// kind part. Exact matching on the full string is needed to tell which one is meant.
        /// </summary>
        public const string ContactInformation_CustomLabel_SubTitle = "ContactInformation_CustomLabel_SubTitle";
        /// <summary>
        /// The IsPhoneNumberInternational element has a Label here and a Switch further down. The
        /// pair is split by the Input and label blocks in between.
        /// </summary>
        public const string ContactInformation_Label_IsPhoneNumberInternational = "ContactInformation_Label_IsPhoneNumberInternational";
        public const string ContactInformation_Label_ClaimName = "ContactInformation_Label_ClaimName";
        public const string ContactInformation_Label_SubTitle = "ContactInformation_Label_SubTitle";
        public const string ContactInformation_Label_Title = "ContactInformation_Label_Title";
        public const string ContactInformation_Input_AddressLine1 = "ContactInformation_Input_AddressLine1";
        public const string ContactInformation_Input_AddressLine2 = "ContactInformation_Input_AddressLine2";
        public const string ContactInformation_Input_City = "ContactInformation_Input_City";
        public const string ContactInformation_Input_Country = "ContactInformation_Input_Country";
        public const string ContactInformation_Input_Jurisdiction = "ContactInformation_Input_Jurisdiction";
        public const string ContactInformation_Input_PhoneNumber = "ContactInformation_Input_PhoneNumber";
        public const string ContactInformation_Input_PhoneNumberType = "ContactInformation_Input_PhoneNumberType";
        public const string ContactInformation_Input_PostalCode = "ContactInformation_Input_PostalCode";
        public const string ContactInformation_InputBottomLabel_AddressLine1 = "ContactInformation_InputBottomLabel_AddressLine1";
        public const string ContactInformation_InputBottomLabel_AddressLine2 = "ContactInformation_InputBottomLabel_AddressLine2";
        public const string ContactInformation_InputBottomLabel_City = "ContactInformation_InputBottomLabel_City";
        public const string ContactInformation_InputBottomLabel_Country = "ContactInformation_InputBottomLabel_Country";
        public const string ContactInformation_InputBottomLabel_Jurisdiction = "ContactInformation_InputBottomLabel_Jurisdiction";
        public const string ContactInformation_InputBottomLabel_PhoneNumber = "ContactInformation_InputBottomLabel_PhoneNumber";
        public const string ContactInformation_InputBottomLabel_PhoneNumberType = "ContactInformation_InputBottomLabel_PhoneNumberType";
        public const string ContactInformation_InputBottomLabel_PostalCode = "ContactInformation_InputBottomLabel_PostalCode";
        public const string ContactInformation_InputLabel_AddressLine1 = "ContactInformation_InputLabel_AddressLine1";
        public const string ContactInformation_InputLabel_AddressLine2 = "ContactInformation_InputLabel_AddressLine2";
        public const string ContactInformation_InputLabel_City = "ContactInformation_InputLabel_City";
        public const string ContactInformation_InputLabel_Country = "ContactInformation_InputLabel_Country";
        public const string ContactInformation_InputLabel_Jurisdiction = "ContactInformation_InputLabel_Jurisdiction";
        public const string ContactInformation_InputLabel_PhoneNumber = "ContactInformation_InputLabel_PhoneNumber";
        public const string ContactInformation_InputLabel_PhoneNumberType = "ContactInformation_InputLabel_PhoneNumberType";
        public const string ContactInformation_InputLabel_PostalCode = "ContactInformation_InputLabel_PostalCode";
        /// <summary>
        /// ContactInformation_Picker is a two-part value with no element name. The other Picker
        /// values in the class, such as AuthorizationForm_Picker_Relationship, have three parts.
        /// </summary>
        public const string ContactInformation_Picker = "ContactInformation_Picker";
        public const string ContactInformation_Switch_IsPhoneNumberInternational = "ContactInformation_Switch_IsPhoneNumberInternational";
        /// <summary>
        /// CustomHeader and Header are separate prefixes. CustomHeader_Button_BackButton and
        /// Header_Button_BackButton differ in their first part even though kind and element match.
        /// </summary>
        public const string CustomHeader_Button_BackButton = "CustomHeader_Button_BackButton";
        public const string CustomHeader_Button_RightHeaderButton = "CustomHeader_Button_RightHeaderButton";
        /// <summary>
        /// The value is "Header_Label_Title", which starts with Header_ rather than the
        /// CustomHeader_ of the constant name. A filter on "CustomHeader_" leaves it out, and a
        /// filter on "Header_" puts it with the Header_ entries below.
        /// </summary>
        public const string CustomHeader_Label_Title = "Header_Label_Title";
        /// <summary>
        /// This value is the bare prefix "CustomHeader". StartsWith("CustomHeader") matches it and
        /// the CustomHeader_ values, but not Header_Label_Title above.
        /// </summary>
        public const string CustomHeader = "CustomHeader";
        public const string CustomHeader_Frame_DropShadow = "CustomHeader_Frame_DropShadow";
        /// <summary>
        /// The Header group gives the BackButton and SearchButton elements a Button, an Image and a
        /// Label each. Changing only the kind part moves from one to another, so that
        /// "Header_Image_BackButton" becomes "Header_Label_BackButton".
        /// </summary>
        public const string Header_Button_BackButton = "Header_Button_BackButton";
        public const string Header_Image_BackButton = "Header_Image_BackButton";
        public const string Header_Label_BackButton = "Header_Label_BackButton";
        public const string Header_Button_SearchButton = "Header_Button_SearchButton";
        public const string Header_Image_SearchButton = "Header_Image_SearchButton";
        public const string Header_Label_SearchButton = "Header_Label_SearchButton";
        /// <summary>
        /// DeliveryDate's fields mostly come as Grid, Label, Input and InputBottomLabel. For the
        /// Hours fields and LWDDate, the InputBottomLabel is listed before the Input.
        /// ActualDeliveryDate has its Label, Input and InputBottomLabel here, but its Grid is
        /// listed last in the group.
        /// </summary>
        public const string DeliveryDate_Button_Close = "DeliveryDate_Button_Close";
        public const string DeliveryDate_Button_Submit = "DeliveryDate_Button_Submit";
        public const string DeliveryDate_DatePicker = "DeliveryDate_DatePicker";
        public const string DeliveryDate_Label_Title = "DeliveryDate_Label_Title";
        public const string DeliveryDate_Header = "DeliveryDate_Header";
        public const string DeliveryDate_Label_ActualDeliveryDate = "DeliveryDate_Label_ActualDeliveryDate";
        public const string DeliveryDate_Input_ActualDeliveryDate = "DeliveryDate_Input_ActualDeliveryDate";
        public const string DeliveryDate_InputBottomLabel_ActualDeliveryDate = "DeliveryDate_InputBottomLabel_ActualDeliveryDate";
        public const string DeliveryDate_Grid_DeliveryDetails = "DeliveryDate_Grid_DeliveryDetails";
        public const string DeliveryDate_Label_DeliveryDetails = "DeliveryDate_Label_DeliveryDetails";
        public const string DeliveryDate_Input_DeliveryDetails = "DeliveryDate_Input_DeliveryDetails";
        public const string DeliveryDate_InputBottomLabel_DeliveryDetails = "DeliveryDate_InputBottomLabel_DeliveryDetails";
        /// <summary>
        /// DeliveryMethod has the widest set in this group: a Label, a LabelIndicator-style label,
        /// a Grid, a Switch and the four-part _Error and _Value labels. The _Error and _Value pair
        /// follows the AddAbsence pattern.
        /// </summary>
        public const string DeliveryDate_Label_DeliveryMethod = "DeliveryDate_Label_DeliveryMethod";
        public const string DeliveryDate_Label_DeliveryMethodIndicator = "DeliveryDate_Label_DeliveryMethodIndicator";
        public const string DeliveryDate_Grid_DeliveryMethodIndicator = "DeliveryDate_Grid_DeliveryMethodIndicator";
        public const string DeliveryDate_Switch_DeliveryMethodIndicator = "DeliveryDate_Switch_DeliveryMethodIndicator";
        public const string DeliveryDate_Label_DeliveryMethod_Error = "DeliveryDate_Label_DeliveryMethod_Error";
        public const string DeliveryDate_Label_DeliveryMethod_Value = "DeliveryDate_Label_DeliveryMethod_Value";
        /// <summary>
        /// DrAdvisedLWD and the other odd element names are used as they stand. The same element
        /// names (LWDDate, HoursLWD, HoursScheduledLWD, FirstScheduledMissedDate, HospEnterDate,
        /// HospExitDate) also appear under LastWorkDate with different kind names.
        /// </summary>
        public const string DeliveryDate_Grid_DrAdvisedLWD = "DeliveryDate_Grid_DrAdvisedLWD";
        public const string DeliveryDate_Label_DrAdvisedLWD = "DeliveryDate_Label_DrAdvisedLWD";
        public const string DeliveryDate_Input_DrAdvisedLWD = "DeliveryDate_Input_DrAdvisedLWD";
        public const string DeliveryDate_InputBottomLabel_DrAdvisedLWD = "DeliveryDate_InputBottomLabel_DrAdvisedLWD";
        public const string DeliveryDate_Grid_FirstScheduledMissedDate = "DeliveryDate_Grid_FirstScheduledMissedDate";
        public const string DeliveryDate_Label_FirstScheduledMissedDate = "DeliveryDate_Label_FirstScheduledMissedDate";
        public const string DeliveryDate_Input_FirstScheduledMissedDate = "DeliveryDate_Input_FirstScheduledMissedDate";
        public const string DeliveryDate_InputBottomLabel_FirstScheduledMissedDate = "DeliveryDate_InputBottomLabel_FirstScheduledMissedDate";
        public const string DeliveryDate_Grid_HospEnterDate = "DeliveryDate_Grid_HospEnterDate";
        public const string DeliveryDate_Label_HospEnterDate = "DeliveryDate_Label_HospEnterDate";
        public const string DeliveryDate_Input_HospEnterDate = "DeliveryDate_Input_HospEnterDate";
        public const string DeliveryDate_InputBottomLabel_HospEnterDate = "DeliveryDate_InputBottomLabel_HospEnterDate";
        public const string DeliveryDate_Grid_HospExitDate = "DeliveryDate_Grid_HospExitDate";
        public const string DeliveryDate_Label_HospExitDate = "DeliveryDate_Label_HospExitDate";
        public const string DeliveryDate_Input_HospExitDate = "DeliveryDate_Input_HospExitDate";
        public const string DeliveryDate_InputBottomLabel_HospExitDate = "DeliveryDate_InputBottomLabel_HospExitDate";
        public const string DeliveryDate_Grid_HoursLWD = "DeliveryDate_Grid_HoursLWD";
        public const string DeliveryDate_Label_HoursLWD = "DeliveryDate_Label_HoursLWD";
        public const string DeliveryDate_InputBottomLabel_HoursLWD = "DeliveryDate_InputBottomLabel_HoursLWD";
        public const string DeliveryDate_Input_HoursLWD = "DeliveryDate_Input_HoursLWD";
        public const string DeliveryDate_Grid_HoursScheduledLWD = "DeliveryDate_Grid_HoursScheduledLWD";
        public const string DeliveryDate_Label_HoursScheduledLWD = "DeliveryDate_Label_HoursScheduledLWD";
        public const string DeliveryDate_InputBottomLabel_HoursScheduledLWD = "DeliveryDate_InputBottomLabel_HoursScheduledLWD";
        public const string DeliveryDate_Input_HoursScheduledLWD = "DeliveryDate_Input_HoursScheduledLWD";
        public const string DeliveryDate_Grid_LWDDate = "DeliveryDate_Grid_LWDDate";
        public const string DeliveryDate_Label_LWDDate = "DeliveryDate_Label_LWDDate";
        public const string DeliveryDate_InputBottomLabel_LWDDate = "DeliveryDate_InputBottomLabel_LWDDate";
        public const string DeliveryDate_Input_LWDDate = "DeliveryDate_Input_LWDDate";
        /// <summary>
        /// PickerLabel is a kind of its own. ReturnToWork_PickerLabel_WorkStatus is the other value
        /// in the class that uses it.
        /// </summary>
        public const string DeliveryDate_PickerLabel_Hours = "DeliveryDate_PickerLabel_Hours";
        public const string DeliveryDate_Grid_ActualDeliveryDate = "DeliveryDate_Grid_ActualDeliveryDate";
        /// <summary>
        /// DirectDeposit has Continue, Submit and ContinueSave buttons.
        /// "DirectDeposit_Button_ContinueSave" starts with "DirectDeposit_Button_Continue", so a
        /// prefix test matches both.
        /// </summary>
        public const string DirectDeposit_Button_Continue = "DirectDeposit_Button_Continue";
        public const string DirectDeposit_Button_Submit = "DirectDeposit_Button_Submit";
        public const string DirectDeposit_Button_ContinueSave = "DirectDeposit_Button_ContinueSave";
        public const string DirectDeposit_Label_NavHeader = "DirectDeposit_Label_NavHeader";
        public const string DirectDeposit_Button_Close = "DirectDeposit_Button_Close";
        /// <summary>
        /// The four fields AccountType, AccountNumber, BankName and RoutingNumber each have an
        /// Input, InputLabel and InputBottomLabel value, listed by kind. AccountType also has a
        /// Picker value at the end of the group.
        /// </summary>
        public const string DirectDeposit_Input_AccountType = "DirectDeposit_Input_AccountType";
        public const string DirectDeposit_Input_AccountNumber = "DirectDeposit_Input_AccountNumber";
        public const string DirectDeposit_Input_BankName = "DirectDeposit_Input_BankName";
        public const string DirectDeposit_Input_RoutingNumber = "DirectDeposit_Input_RoutingNumber";
        public const string DirectDeposit_InputLabel_AccountType = "DirectDeposit_InputLabel_AccountType";
        public const string DirectDeposit_InputLabel_AccountNumber = "DirectDeposit_InputLabel_AccountNumber";
        public const string DirectDeposit_InputLabel_BankName = "DirectDeposit_InputLabel_BankName";
        public const string DirectDeposit_InputLabel_RoutingNumber = "DirectDeposit_InputLabel_RoutingNumber";
        public const string DirectDeposit_InputBottomLabel_AccountType = "DirectDeposit_InputBottomLabel_AccountType";
        public const string DirectDeposit_InputBottomLabel_AccountNumber = "DirectDeposit_InputBottomLabel_AccountNumber";
        public const string DirectDeposit_InputBottomLabel_BankName = "DirectDeposit_InputBottomLabel_BankName";
        public const string DirectDeposit_InputBottomLabel_RoutingNumber = "DirectDeposit_InputBottomLabel_RoutingNumber";
        public const string DirectDeposit_Label_SubTitle = "DirectDeposit_Label_SubTitle";
        public const string DirectDeposit_Label_Title = "DirectDeposit_Label_Title";
        public const string DirectDeposit_Picker_AccountType = "DirectDeposit_Picker_AccountType";
        /// <summary>
        /// The four DirectDepositInterrupter labels are numbered 0 to 3 in the last part. Building
        /// "DirectDepositInterrupter_Label_" plus an index gives a defined value only for indexes 0
        /// through 3.
        /// </summary>
        public const string DirectDepositInterrupter_Header = "DirectDepositInterrupter_Header";
        public const string DirectDepositInterrupter_Button_Continue = "DirectDepositInterrupter_Button_Continue";
        public const string DirectDepositInterrupter_Button_MarkRead = "DirectDepositInterrupter_Button_MarkRead";
        public const string DirectDepositInterrupter_Label_0 = "DirectDepositInterrupter_Label_0";
        public const string DirectDepositInterrupter_Label_1 = "DirectDepositInterrupter_Label_1";
        public const string DirectDepositInterrupter_Label_2 = "DirectDepositInterrupter_Label_2";
        public const string DirectDepositInterrupter_Label_3 = "DirectDepositInterrupter_Label_3";
        /// <summary>
        /// ExternalContent, PrivacyNotice and TermsOfUse share a Close button, Title and SubTitle
        /// labels, and a two-part WebView value, each under its own prefix.
        /// </summary>
        public const string ExternalContent_Button_Close = "ExternalContent_Button_Close";
        public const string ExternalContent_Label_SubTitle = "ExternalContent_Label_SubTitle";
        public const string ExternalContent_Label_Title = "ExternalContent_Label_Title";
        public const string ExternalContent_WebView = "ExternalContent_WebView";
        /// <summary>
        /// Feedback has two Editor elements, Edit and Placeholder. The ADARequest group also uses
        /// Editor_Edit, under its own prefix.
        /// </summary>
        public const string Feedback_Button_Submit = "Feedback_Button_Submit";
        public const string Feedback_Editor_Edit = "Feedback_Editor_Edit";
        public const string Feedback_Editor_Placeholder = "Feedback_Editor_Placeholder";
        public const string Feedback_Label_SubTitle = "Feedback_Label_SubTitle";
        public const string Feedback_Label_Title = "Feedback_Label_Title";
        /// <summary>
        /// ForceUpdate has just three entries. It reuses the Action, Message and Title elements
        /// also seen in Activation, Outage and several login-related groups.
        /// </summary>
        public const string ForceUpdate_Button_Action = "ForceUpdate_Button_Action";
        public const string ForceUpdate_Label_Message = "ForceUpdate_Label_Message";
        public const string ForceUpdate_Label_Title = "ForceUpdate_Label_Title";
        public const string ForgotPassword_Button_CallCalvovo = "ForgotPassword_Button_CallCalvovo";
        public const string ForgotPassword_Button_Close = "ForgotPassword_Button_Close";
        /// <summary>
        /// Last4SSN and UserId each have an Input, InputLabel and InputBottomLabel value, listed by
        /// kind, with the ResetPassword button before them.
        /// </summary>
        public const string ForgotPassword_Button_ResetPassword = "ForgotPassword_Button_ResetPassword";
        public const string ForgotPassword_Input_Last4SSN = "ForgotPassword_Input_Last4SSN";
        public const string ForgotPassword_Input_UserId = "ForgotPassword_Input_UserId";
        public const string ForgotPassword_InputLabel_Last4SSN = "ForgotPassword_InputLabel_Last4SSN";
        public const string ForgotPassword_InputLabel_UserId = "ForgotPassword_InputLabel_UserId";
        public const string ForgotPassword_InputBottomLabel_Last4SSN = "ForgotPassword_InputBottomLabel_Last4SSN";
        public const string ForgotPassword_InputBottomLabel_UserId = "ForgotPassword_InputBottomLabel_UserId";
        public const string ForgotPassword_Label_SubTitle = "ForgotPassword_Label_SubTitle";
        public const string ForgotPassword_Label_Title = "ForgotPassword_Label_Title";
        /// <summary>
        /// Forms has two CustomLabel values whose element names share the start FormDisplayGroup.
        /// AuthorizationForm_CustomLabel_FormDisplayDescription uses the related
        /// FormDisplayDescription element under another prefix.
        /// </summary>
        public const string Forms_Header = "Forms_Header";
        public const string Forms_ListView = "Forms_ListView";
        public const string Forms_Label_ClaimName = "Forms_Label_ClaimName";
        public const string Forms_CustomLabel_FormDisplayGroupDescription = "Forms_CustomLabel_FormDisplayGroupDescription";
        public const string Forms_CustomLabel_FormDisplayGroupDisclaimer = "Forms_CustomLabel_FormDisplayGroupDisclaimer";
        public const string HomePage_Button_CallToAction = "HomePage_Button_CallToAction";
        public const string HomePage_Button_MyPayments = "HomePage_Button_MyPayments";
        public const string HomePage_Button_QuickLinks = "HomePage_Button_QuickLinks";
        public const string HomePage_Button_Refresh = "HomePage_Button_Refresh";
        public const string HomePage_Button_Search = "HomePage_Button_Search";
        public const string HomePage_Button_SendAMessage = "HomePage_Button_SendAMessage";
        public const string HomePage_Button_TodoItems = "HomePage_Button_TodoItems";
        public const string HomePage_Image_Logo = "HomePage_Image_Logo";
        public const string HomePage_Label_Oops = "HomePage_Label_Oops";
        public const string HomePage_Label_TodoItemsCount = "HomePage_Label_TodoItemsCount";
        public const string HomePage_Label_Welcome = "HomePage_Label_Welcome";
        /// <summary>
        /// LastWorkDate uses BottomLabel and FloatingLabel as kinds where DeliveryDate uses
        /// InputBottomLabel and InputLabel-style labels. So a field such as HoursLWD has a
        /// different string in each group both because of the prefix and because of the kind part.
        /// </summary>
        public const string LastWorkDate_Button_Submit = "LastWorkDate_Button_Submit";
        public const string LastWorkDate_DatePicker = "LastWorkDate_DatePicker";
        public const string LastWorkDate_Header = "LastWorkDate_Header";
        public const string LastWorkDate_Picker = "LastWorkDate_Picker";
        /// <summary>
        /// From here most fields come as five values in the order Grid, Label, Input, BottomLabel,
        /// FloatingLabel. ScheduleDiffIndicator is the exception: it has a Grid, a Label and a
        /// Switch and nothing more.
        /// </summary>
        public const string LastWorkDate_Grid_LWDDate = "LastWorkDate_Grid_LWDDate";
        public const string LastWorkDate_Label_LWDDate = "LastWorkDate_Label_LWDDate";
        public const string LastWorkDate_Input_LWDDate = "LastWorkDate_Input_LWDDate";
        public const string LastWorkDate_BottomLabel_LWDDate = "LastWorkDate_BottomLabel_LWDDate";
        public const string LastWorkDate_FloatingLabel_LWDDate = "LastWorkDate_FloatingLabel_LWDDate";
        public const string LastWorkDate_Grid_HoursLWD = "LastWorkDate_Grid_HoursLWD";
        public const string LastWorkDate_Label_HoursLWD = "LastWorkDate_Label_HoursLWD";
        public const string LastWorkDate_Input_HoursLWD = "LastWorkDate_Input_HoursLWD";
        public const string LastWorkDate_BottomLabel_HoursLWD = "LastWorkDate_BottomLabel_HoursLWD";
        public const string LastWorkDate_FloatingLabel_HoursLWD = "LastWorkDate_FloatingLabel_HoursLWD";
        public const string LastWorkDate_Grid_HoursScheduledLWD = "LastWorkDate_Grid_HoursScheduledLWD";
        public const string LastWorkDate_Label_HoursScheduledLWD = "LastWorkDate_Label_HoursScheduledLWD";
        public const string LastWorkDate_Input_HoursScheduledLWD = "LastWorkDate_Input_HoursScheduledLWD";
        public const string LastWorkDate_BottomLabel_HoursScheduledLWD = "LastWorkDate_BottomLabel_HoursScheduledLWD";
        public const string LastWorkDate_FloatingLabel_HoursScheduledLWD = "LastWorkDate_FloatingLabel_HoursScheduledLWD";
        public const string LastWorkDate_Grid_FirstScheduledMissedDate = "LastWorkDate_Grid_FirstScheduledMissedDate";
        public const string LastWorkDate_Label_FirstScheduledMissedDate = "LastWorkDate_Label_FirstScheduledMissedDate";
        public const string LastWorkDate_Input_FirstScheduledMissedDate = "LastWorkDate_Input_FirstScheduledMissedDate";
        public const string LastWorkDate_BottomLabel_FirstScheduledMissedDate = "LastWorkDate_BottomLabel_FirstScheduledMissedDate";
        public const string LastWorkDate_FloatingLabel_FirstScheduledMissedDate = "LastWorkDate_FloatingLabel_FirstScheduledMissedDate";
        public const string LastWorkDate_Grid_ScheduleDiffIndicator = "LastWorkDate_Grid_ScheduleDiffIndicator";
        public const string LastWorkDate_Label_ScheduleDiffIndicator = "LastWorkDate_Label_ScheduleDiffIndicator";
        public const string LastWorkDate_Switch_ScheduleDiffIndicator = "LastWorkDate_Switch_ScheduleDiffIndicator";
        /// <summary>
        /// ScheduleDiffDesc and ScheduleDiffIndicator share the leading element ScheduleDiff, so a
        /// prefix test on "LastWorkDate_Label_ScheduleDiff" matches both labels.
        /// </summary>
        public const string LastWorkDate_Grid_ScheduleDiffDesc = "LastWorkDate_Grid_ScheduleDiffDesc";
        public const string LastWorkDate_Label_ScheduleDiffDesc = "LastWorkDate_Label_ScheduleDiffDesc";
        public const string LastWorkDate_Input_ScheduleDiffDesc = "LastWorkDate_Input_ScheduleDiffDesc";
        public const string LastWorkDate_BottomLabel_ScheduleDiffDesc = "LastWorkDate_BottomLabel_ScheduleDiffDesc";
        public const string LastWorkDate_FloatingLabel_ScheduleDiffDesc = "LastWorkDate_FloatingLabel_ScheduleDiffDesc";
        public const string LastWorkDate_Grid_HospEnterDate = "LastWorkDate_Grid_HospEnterDate";
        public const string LastWorkDate_Label_HospEnterDate = "LastWorkDate_Label_HospEnterDate";
        public const string LastWorkDate_Input_HospEnterDate = "LastWorkDate_Input_HospEnterDate";
        public const string LastWorkDate_BottomLabel_HospEnterDate = "LastWorkDate_BottomLabel_HospEnterDate";
        public const string LastWorkDate_FloatingLabel_HospEnterDate = "LastWorkDate_FloatingLabel_HospEnterDate";
        public const string LastWorkDate_Grid_HospExitDate = "LastWorkDate_Grid_HospExitDate";
        public const string LastWorkDate_Label_HospExitDate = "LastWorkDate_Label_HospExitDate";
        public const string LastWorkDate_Input_HospExitDate = "LastWorkDate_Input_HospExitDate";
        public const string LastWorkDate_BottomLabel_HospExitDate = "LastWorkDate_BottomLabel_HospExitDate";
        public const string LastWorkDate_FloatingLabel_HospExitDate = "LastWorkDate_FloatingLabel_HospExitDate";
        /// <summary>
        /// SurgeryType ends the LastWorkDate group with the full five-value set. It has no
        /// counterpart under DeliveryDate.
        /// </summary>
        public const string LastWorkDate_Grid_SurgeryType = "LastWorkDate_Grid_SurgeryType";
        public const string LastWorkDate_Label_SurgeryType = "LastWorkDate_Label_SurgeryType";
        public const string LastWorkDate_Input_SurgeryType = "LastWorkDate_Input_SurgeryType";
        public const string LastWorkDate_BottomLabel_SurgeryType = "LastWorkDate_BottomLabel_SurgeryType";
        public const string LastWorkDate_FloatingLabel_SurgeryType = "LastWorkDate_FloatingLabel_SurgeryType";
        /// <summary>
        /// LettersAndDocuments pairs FromYou and ToYou across Button, Label (as NoFromYouItems and
        /// NoToYouItems) and ListView kinds. Swapping FromYou for ToYou in a value gives the
        /// matching string of the other half.
        /// </summary>
        public const string LettersAndDocuments_Button_CommunicationPrefs = "LettersAndDocuments_Button_CommunicationPrefs";
        public const string LettersAndDocuments_Button_FromYou = "LettersAndDocuments_Button_FromYou";
        public const string LettersAndDocuments_Button_ToYou = "LettersAndDocuments_Button_ToYou";
        public const string LettersAndDocuments_Header = "LettersAndDocuments_Header";
        public const string LettersAndDocuments_Label_NoFromYouItems = "LettersAndDocuments_Label_NoFromYouItems";
        public const string LettersAndDocuments_Label_NoToYouItems = "LettersAndDocuments_Label_NoToYouItems";
        public const string LettersAndDocuments_ListView_FromYou = "LettersAndDocuments_ListView_FromYou";
        public const string LettersAndDocuments_ListView_ToYou = "LettersAndDocuments_ListView_ToYou";
        /// <summary>
        /// LocalAuthentication's Label_LocalAuth and Switch_LocalAuth pair by element name.
        /// TouchLogin below has the same four-entry shape with TouchId as its element.
        /// </summary>
        public const string LocalAuthentication_Button_Action = "LocalAuthentication_Button_Action";
        public const string LocalAuthentication_Label_Title = "LocalAuthentication_Label_Title";
        public const string LocalAuthentication_Label_Message = "LocalAuthentication_Label_Message";
        public const string LocalAuthentication_Label_LocalAuth = "LocalAuthentication_Label_LocalAuth";
        public const string LocalAuthentication_Switch_LocalAuth = "LocalAuthentication_Switch_LocalAuth";
        /// <summary>
        /// Login has InputLabel values for Username and Password but no InputBottomLabel values.
        /// Its password Visibility image is spelled Image_PasswordVisibility, matching the Account
        /// form.
        /// </summary>
        public const string Login_Image_Logo = "Login_Image_Logo";
        public const string Login_Image_PasswordVisibility = "Login_Image_PasswordVisibility";
        public const string Login_Image_Fingerprint = "Login_Image_Fingerprint";
        public const string Login_Input_Username = "Login_Input_Username";
        public const string Login_Input_Password = "Login_Input_Password";
        public const string Login_InputLabel_Username = "Login_InputLabel_Username";
        public const string Login_InputLabel_Password = "Login_InputLabel_Password";
        public const string Login_Button_Login = "Login_Button_Login";
        public const string Login_Label_Accessibility = "Login_Label_Accessibility";
        public const string Login_Label_Contact = "Login_Label_Contact";
        public const string Login_Label_ForgotPassword = "Login_Label_ForgotPassword";
        public const string Login_Label_PrivacyNotice = "Login_Label_PrivacyNotice";
        public const string Login_Label_Register = "Login_Label_Register";
        public const string Login_Label_TermsOfUse = "Login_Label_TermsOfUse";
        /// <summary>
        /// MessageHistory uses a three-part ListView_List value, while Attachments_ListView and
        /// Forms_ListView are two-part.
        /// </summary>
        public const string MessageHistory_Label_Title = "MessageHistory_Label_Title";
        public const string MessageHistory_Header = "MessageHistory_Header";
        public const string MessageHistory_ListView_List = "MessageHistory_ListView_List";
        public const string MyPayments_Button_Back = "MyPayments_Button_Back";
        public const string MyPayments_Button_DirectDeposit = "MyPayments_Button_DirectDeposit";
        public const string MyPayments_Button_Search = "MyPayments_Button_Search";
        public const string MyPayments_Label_Title = "MyPayments_Label_Title";
        public const string MyPayments_Label_TitleSmall = "MyPayments_Label_TitleSmall";
        /// <summary>
        /// The MostRecent labels share that start, so StartsWith("MyPayments_Label_MostRecent")
        /// matches MostRecent and all five of its longer relatives. MostRecentPosted and
        /// MostRecentPostedDate also share a start with each other.
        /// </summary>
        public const string MyPayments_Label_MostRecent = "MyPayments_Label_MostRecent";
        public const string MyPayments_Label_MostRecentBenefitType = "MyPayments_Label_MostRecentBenefitType";
        public const string MyPayments_Label_MostRecentBenefitName = "MyPayments_Label_MostRecentBenefitName";
        public const string MyPayments_Label_MostRecentPayment = "MyPayments_Label_MostRecentPayment";
        public const string MyPayments_Label_MostRecentPosted = "MyPayments_Label_MostRecentPosted";
        public const string MyPayments_Label_MostRecentPostedDate = "MyPayments_Label_MostRecentPostedDate";
        public const string MyPayments_Label_NoPayments = "MyPayments_Label_NoPayments";
        public const string MyPayments_ListView = "MyPayments_ListView";
        /// <summary>
        /// NameYourBenefit has a single Name field with Input, InputLabel and InputBottomLabel
        /// values, plus Limit, Note and Title labels and Close and Update buttons.
        /// </summary>
        public const string NameYourBenefit_Button_Close = "NameYourBenefit_Button_Close";
        public const string NameYourBenefit_Button_Update = "NameYourBenefit_Button_Update";
        public const string NameYourBenefit_InputBottomLabel_Name = "NameYourBenefit_InputBottomLabel_Name";
        public const string NameYourBenefit_InputLabel_Name = "NameYourBenefit_InputLabel_Name";
        public const string NameYourBenefit_Input_Name = "NameYourBenefit_Input_Name";
        public const string NameYourBenefit_Label_Limit = "NameYourBenefit_Label_Limit";
        public const string NameYourBenefit_Label_Note = "NameYourBenefit_Label_Note";
        public const string NameYourBenefit_Label_Title = "NameYourBenefit_Label_Title";
        /// <summary>
        /// The value is "Register_Button_Close", with the Register prefix rather than NewClaim. No
        /// constant named Register_Button_Close exists in the class, so this is the one entry
        /// holding that string.
        /// </summary>
        public const string NewClaim_Button_Close = "Register_Button_Close";
        public const string NewClaim_Header = "NewClaim_Header";
        /// <summary>
        /// The value is "Register_WebView", the same text as the Register_WebView constant further
        /// down. Any comparison by value treats the two constants as equal. NewClaim_Header,
        /// between them, keeps the NewClaim prefix.
        /// </summary>
        public const string NewClaim_WebView = "Register_WebView";
        /// <summary>
        /// Outage gives its begin and end each a Message and a Date label, and adds CurrentMessage
        /// between them, with one Action button.
        /// </summary>
        public const string Outage_Label_Title = "Outage_Label_Title";
        public const string Outage_Label_BeginMessage = "Outage_Label_BeginMessage";
        public const string Outage_Label_BeginDate = "Outage_Label_BeginDate";
        public const string Outage_Label_CurrentMessage = "Outage_Label_CurrentMessage";
        public const string Outage_Label_EndMessage = "Outage_Label_EndMessage";
        public const string Outage_Label_EndDate = "Outage_Label_EndDate";
        public const string Outage_Button_Action = "Outage_Button_Action";
        /// <summary>
        /// OutstandingItems follows the ClaimFormCompletion and RecentActivity shape: a Header, a
        /// ListView, a BenefitName label and a Subtitle label.
        /// </summary>
        public const string OutstandingItems_Header = "OutstandingItems_Header";
        public const string OutstandingItems_ListView = "OutstandingItems_ListView";
        public const string OutstandingItems_Label_BenefitName = "OutstandingItems_Label_BenefitName";
        public const string OutstandingItems_Label_Subtitle = "OutstandingItems_Label_Subtitle";
        public const string OutstandingItems_Label_Message = "OutstandingItems_Label_Message";
        /// <summary>
        /// The five PrimaryNav buttons name Absences, Benefits, Contact, Home and Profile. Those
        /// words are also prefixes of other groups here, but the values differ because the
        /// PrimaryNav prefix comes first.
        /// </summary>
        public const string PrimaryNav_Button_Absences = "PrimaryNav_Button_Absences";
        public const string PrimaryNav_Button_Benefits = "PrimaryNav_Button_Benefits";
        public const string PrimaryNav_Button_Contact = "PrimaryNav_Button_Contact";
        public const string PrimaryNav_Button_Home = "PrimaryNav_Button_Home";
        public const string PrimaryNav_Button_Profile = "PrimaryNav_Button_Profile";
        public const string PrivacyNotice_Button_Close = "PrivacyNotice_Button_Close";
        public const string PrivacyNotice_Label_SubTitle = "PrivacyNotice_Label_SubTitle";
        public const string PrivacyNotice_Label_Title = "PrivacyNotice_Label_Title";
        public const string PrivacyNotice_WebView = "PrivacyNotice_WebView";
        /// <summary>
        /// Profile's buttons are all three-part values. BiometricAuth is the element name here,
        /// while LocalAuth and TouchId are used under other prefixes.
        /// </summary>
        public const string Profile_Button_Search = "Profile_Button_Search";
        public const string Profile_Button_BiometricAuth = "Profile_Button_BiometricAuth";
        public const string Profile_Button_ChangePassword = "Profile_Button_ChangePassword";
        public const string Profile_Button_ChangeSecurityQuestion = "Profile_Button_ChangeSecurityQuestion";
        public const string Profile_Button_CommunicationPreferences = "Profile_Button_CommunicationPreferences";
        public const string Profile_Button_PrivacyPolicy = "Profile_Button_PrivacyPolicy";
        public const string Profile_Button_TermsOfUse = "Profile_Button_TermsOfUse";
        public const string Profile_Button_Logout = "Profile_Button_Logout";
        public const string Profile_Image_EditIcon = "Profile_Image_EditIcon";
        public const string Profile_Label_Birthdate = "Profile_Label_Birthdate";
        public const string Profile_Label_Name = "Profile_Label_Name";
        public const string Profile_Label_UserName = "Profile_Label_UserName";
        /// <summary>
        /// The value is "QuickLinks_Card_", ending with an underscore and using Card in the
        /// singular. Appending an index gives values such as "QuickLinks_Card_0"; no full card
        /// value is defined as a constant.
        /// </summary>
        public const string QuickLinks_Cards = "QuickLinks_Card_";
        public const string QuickLinks_Label_Title = "QuickLinks_Label_Title";
        public const string QuickLinks_Label_TitleSmall = "QuickLinks_Label_TitleSmall";
        /// <summary>
        /// RecentActivity's NoRecentActivityMessage label is listed after the ListView. Its element
        /// name contains RecentActivity again, so a substring search for RecentActivity finds it
        /// twice over.
        /// </summary>
        public const string RecentActivity_Header = "RecentActivity_Header";
        public const string RecentActivity_Label_BenefitName = "RecentActivity_Label_BenefitName";
        public const string RecentActivity_Label_Subtitle = "RecentActivity_Label_Subtitle";
        public const string RecentActivity_ListView = "RecentActivity_ListView";
        public const string RecentActivity_Label_NoRecentActivityMessage = "RecentActivity_Label_NoRecentActivityMessage";
        /// <summary>
        /// Register holds two entries. Its WebView value is shared with NewClaim_WebView above.
        /// </summary>
        public const string Register_Header = "Register_Header";
        public const string Register_WebView = "Register_WebView";
        /// <summary>
        /// ReturnToWork has four fields with a Label and four-part _Error and _Value labels:
        /// ReturnToWorkDate, WorkStatus, ExpectedTransitionPlan and WorkRestrictions. It also has
        /// three indicators, each with a Label and a Switch.
        /// </summary>
        public const string ReturnToWork_Button_Close = "ReturnToWork_Button_Close";
        public const string ReturnToWork_Button_Submit = "ReturnToWork_Button_Submit";
        public const string ReturnToWork_DatePicker = "ReturnToWork_DatePicker";
        public const string ReturnToWork_Header = "ReturnToWork_Header";
        public const string ReturnToWork_Label_BenefitName = "ReturnToWork_Label_BenefitName";
        public const string ReturnToWork_Label_Title = "ReturnToWork_Label_Title";
        public const string ReturnToWork_Label_ReturnToWorkDate = "ReturnToWork_Label_ReturnToWorkDate";
        public const string ReturnToWork_Label_ReturnToWorkDate_Value = "ReturnToWork_Label_ReturnToWorkDate_Value";
        public const string ReturnToWork_Label_ReturnToWorkDate_Error = "ReturnToWork_Label_ReturnToWorkDate_Error";
        public const string ReturnToWork_Label_WorkStatus = "ReturnToWork_Label_WorkStatus";
        public const string ReturnToWork_Label_WorkStatus_Error = "ReturnToWork_Label_WorkStatus_Error";
        public const string ReturnToWork_Label_WorkStatus_Value = "ReturnToWork_Label_WorkStatus_Value";
        /// <summary>
        /// Each Indicator element here has its Label listed in the label block and its Switch
        /// listed at the end of the group. The pairing goes by element name, not by position.
        /// </summary>
        public const string ReturnToWork_Label_NormalWorkScheduleIndicator = "ReturnToWork_Label_NormalWorkScheduleIndicator";
        public const string ReturnToWork_Label_ExpectedTransitionPlan = "ReturnToWork_Label_ExpectedTransitionPlan";
        public const string ReturnToWork_Label_ExpectedTransitionPlan_Error = "ReturnToWork_Label_ExpectedTransitionPlan_Error";
        public const string ReturnToWork_Label_ExpectedTransitionPlan_Value = "ReturnToWork_Label_ExpectedTransitionPlan_Value";
        public const string ReturnToWork_Label_NormalWorkDutiesIndicator = "ReturnToWork_Label_NormalWorkDutiesIndicator";
        public const string ReturnToWork_Label_WorkRestrictions = "ReturnToWork_Label_WorkRestrictions";
        public const string ReturnToWork_Label_WorkRestrictions_Error = "ReturnToWork_Label_WorkRestrictions_Error";
        public const string ReturnToWork_Label_WorkRestrictions_Value = "ReturnToWork_Label_WorkRestrictions_Value";
        public const string ReturnToWork_Label_PayUnchangedIndicator = "ReturnToWork_Label_PayUnchangedIndicator";
        public const string ReturnToWork_PickerLabel_WorkStatus = "ReturnToWork_PickerLabel_WorkStatus";
        public const string ReturnToWork_Switch_NormalWorkScheduleIndicator = "ReturnToWork_Switch_NormalWorkScheduleIndicator";
        public const string ReturnToWork_Switch_NormalWorkDutiesIndicator = "ReturnToWork_Switch_NormalWorkDutiesIndicator";
        public const string ReturnToWork_Switch_PayUnchangedIndicator = "ReturnToWork_Switch_PayUnchangedIndicator";
        /// <summary>
        /// ReviewPhotos values all have two parts. Delete, View and Add name actions directly, with
        /// no kind segment. UploadDocs_Frame_ReviewPhotos and UploadDocs_Label_ReviewPhotos_Count
        /// use ReviewPhotos as an element under another prefix.
        /// </summary>
        public const string ReviewPhotos_Header = "ReviewPhotos_Header";
        public const string ReviewPhotos_WrapLayout = "ReviewPhotos_WrapLayout";
        public const string ReviewPhotos_Delete = "ReviewPhotos_Delete";
        public const string ReviewPhotos_View = "ReviewPhotos_View";
        public const string ReviewPhotos_Add = "ReviewPhotos_Add";
        public const string Search_Button_Back = "Search_Button_Back";
        public const string Search_Button_SuggestNewTerm = "Search_Button_SuggestNewTerm";
        public const string Search_Editor = "Search_Editor";
        /// <summary>
        /// The Suggested frames and labels are numbered 0 to 3, and each Frame has a Label with the
        /// same index. Building "Search_Label_Suggested_" plus an index gives a defined value only
        /// for indexes 0 through 3.
        /// </summary>
        public const string Search_Frame_Suggested_0 = "Search_Frame_Suggested_0";
        public const string Search_Frame_Suggested_1 = "Search_Frame_Suggested_1";
        public const string Search_Frame_Suggested_2 = "Search_Frame_Suggested_2";
        public const string Search_Frame_Suggested_3 = "Search_Frame_Suggested_3";
        public const string Search_Image_Cancel = "Search_Image_Cancel";
        /// <summary>
        /// This value splits into five parts on underscores because its element name
        /// Recently_Searched holds an underscore of its own: Search, ItemsView, Recently and
        /// Searched, one fewer than that count, plus nothing after. Code that takes the last part
        /// as the element gets Searched rather than Recently_Searched.
        /// </summary>
        public const string Search_ItemsView_Recently_Searched = "Search_ItemsView_Recently_Searched";
        public const string Search_ItemsView_ResultList = "Search_ItemsView_ResultList";
        public const string Search_Label_FocusSearchText = "Search_Label_FocusSearchText";
        public const string Search_Label_Suggested_0 = "Search_Label_Suggested_0";
        public const string Search_Label_Suggested_1 = "Search_Label_Suggested_1";
        public const string Search_Label_Suggested_2 = "Search_Label_Suggested_2";
        public const string Search_Label_Suggested_3 = "Search_Label_Suggested_3";
        public const string Search_Label_Title = "Search_Label_Title";
        /// <summary>
        /// Search_Page is a two-part value naming the screen itself. Other groups name the whole
        /// screen with Header instead.
        /// </summary>
        public const string Search_Page = "Search_Page";
        /// <summary>
        /// SetNewPassword and SetSecurityQuestionAndAnswer both carry a Label_IServicesLink value,
        /// used as it stands, and each adds input blocks with the three input kinds.
        /// </summary>
        public const string SetNewPassword_Button_Action = "SetNewPassword_Button_Action";
        public const string SetNewPassword_Label_Message = "SetNewPassword_Label_Message";
        public const string SetNewPassword_Label_Title = "SetNewPassword_Label_Title";
        public const string SetNewPassword_Label_IServicesLink = "SetNewPassword_Label_IServicesLink";
        public const string SetNewPassword_InputBottomLabel_NewPassword = "SetNewPassword_InputBottomLabel_NewPassword";
        public const string SetNewPassword_InputLabel_NewPassword = "SetNewPassword_InputLabel_NewPassword";
        public const string SetNewPassword_Input_NewPassword = "SetNewPassword_Input_NewPassword";
        public const string SetNewPassword_Image_NewPasswordVisibility = "SetNewPassword_Image_NewPasswordVisibility";
        public const string SetNewPassword_InputBottomLabel_ConfirmNewPassword = "SetNewPassword_InputBottomLabel_ConfirmNewPassword";
        public const string SetNewPassword_InputLabel_ConfirmNewPassword = "SetNewPassword_InputLabel_ConfirmNewPassword";
        public const string SetNewPassword_Input_ConfirmNewPassword = "SetNewPassword_Input_ConfirmNewPassword";
        public const string SetNewPassword_Image_ConfirmNewPasswordVisibility = "SetNewPassword_Image_ConfirmNewPasswordVisibility";
        /// <summary>
        /// SetSecurityQuestionAndAnswer lists each of its two fields in the order InputBottomLabel,
        /// InputLabel, Input, the same order as ChangePassword.
        /// </summary>
        public const string SetSecurityQuestionAndAnswer_Label_Title = "SetSecurityQuestionAndAnswer_Label_Title";
        public const string SetSecurityQuestionAndAnswer_Label_Message = "SetSecurityQuestionAndAnswer_Label_Message";
        public const string SetSecurityQuestionAndAnswer_Label_IServicesLink = "SetSecurityQuestionAndAnswer_Label_IServicesLink";
        public const string SetSecurityQuestionAndAnswer_InputBottomLabel_SecurityQuestion = "SetSecurityQuestionAndAnswer_InputBottomLabel_SecurityQuestion";
        public const string SetSecurityQuestionAndAnswer_InputLabel_SecurityQuestion = "SetSecurityQuestionAndAnswer_InputLabel_SecurityQuestion";
        public const string SetSecurityQuestionAndAnswer_Input_SecurityQuestion = "SetSecurityQuestionAndAnswer_Input_SecurityQuestion";
        public const string SetSecurityQuestionAndAnswer_InputBottomLabel_SecurityAnswer = "SetSecurityQuestionAndAnswer_InputBottomLabel_SecurityAnswer";
        public const string SetSecurityQuestionAndAnswer_InputLabel_SecurityAnswer = "SetSecurityQuestionAndAnswer_InputLabel_SecurityAnswer";
        public const string SetSecurityQuestionAndAnswer_Input_SecurityAnswer = "SetSecurityQuestionAndAnswer_Input_SecurityAnswer";
        public const string SetSecurityQuestionAndAnswer_Button_Action = "SetSecurityQuestionAndAnswer_Button_Action";
        public const string SendAMessage_Button_Search = "SendAMessage_Button_Search";
        public const string SendAMessage_Button_Cancel = "SendAMessage_Button_Cancel";
        /// <summary>
        /// The remaining-count label here is spelled CharRemaining, not CharactersRemaining as in
        /// ADARequest and UploadDocs. Matching must use this exact text.
        /// </summary>
        public const string SendAMessage_Label_MessageBody_CharRemaining = "SendAMessage_Label_MessageBody_CharRemaining";
        public const string SendAMessage_Button_SendMessage = "SendAMessage_Button_SendMessage";
        public const string SendAMessage_Button_WhichLeave = "SendAMessage_Button_WhichLeave";
        public const string SendAMessage_Label_Message = "SendAMessage_Label_Message";
        /// <summary>
        /// MessageBody appears as an Editor element and as a full Input block.
        /// "SendAMessage_Editor_MessageBody" and "SendAMessage_Input_MessageBody" differ only in
        /// the kind part.
        /// </summary>
        public const string SendAMessage_Editor_MessageBody = "SendAMessage_Editor_MessageBody";
        public const string SendAMessage_Label_SubTitle = "SendAMessage_Label_SubTitle";
        public const string SendAMessage_Label_Title = "SendAMessage_Label_Title";
        public const string SendAMessage_Label_TitleSmall = "SendAMessage_Label_TitleSmall";
        public const string SendAMessage_Picker_BenefitPicker = "SendAMessage_Picker_BenefitPicker";
        /// <summary>
        /// Benefit, SubjectLine and MessageBody each have an Input, InputLabel and InputBottomLabel
        /// value. Benefit also has a Picker_BenefitPicker value above.
        /// </summary>
        public const string SendAMessage_Input_Benefit = "SendAMessage_Input_Benefit";
        public const string SendAMessage_InputLabel_Benefit = "SendAMessage_InputLabel_Benefit";
        public const string SendAMessage_InputBottomLabel_Benefit = "SendAMessage_InputBottomLabel_Benefit";
        public const string SendAMessage_Input_SubjectLine = "SendAMessage_Input_SubjectLine";
        public const string SendAMessage_InputLabel_SubjectLine = "SendAMessage_InputLabel_SubjectLine";
        public const string SendAMessage_InputBottomLabel_SubjectLine = "SendAMessage_InputBottomLabel_SubjectLine";
        public const string SendAMessage_Input_MessageBody = "SendAMessage_Input_MessageBody";
        public const string SendAMessage_InputLabel_MessageBody = "SendAMessage_InputLabel_MessageBody";
        public const string SendAMessage_InputBottomLabel_MessageBody = "SendAMessage_InputBottomLabel_MessageBody";
        /// <summary>
        /// Screen for sending information, with the prefix SendCalvovoInformation used as it
        /// stands. Each action has a Button id and a Label id.
        /// </summary>
        public const string SendCalvovoInformation_Button_Back = "SendCalvovoInformation_Button_Back";
        public const string SendCalvovoInformation_Header = "SendCalvovoInformation_Header";
        public const string SendCalvovoInformation_Label_Title = "SendCalvovoInformation_Label_Title";
        public const string SendCalvovoInformation_Label_SubTitle = "SendCalvovoInformation_Label_SubTitle";
        public const string SendCalvovoInformation_Button_ReportEvent = "SendCalvovoInformation_Button_ReportEvent";
        public const string SendCalvovoInformation_Label_ReportEvent = "SendCalvovoInformation_Label_ReportEvent";
        /// <summary>
        /// ArchivedMessage is a Label with no Button partner. Button_Back, at the head of the
        /// group, has no Label partner.
        /// </summary>
        public const string SendCalvovoInformation_Label_ArchivedMessage = "SendCalvovoInformation_Label_ArchivedMessage";
        public const string SendCalvovoInformation_Button_ReturnToWork = "SendCalvovoInformation_Button_ReturnToWork";
        public const string SendCalvovoInformation_Label_ReturnToWork = "SendCalvovoInformation_Label_ReturnToWork";
        public const string SendCalvovoInformation_Button_DeliveryDate = "SendCalvovoInformation_Button_DeliveryDate";
        public const string SendCalvovoInformation_Label_DeliveryDate = "SendCalvovoInformation_Label_DeliveryDate";
        public const string SendCalvovoInformation_Button_SendCalvovoNote = "SendCalvovoInformation_Button_SendCalvovoNote";
        public const string SendCalvovoInformation_Label_SendCalvovoNote = "SendCalvovoInformation_Label_SendCalvovoNote";
        public const string SendCalvovoInformation_Button_ViewHistory = "SendCalvovoInformation_Button_ViewHistory";
        public const string SendCalvovoInformation_Label_ViewHistory = "SendCalvovoInformation_Label_ViewHistory";
        /// <summary>
        /// The value "_Label" equals ChevronButton_Label's value, so the two constants hold the
        /// same string and cannot be told apart by value.
        /// </summary>
        public const string SwitchButton_Label = "_Label";
        /// <summary>
        /// TermsOfUse adds Button_BottomAction to the Close, Title, SubTitle and WebView set it
        /// shares with PrivacyNotice and ExternalContent.
        /// </summary>
        public const string TermsOfUse_Button_BottomAction = "TermsOfUse_Button_BottomAction";
        public const string TermsOfUse_Button_Close = "TermsOfUse_Button_Close";
        public const string TermsOfUse_Label_SubTitle = "TermsOfUse_Label_SubTitle";
        public const string TermsOfUse_Label_Title = "TermsOfUse_Label_Title";
        public const string TermsOfUse_WebView = "TermsOfUse_WebView";
        /// <summary>
        /// TextPreferencesInterrupter uses both Label and Button kinds for Yes and No.
        /// Button_Continue_Status and Button_Continue_Finish are four-part values that share the
        /// base Continue, so StartsWith("TextPreferencesInterrupter_Button_Continue") matches both.
        /// </summary>
        public const string TextPreferencesInterrupter_Label_Title = "TextPreferencesInterrupter_Label_Title";
        public const string TextPreferencesInterrupter_Label_Subtitle = "TextPreferencesInterrupter_Label_Subtitle";
        public const string TextPreferencesInterrupter_Label_Question = "TextPreferencesInterrupter_Label_Question";
        public const string TextPreferencesInterrupter_Label_Note = "TextPreferencesInterrupter_Label_Note";
        public const string TextPreferencesInterrupter_Label_No = "TextPreferencesInterrupter_Label_No";
        public const string TextPreferencesInterrupter_Label_Yes = "TextPreferencesInterrupter_Label_Yes";
        public const string TextPreferencesInterrupter_Button_No = "TextPreferencesInterrupter_Button_No";
        public const string TextPreferencesInterrupter_Button_Yes = "TextPreferencesInterrupter_Button_Yes";
        /// <summary>
        /// The PhoneNumber field here has a Grid, a Label, an Input and an InputBottomLabel, the
        /// same four kinds that CommunicationPreferencesDelivery uses for its phone field. Here,
        /// though, the bottom label value keeps the InputBottomLabel spelling.
        /// </summary>
        public const string TextPreferencesInterrupter_Grid_PhoneNumber = "TextPreferencesInterrupter_Grid_PhoneNumber";
        public const string TextPreferencesInterrupter_Label_PhoneNumber = "TextPreferencesInterrupter_Label_PhoneNumber";
        public const string TextPreferencesInterrupter_Input_PhoneNumber = "TextPreferencesInterrupter_Input_PhoneNumber";
        public const string TextPreferencesInterrupter_InputBottomLabel_PhoneNumber = "TextPreferencesInterrupter_InputBottomLabel_PhoneNumber";
        public const string TextPreferencesInterrupter_Button_Save = "TextPreferencesInterrupter_Button_Save";
        public const string TextPreferencesInterrupter_Label_Required = "TextPreferencesInterrupter_Label_Required";
        /// <summary>
        /// Status, Success, Failure, FinishStatus and FinishMessage are separate labels.
        /// FinishStatus and Status differ in their element part, so exact comparison keeps them
        /// apart even though one contains the other.
        /// </summary>
        public const string TextPreferencesInterrupter_Label_Status = "TextPreferencesInterrupter_Label_Status";
        public const string TextPreferencesInterrupter_Label_Success = "TextPreferencesInterrupter_Label_Success";
        public const string TextPreferencesInterrupter_Label_Failure = "TextPreferencesInterrupter_Label_Failure";
        public const string TextPreferencesInterrupter_Button_Continue_Status = "TextPreferencesInterrupter_Button_Continue_Status";
        public const string TextPreferencesInterrupter_Label_FinishStatus = "TextPreferencesInterrupter_Label_FinishStatus";
        public const string TextPreferencesInterrupter_Label_FinishMessage = "TextPreferencesInterrupter_Label_FinishMessage";
        public const string TextPreferencesInterrupter_Button_Continue_Finish = "TextPreferencesInterrupter_Button_Continue_Finish";
        public const string TodoItems_Button_Back = "TodoItems_Button_Back";
        public const string TodoItems_Button_Search = "TodoItems_Button_Search";
        public const string TodoItems_Label_Message = "TodoItems_Label_Message";
        public const string TodoItems_Label_SubTitle = "TodoItems_Label_SubTitle";
        public const string TodoItems_Label_Title = "TodoItems_Label_Title";
        public const string TodoItems_Label_TitleSmall = "TodoItems_Label_TitleSmall";
        /// <summary>
        /// TouchLogin mirrors LocalAuthentication's four entries, with TouchId as the element of
        /// its Label and Switch.
        /// </summary>
        public const string TouchLogin_Button_Action = "TouchLogin_Button_Action";
        public const string TouchLogin_Label_Title = "TouchLogin_Label_Title";
        public const string TouchLogin_Label_Message = "TouchLogin_Label_Message";
        public const string TouchLogin_Label_TouchId = "TouchLogin_Label_TouchId";
        public const string TouchLogin_Switch_TouchId = "TouchLogin_Switch_TouchId";
        /// <summary>
        /// UploadDocs has two Editor elements, Category and Notes, each also given a four-part
        /// _Input value. For example, "UploadDocs_Editor_Notes_Input" splits into UploadDocs,
        /// Editor, Notes and Input. Category also has a Button and a Picker.
        /// </summary>
        public const string UploadDocs_Button_Category = "UploadDocs_Button_Category";
        public const string UploadDocs_Button_Upload = "UploadDocs_Button_Upload";
        public const string UploadDocs_Editor_Category = "UploadDocs_Editor_Category";
        public const string UploadDocs_Editor_Category_Input = "UploadDocs_Editor_Category_Input";
        public const string UploadDocs_Editor_Notes = "UploadDocs_Editor_Notes";
        public const string UploadDocs_Editor_Notes_Input = "UploadDocs_Editor_Notes_Input";
        /// <summary>
        /// The four Frame values name Document, Gallery, TakePhoto and ReviewPhotos. ReviewPhotos
        /// also has its own prefix group above.
        /// </summary>
        public const string UploadDocs_Frame_Document = "UploadDocs_Frame_Document";
        public const string UploadDocs_Frame_Gallery = "UploadDocs_Frame_Gallery";
        public const string UploadDocs_Frame_TakePhoto = "UploadDocs_Frame_TakePhoto";
        public const string UploadDocs_Frame_ReviewPhotos = "UploadDocs_Frame_ReviewPhotos";
        public const string UploadDocs_Header = "UploadDocs_Header";
        public const string UploadDocs_Label_HelperText = "UploadDocs_Label_HelperText";
        /// <summary>
        /// Both labels here have four parts. Notes_CharactersRemaining uses the same spelling as
        /// ADARequest, and ReviewPhotos_Count holds a count element under the ReviewPhotos base.
        /// </summary>
        public const string UploadDocs_Label_Notes_CharactersRemaining = "UploadDocs_Label_Notes_CharactersRemaining";
        public const string UploadDocs_Label_ReviewPhotos_Count = "UploadDocs_Label_ReviewPhotos_Count";
        public const string UploadDocs_Picker_Category = "UploadDocs_Picker_Category";
        /// <summary>
        /// UploadSplash's two buttons share the start Continue, so a prefix test on
        /// "UploadSplash_Button_Continue" matches both.
        /// </summary>
        public const string UploadSplash_Button_Continue = "UploadSplash_Button_Continue";
        public const string UploadSplash_Button_ContinueDontShowAgain = "UploadSplash_Button_ContinueDontShowAgain";
        public const string UploadSplash_Label_Title = "UploadSplash_Label_Title";
        /// <summary>
        /// VerifySecurityAnswer shows the question as a Label and takes the answer through an
        /// InputBottomLabel, InputLabel and Input set, listed in that order.
        /// </summary>
        public const string VerifySecurityAnswer_Button_Action = "VerifySecurityAnswer_Button_Action";
        public const string VerifySecurityAnswer_Label_Message = "VerifySecurityAnswer_Label_Message";
        public const string VerifySecurityAnswer_Label_Title = "VerifySecurityAnswer_Label_Title";
        public const string VerifySecurityAnswer_Label_SecurityQuestion = "VerifySecurityAnswer_Label_SecurityQuestion";
        public const string VerifySecurityAnswer_InputBottomLabel_SecurityAnswer = "VerifySecurityAnswer_InputBottomLabel_SecurityAnswer";
        public const string VerifySecurityAnswer_InputLabel_SecurityAnswer = "VerifySecurityAnswer_InputLabel_SecurityAnswer";
        public const string VerifySecurityAnswer_Input_SecurityAnswer = "VerifySecurityAnswer_Input_SecurityAnswer";
        /// <summary>
        /// ViewDocument holds a single Header value.
        /// </summary>
        public const string ViewDocument_Header = "ViewDocument_Header";
        /// <summary>
        /// ViewPayments uses an Image kind for ExpandButton and a NoPaymentsMessage label.
        /// MyPayments_Label_NoPayments is a separate string under another prefix.
        /// </summary>
        public const string ViewPayments_Header = "ViewPayments_Header";
        public const string ViewPayments_Label_ClaimName = "ViewPayments_Label_ClaimName";
        public const string ViewPayments_Label_SubTitle = "ViewPayments_Label_SubTitle";
        public const string ViewPayments_Image_ExpandButton = "ViewPayments_Image_ExpandButton";
        public const string ViewPayments_Label_NoPaymentsMessage = "ViewPayments_Label_NoPaymentsMessage";
        /// <summary>
        /// Welcome_ and WelcomePage are different prefixes. StartsWith("Welcome_") matches only
        /// these five buttons, because the character after Welcome in "WelcomePage1_Image" is P.
        /// StartsWith("Welcome") matches both groups.
        /// </summary>
        public const string Welcome_Button_Login = "Welcome_Button_Login";
        public const string Welcome_Button_Next = "Welcome_Button_Next";
        public const string Welcome_Button_Previous = "Welcome_Button_Previous";
        public const string Welcome_Button_ProceedToLogin = "Welcome_Button_ProceedToLogin";
        public const string Welcome_Button_Register = "Welcome_Button_Register";
        /// <summary>
        /// Each WelcomePage prefix holds its page number, 1 to 6, and its values are two-part with
        /// no kind segment: Image, Description and Title. Pages 3 and 4 also have a
        /// DescriptionExtra value. The page number sits in the first part, so splitting
        /// "WelcomePage3_Title" on underscores gives WelcomePage3 and Title.
        /// </summary>
        public const string WelcomePage1_Image = "WelcomePage1_Image";
        public const string WelcomePage1_Description = "WelcomePage1_Description";
        public const string WelcomePage1_Title = "WelcomePage1_Title";
        public const string WelcomePage2_Image = "WelcomePage2_Image";
        public const string WelcomePage2_Description = "WelcomePage2_Description";
        public const string WelcomePage2_Title = "WelcomePage2_Title";
        public const string WelcomePage3_Image = "WelcomePage3_Image";
        public const string WelcomePage3_Description = "WelcomePage3_Description";
        /// <summary>
        /// DescriptionExtra starts with Description, so StartsWith("WelcomePage3_Description")
        /// matches both the Description and DescriptionExtra values of that page.
        /// </summary>
        public const string WelcomePage3_DescriptionExtra = "WelcomePage3_DescriptionExtra";
        public const string WelcomePage3_Title = "WelcomePage3_Title";
        public const string WelcomePage4_Image = "WelcomePage4_Image";
        public const string WelcomePage4_Description = "WelcomePage4_Description";
        public const string WelcomePage4_DescriptionExtra = "WelcomePage4_DescriptionExtra";
        public const string WelcomePage4_Title = "WelcomePage4_Title";
        public const string WelcomePage5_Image = "WelcomePage5_Image";
        public const string WelcomePage5_Description = "WelcomePage5_Description";
        public const string WelcomePage5_Title = "WelcomePage5_Title";
        /// <summary>
        /// WelcomePage6 is the last numbered page here, with the three base values and no
        /// DescriptionExtra.
        /// </summary>
        public const string WelcomePage6_Image = "WelcomePage6_Image";
        public const string WelcomePage6_Description = "WelcomePage6_Description";
        public const string WelcomePage6_Title = "WelcomePage6_Title";
    }
}
