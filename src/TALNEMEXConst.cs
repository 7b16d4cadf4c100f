/*
 * Holds the fixed text of the collections module: error messages in TALNEMEXError, and user-facing
 * labels, questions and format patterns in TALNEMEXMessages. Both classes carry PXLocalizable, so
 * their const strings are picked up for translation. Other files reuse them, for instance as the
 * display labels of the plan run status, promise type and run plan action lists. Some entries are
 * format patterns whose {0} and {1} slots are filled in when the message is built.
 */
using PX.Common;

namespace Alvinix.CM
{
	/// <summary>
	/// Marked localizable with no prefix, unlike TALNEMEXMessages below, which passes
	/// "Collections".
	/// </summary>
	[PXLocalizable]
	public static class TALNEMEXError
	{
        public const string PROCESSING_ACTIVITIES = "An error occurred while processing Activities.";
		public const string NO_VALID_LICENSE = "No valid Collections Management license key was found, please correct.";
		public const string INVALID_EMAIL_MSG = "One or more emails are invalid, please review";
		public const string REQUIRE_RUN_FIRST = "You must execute the plan first to access the activity";
		public const string ACTIVITY_SUBJECT_REQUIRED = "Activy Subject is required";
		public const string PLAN_PROCESSING_ERROR = "At least one plan hasn't been processed.";
		/// <summary>
		/// PLAN_ERROR_CALCULATING and PLAN_ERROR_EXECUTING end in a colon and a space so the
		/// specific cause can be appended directly, giving "Error executing plan: " followed by the
		/// detail text.
		/// </summary>
		public const string PLAN_ERROR_CALCULATING = "Error calculating plan: ";
		public const string PLAN_ERROR_EXECUTING = "Error executing plan: ";
		public const string ERROR_ON_DETAIL_LINE = "Error on detail line {0}: {1}";
		public const string INVALID_NOTIFICATION_TEMPLATE = "Notification Template doesn't exist";
		public const string INVALID_CUSTOMER = "Customer doesn't exist";
		public const string INVALID_STEP_ACTION = "Step action is not valid.";
		public const string INVALID_STEP_NUMBER = "Step number is not valid.";
                public const string EMPTY_RUN_AS_USER = "Please provide a value for Run As User field.";
		public const string CUSTOMER_PLAN_RELATION_NOT_FOUND = "Customer Plan relation doesn't exist.";
    }

	/// <summary>
	/// These are constants intended to be used for message definition and look up.
	/// When creating a message with the PXMessages API, reference these constants as the ResourceType,
	/// for example, PXMessages.Localize(TALNEMEXMessages. [resourceName]), or PXMessages.LocalizeAndFormat(TALNEMEXMessages.[resourceName], param1, param2, param3).
	/// </summary>
	[PXLocalizable("Collections")]
    public static class TALNEMEXMessages
    {
        #region Common
        /// <summary>
		/// All messages defined in this class have the prefix Collections, 
		/// so this is a constant that can be used for that purpose.
		/// </summary>
		public const string Prefix = "Collections";
		/// <summary>
		/// Email Activity
		/// </summary>
		public const string CollectionsEmailInfo = "Collections Email";
		/// <summary>
		/// Task Activity
		/// </summary>
		public const string CollectionsTaskInfo = "Collections Task";
		/// <summary>
		/// Event Activity
		/// </summary>
		public const string CollectionsEventInfo = "Collections Event";
		/// <summary>
		/// Activity Note
		/// </summary>
		public const string CollectionsActivityInfo = "Collections Note";
		/// <summary>
		/// Phone Call Activity
		/// </summary>
		public const string CollectionsPhoneInfo = "Collections Phone Call";
		/// <summary>	
		/// Fax Activity
		/// </summary>
		public const string CollectionsFaxInfo = "Collections Fax";

