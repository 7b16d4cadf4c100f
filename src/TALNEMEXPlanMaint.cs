/*
 * Drives the maintenance screen for a collection plan record with up to eight numbered activity
 * steps, exposed through the single CMPlan view over TALNEMEXPlan. The PXGraph base type adds the
 * standard save, cancel and navigation actions for that record. All behaviour hangs off the
 * RowSelected event, which calls three helpers each time a plan row is selected. The first enables
 * or locks each step's nine fields from its ActiveStepN flag. The second shows or hides per-type
 * fields from each step's activity type string, and the third sets whether each step's template
 * must be filled before save. Each helper reads the passed row and sets a different attribute
 * property in the CMPlan cache, so their order does not change the outcome.
 */
using PX.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.CR;
using PX.Objects.GL;

namespace Alvinix.CM
{
    /// <summary>
    /// This screen will allow a user to create and modify Collection Plans for CRM Collections Management
    /// </summary>
    public class TALNEMEXPlanMaint : PXGraph<TALNEMEXPlanMaint, TALNEMEXPlan>
    {
        /// <summary>
        /// This is the data view for the Collection Plans
        /// </summary>
        public PXSelect<TALNEMEXPlan> CMPlan;

        #region Events

        /// <summary>
        /// Runs each time the framework raises RowSelected for a TALNEMEXPlan row. The enabled,
        /// visible and required states are therefore recomputed from the row's current values on
        /// every call rather than stored on the record.
        /// </summary>
        protected virtual void TALNEMEXPlan_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            // e.Row is typed as object; casting a null row gives a null TALNEMEXPlan, which the
            // next line checks.
            var row = (TALNEMEXPlan)e.Row;
            // RowSelected can be raised with no row, for instance when the form holds no record.
            // Returning here leaves all field states as they were and keeps the helpers from
            // dereferencing a null plan, since they read myPlan fields directly.
            if (row == null) return;
            // Enabled state first: each step's nine fields become read-only when its ActiveStepN
            // flag is not true, including the step's own type field.
            SetFieldsEnabledRowSelected(row);
            // Visibility next: for each step, which of the Note, FUPDays, Report, Template and
            // reportType fields appear depends on the step's type string. This runs whether or not
            // the step is active, so an inactive step still shows its type's fields, only locked.
            SetFieldsVisible(row);
            // Last, whether each step's template must be non-null on save. This is the only helper
            // that reads ActiveStep1 to ActiveStep8 through .Value, so it needs every flag to have
            // a value.
            SetActivitiyTemplatesPersistingCheck(row);
        }

        #endregion

        /// <summary>
        /// Depending on the Activity type, if its appropriate display the record fields appropriately
        /// </summary>
        /// <param name="myPlan"></param>
        protected virtual void SetFieldsVisible(TALNEMEXPlan myPlan)
        {
            // Step 1: EMAIL and FAX share one layout that shows Activity1Report, Activity1Template
            // and reportType1 and hides Activity1Note and Activity1FUPDays. Passing null as the
            // row makes SetVisible act on the field for all rows in CMPlan.Cache, the whole
            // column, not just myPlan. The five ifs are separate checks rather than an else chain,
            // but their values are distinct, so at most one runs. A type matching none of them
            // runs no branch and leaves step 1's fields as the previous selection set them.
            if (myPlan.activity1Type == "EMAIL" || myPlan.activity1Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType1>(CMPlan.Cache, null, true);
            }
            // TASK is the inverse of EMAIL/FAX: Activity1Note and Activity1FUPDays show, while the
            // template and both report fields are hidden.
            if (myPlan.activity1Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType1>(CMPlan.Cache, null, false);
            }
            // NOTE shows only Activity1Note; unlike TASK and PHONE it also hides Activity1FUPDays.
            if (myPlan.activity1Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType1>(CMPlan.Cache, null, false);
            }
            // PHONE uses the same layout as TASK, showing Activity1Note and Activity1FUPDays and
            // hiding the template and report fields.
            if (myPlan.activity1Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType1>(CMPlan.Cache, null, false);
            }
            // A step with no type yet shows all four of Note, FUPDays, Report and Template, so any
            // can be filled before a type is chosen. reportType1 stays hidden, because only the
            // EMAIL/FAX branch reveals it.
            if (myPlan.activity1Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType1>(CMPlan.Cache, null, false);
            }

            // Step 2 repeats step 1's rules exactly with the Activity2 fields and reportType2. For
            // example, activity2Type "FAX" shows Activity2Report, Activity2Template and
            // reportType2 and hides Activity2Note and Activity2FUPDays. Any change to one step's
            // rules has to be copied into all eight blocks to keep the steps consistent.
            if (myPlan.activity2Type == "EMAIL" || myPlan.activity2Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType2>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity2Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType2>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity2Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType2>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity2Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType2>(CMPlan.Cache, null, false);
            }
            // Step 2 with no type: as for step 1, Activity2Note, Activity2FUPDays, Activity2Report
            // and Activity2Template show, and reportType2 stays hidden.
            if (myPlan.activity2Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType2>(CMPlan.Cache, null, false);

            }

            // Step 3, same rules. Example: activity3Type "PHONE" makes Activity3Note and
            // Activity3FUPDays visible and hides Activity3Report, Activity3Template and
            // reportType3 for every row in the cache.
            if (myPlan.activity3Type == "EMAIL" || myPlan.activity3Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType3>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity3Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType3>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity3Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType3>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity3Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType3>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity3Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType3>(CMPlan.Cache, null, false);
            }

            // Step 4, same rules with the Activity4 fields and reportType4.
            if (myPlan.activity4Type == "EMAIL" || myPlan.activity4Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType4>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity4Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType4>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity4Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType4>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity4Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType4>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity4Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType4>(CMPlan.Cache, null, false);
            }
            // Step 5, same rules. Because visibility is set for the whole column rather than per
            // row, the layout follows the activity5Type of the row most recently selected.
            if (myPlan.activity5Type == "EMAIL" || myPlan.activity5Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType5>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity5Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType5>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity5Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType5>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity5Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType5>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity5Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType5>(CMPlan.Cache, null, false);
            }
            // Step 6, same rules. The comparisons are ordinal and case-sensitive, so a value such
            // as "Email" matches no branch and keeps the previous layout.
            if (myPlan.activity6Type == "EMAIL" || myPlan.activity6Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType6>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity6Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType6>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity6Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType6>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity6Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType6>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity6Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType6>(CMPlan.Cache, null, false);
            }
            // Step 7, same rules with the Activity7 fields and reportType7.
            if (myPlan.activity7Type == "EMAIL" || myPlan.activity7Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType7>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity7Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType7>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity7Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType7>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity7Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType7>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity7Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType7>(CMPlan.Cache, null, false);
            }
            // Step 8, the last block, same rules. For example, NOTE here hides Activity8FUPDays,
            // Activity8Report, Activity8Template and reportType8 and shows only Activity8Note.
            if (myPlan.activity8Type == "EMAIL" || myPlan.activity8Type == "FAX")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Note>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType8>(CMPlan.Cache, null, true);
            }
            if (myPlan.activity8Type == "TASK")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType8>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity8Type == "NOTE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8FUPDays>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType8>(CMPlan.Cache, null, false);
            }
            if (myPlan.activity8Type == "PHONE")
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Report>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, null, false);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType8>(CMPlan.Cache, null, false);
            }
            // Null type on step 8: every field but reportType8 shows, matching the other seven
            // steps.
            if (myPlan.activity8Type == null)
            {
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Note>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8FUPDays>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Report>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, null, true);
                PXUIFieldAttribute.SetVisible<TALNEMEXPlan.reportType8>(CMPlan.Cache, null, false);
            }

        }

        /// <summary>
        /// Sets up whether a step's fields are editable or not based on whether the step is active
        /// </summary>
        /// <param name="myPlan"></param>
        public void SetFieldsEnabledRowSelected(TALNEMEXPlan myPlan)
        {
            // One flag per step, pA1 for step 1 through pA8 for step 8. Each is assigned in both
            // branches of its if below, so all are definitely assigned before the SetEnabled calls
            // use them.
            bool pA1;
            bool pA2;
            bool pA3;
            bool pA4;
            bool pA5;
            bool pA6;
            bool pA7;
            bool pA8;
            // ActiveStepN is compared with == true, so a null flag counts as inactive just like
            // false. For example, ActiveStep1 null gives pA1 = false and locks all step 1 fields.
            // This differs from SetActivitiyTemplatesPersistingCheck, which reads .Value and needs
            // the flag to be non-null.
            if (myPlan.ActiveStep1 == true)
            {
                pA1 = true;
            }
            else
            {
                pA1 = false;
            }
            // Same mapping for step 2: ActiveStep2 true gives pA2 true, and false or null gives
            // false.
            if (myPlan.ActiveStep2 == true)
            {
                pA2 = true;
            }
            else
            {
                pA2 = false;
            }
            if (myPlan.ActiveStep3 == true)
            {
                pA3 = true;
            }
            else
            {
                pA3 = false;
            }
            if (myPlan.ActiveStep4 == true)
            {
                pA4 = true;
            }
            else
            {
                pA4 = false;
            }
            if (myPlan.ActiveStep5 == true)
            {
                pA5 = true;
            }
            else
            {
                pA5 = false;
            }
            if (myPlan.ActiveStep6 == true)
            {
                pA6 = true;
            }
            else
            {
                pA6 = false;
            }
            if (myPlan.ActiveStep7 == true)
            {
                pA7 = true;
            }
            else
            {
                pA7 = false;
            }
            // Step 8 is the last flag. pA1 to pA8 are now all set and are used only in the
            // SetEnabled calls below.
            if (myPlan.ActiveStep8 == true)
            {
                pA8 = true;
            }
            else
            {
                pA8 = false;
            }

            // The flags are read from myPlan, but the enabled state is written for the record held
            // in CMPlan.Current. Unlike visibility, enabled state is set per row, so other rows in
            // the cache keep their own. Example: ActiveStep1 true enables all nine step 1 fields,
            // including Activity1Type itself, so the type of an inactive step cannot be changed
            // until the step is activated.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1Days>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1Grace>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1DaysMax>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1Type>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1Report>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1Note>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity1FUPDays>(CMPlan.Cache, CMPlan.Current, pA1);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType1>(CMPlan.Cache, CMPlan.Current, pA1);


            // Step 2's nine fields follow pA2; the list mirrors step 1's field for field.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2Days>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2Grace>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2DaysMax>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2Type>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2Report>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2Note>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity2FUPDays>(CMPlan.Cache, CMPlan.Current, pA2);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType2>(CMPlan.Cache, CMPlan.Current, pA2);


            // Step 3's fields follow pA3. Setting ActiveStep3 to false locks Activity3Type and the
            // rest of the step while leaving steps 1, 2 and 4 to 8 untouched.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3Days>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3Grace>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3DaysMax>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3Type>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3Report>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3Note>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity3FUPDays>(CMPlan.Cache, CMPlan.Current, pA3);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType3>(CMPlan.Cache, CMPlan.Current, pA3);

            // Step 4's nine fields follow pA4.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4Days>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4Grace>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4DaysMax>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4Type>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4Report>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4Note>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity4FUPDays>(CMPlan.Cache, CMPlan.Current, pA4);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType4>(CMPlan.Cache, CMPlan.Current, pA4);


            // Step 5's nine fields follow pA5, the same list as the other steps.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5Days>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5Grace>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5DaysMax>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5Type>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5Report>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5Note>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity5FUPDays>(CMPlan.Cache, CMPlan.Current, pA5);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType5>(CMPlan.Cache, CMPlan.Current, pA5);


            // Step 6's nine fields follow pA6.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6Days>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6Grace>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6DaysMax>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6Type>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6Report>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6Note>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity6FUPDays>(CMPlan.Cache, CMPlan.Current, pA6);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType6>(CMPlan.Cache, CMPlan.Current, pA6);


            // Step 7's nine fields follow pA7.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7Days>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7Grace>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7DaysMax>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7Type>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7Report>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7Note>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity7FUPDays>(CMPlan.Cache, CMPlan.Current, pA7);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType7>(CMPlan.Cache, CMPlan.Current, pA7);


            // Step 8's nine fields follow pA8. As with the others, enabling does not change
            // visibility, which SetFieldsVisible handles separately.
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8Days>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8Grace>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8DaysMax>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8Type>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8Report>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8Note>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.Activity8FUPDays>(CMPlan.Cache, CMPlan.Current, pA8);
            PXUIFieldAttribute.SetEnabled<TALNEMEXPlan.reportType8>(CMPlan.Cache, CMPlan.Current, pA8);

        }

        /// <summary>
        /// Sets the persisting check of each activity template depending on the activity type and whether the step is active
        /// </summary>
        /// <param name="myPlan"></param>
        private void SetActivitiyTemplatesPersistingCheck(TALNEMEXPlan myPlan)
        {
            // Called on every RowSelected, so each row's required-template rule tracks its current
            // type and active flag. Each line reads ActiveStepN.Value, which throws
            // InvalidOperationException if that flag is null, so all eight flags must have values
            // whenever a row is selected. The check is set for the myPlan row, so it is kept per
            // row and applied when that row is saved.
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity1Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity1Type, myPlan.ActiveStep1.Value));
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity2Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity2Type, myPlan.ActiveStep2.Value));
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity3Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity3Type, myPlan.ActiveStep3.Value));
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity4Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity4Type, myPlan.ActiveStep4.Value));
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity5Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity5Type, myPlan.ActiveStep5.Value));
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity6Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity6Type, myPlan.ActiveStep6.Value));
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity7Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity7Type, myPlan.ActiveStep7.Value));
            // Step 8 template: for example, ActiveStep8 true and activity8Type "EMAIL" make
            // Activity8Template required on save, while any other type leaves it optional.
            PXDefaultAttribute.SetPersistingCheck<TALNEMEXPlan.Activity8Template>(CMPlan.Cache, myPlan, GetPersistingCheck(myPlan.activity8Type, myPlan.ActiveStep8.Value));
        }

        /// <summary>
        /// Persisting check sets whether the template is required (active email step) or not checked at all
        /// </summary>
        /// <param name="activityType"></param>
        /// <param name="stepIsActive"></param>
        /// <returns></returns>
        private PXPersistingCheck GetPersistingCheck(string activityType, bool stepIsActive)
        {
            // Only an active EMAIL step requires a template. ("EMAIL", true) gives
            // PXPersistingCheck.Null, so saving with that step's template null raises an error on
            // the field. ("FAX", true), ("EMAIL", false) and (null, true) all give
            // PXPersistingCheck.Nothing, meaning no save check. A FAX step therefore shows its
            // template field yet may be saved without one. The comparison is ordinal, so only the
            // exact code EMAIL qualifies.
            return stepIsActive == true && activityType == "EMAIL" ? PXPersistingCheck.Null : PXPersistingCheck.Nothing;
        }

    }


}