		public const string AddCollections = "Add Collections";
		public const string CompleteActivity = "Complete Activity";
		public const string NewActivity = "New Activity";
		public const string NewEmailActivity = "New Email";
		public const string NewFaxActivity = "New Fax";
		public const string NewTaskActivity = "New Task";
		public const string NewPhoneActivity = "New Phone";
		public const string NewNote = "New Note";
		public const string EditActivity = "Edit Activity";
		public const string EditPromise = "Edit Promise";
		public const string AddPromise = "Add Promise";
		public const string AddPromiseForOne = "Add Promise For One";
		public const string AddPromiseForAll = "Add Promise For All";
                /// <summary>
                /// PromiseTypeInvoice and PromiseTypePmt are the display labels of the PI and PM
                /// codes in TALNEMEXPromiseType, matched by position.
                /// </summary>
                public const string PromiseTypeInvoice = "Pay Invoice";
		public const string PromiseTypePmt = "Make Payment";
		public const string PlanActionEmailInfo = "Email";
		public const string PlanActionNoteInfo = "Note";
		public const string PlanActionTaskInfo = "Task";
		public const string PlanActionPhoneInfo = "Phone Call";
		public const string PlanActionFaxInfo = "Fax";
		/// <summary>
		/// PlanRunActionSelect through PlanRunActionExecute label the SE, CA and EX codes of
		/// TALNEMEXRunPlanAction; the angle-bracketed text is the caption shown for SE.
		/// </summary>
		public const string PlanRunActionSelect = "<SELECT>";
		public const string PlanRunActionCalculate = "Calculate";
		public const string PlanRunActionExecute = "Execute";
		/// <summary>
		/// Labels for the N, C and E codes of TALNEMEXPlanRunStatus, brought into scope there by a
		/// using static directive.
		/// </summary>
		public const string PlanRunStatusNew = "New";
		public const string PlanRunStatusCalculated = "Calculated";
                public const string PlanRunStatusExecuted = "Executed";
                public const string PlanAfterLastRepeat = "Repeat Last Step";
                public const string PlanAfterLastStop = "Stop";
		/// <summary>
		/// These validation texts state the rules they report: each aging bucket must exceed the
		/// one before it, and the plan minimum must be above zero.
		/// </summary>
		public const string AgingBucketValidation = "Aging Buckets must have value greater than prior bucket.";
		public const string PlanMinimumValidation = "Plan Minimum must be greater than zero.";
		public const string ActivityStatusCompleted = "Complete";
		public const string ActivityStatusOpen = "Open";
		public const string ActivityStatusCancelled = "Cancelled";
		public const string CompleteAndFollowUpQuestion = "Would you like to copy OPEN Related Docs to new Activity?";
		public const string SelectSource = "Select Source";
		public const string OpenCollections = "Open Collections";
		public const string OpenRunPlanMaint = "Open Run Plan Maintenence";
		public const string OpenPlanMaint = "Open Plan Maintenence";
		public const string OpenPromiseMaint = "Open Promise Maintenence";
		public const string OpenCustomer = "Open Customer";
		public const string OpenCollector = "Open Collector";
		public const string CalculatePlan = "Calculate Plan";
		public const string ExecutePlan = "Execute Plan";
                public const string OpenActivity = "Open Activity";
		public const string DeleteSelectedLines = "Delete Selected Lines";
		public const string CONFIRM_PRIMARY_COL_CONTACT_CHANGE = "There is already a Primary Collections Contact for the selected Customer. Do you want to make this the Primary Collection Contact?";
		/// <summary>
		/// Success and outcome notices for plan calculation, plan execution and promise checks;
		/// none of them takes a parameter.
		/// </summary>
		public const string PLAN_CALCULATING_SUCCESS = "Plan calculated successfully";
		public const string PLAN_EXECUTING_SUCCESS = "Plan executed successfully";
		public const string PLAN_CALCULATING_WARNING = "Plan calculation didn't generate any results";
		public const string PROMISE_CHECK_SUCCESS = "Promise open";
		public const string PROMISE_CHECK_BROKEN = "Promise broken";
		public const string PROMISE_CHECK_COMPLETE = "Promise fulfilled";
		public const string PROMISE_CHECK_ERROR = "Promise Check had Errors";
		public const string TARGET_REASSING_COLLECTOR_REQUIRED = "You must select a target collector";
		public const string CUSTOMER_ALREADY_ASSIGNED_TO_COLLECTOR = "Customer is already assigend to target collector";
		/// <summary>
		/// Takes the step as {0}, so step 2 gives "Notfication template is missing for step 2".
		/// </summary>
		public const string NOTIFICATION_TEMPLATE_MISSING = "Notfication template is missing for step {0}";
		/// <summary>
		/// Column-style labels built from a day count: 30 gives "&gt; 30 Days", DSO_PERIOD_VALUE
		/// with 45 gives "45 Days", and AGING_PERCENTAGE_VALUE with 60 gives "% over 60 Days".
		/// </summary>
		public const string AGING_BUCKET_VALUE = "> {0} Days";
		public const string DSO_PERIOD_VALUE = "{0} Days";
		public const string AGING_PERCENTAGE_VALUE = "% over {0} Days";

		/// <summary>
		/// Nested inside TALNEMEXMessages, so callers reach these as
		/// TALNEMEXMessages.TALNEMEXCustomizationMessages.SEQUENCE_INSERTED and so on.
		/// </summary>
		public static class TALNEMEXCustomizationMessages
		{
			public const string UP_DATABASE_EVENT = "Update Database Event";
			public const string SEQUENCE_INSERTED = "Default Collections Numbering Sequence Inserted";
			public const string TEMPLATE_INSERTED = "Default Collections notification template Inserted";
		}
                #endregion
        }
}
