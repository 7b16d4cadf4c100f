/*
 * Defines a stored plan record for the Acumatica framework. A plan holds a plan ID key, a minimum
 * amount, a description, a choice for what happens after the last executed step and an owner
 * assignment mode. It also holds eight numbered step slots that each repeat the same columns:
 * days, max days, action, template, report, note, FUP days, grace period, active flag, report type
 * and owner code. The class has no methods, so its behaviour comes from the attributes, which fix
 * each column's size, starting value, required-on-save rule, lookup list and screen caption.
 * Defaults are filled when the framework inserts a row, and the required checks run when the row
 * is saved. The nested abstract classes are the BQL field tokens that queries and attributes use
 * to name each property.
 */
using PX.Data;
using System;
using PX.SM;
using PX.Objects.CA;
using PX.Objects.Common;

namespace Alvinix.CM
{
    /// <summary>
    /// Serializable lets cached rows be serialized. PXCacheName sets the name shown for this record
    /// type. PXPrimaryGraph makes TALNEMEXPlanMaint the graph the framework opens when a user
    /// navigates to a plan. IBqlTable marks the class as a data access class whose DB-bound
    /// properties map to table columns.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXPlan")]
    [PXPrimaryGraph(typeof(TALNEMEXPlanMaint))]
    public class TALNEMEXPlan : IBqlTable
    {
        #region CMPlanID

        protected string _CMPlanID;
        /// <summary>
        /// Plan key of up to 20 Unicode characters. PXDefault supplies no starting value but keeps
        /// its default persisting check, so a plan whose CMPlanID is still null cannot be saved.
        /// The selector searches cMPlanID itself, so its lookup lists the IDs of plans already
        /// stored in this table.
        /// </summary>
        [PXDBString(20, IsUnicode = true, IsKey = true)]
        [PXDefault]
        [PXSelector(typeof(Search<cMPlanID>))]
        [PXUIField(DisplayName = "Plan")]
        public virtual string CMPlanID
        {
            get
            {
                return this._CMPlanID;
            }
            set
            {
                this._CMPlanID = value;
            }
        }
        #endregion
        #region PlanFloor
        /// <summary>
        /// Plan-level minimum held with 5 digits after the decimal point, so 250 shows as
        /// 250.00000. The default is written as the string "0.0" and converted through
        /// TypeCode.Decimal. The default persisting check stays on, so clearing the field to null
        /// blocks the save.
        /// </summary>
        protected decimal? _PlanFloor;
        [PXDBDecimal(5)]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Plan Minimum")]
        public virtual decimal? PlanFloor
        {
            get
            {
                return this._PlanFloor;
            }
            set
            {
                this._PlanFloor = value;
            }
        }
        #endregion
        #region Description
        /// <summary>
        /// Free-text label of up to 50 Unicode characters. PersistingCheck.Nothing turns off the
        /// required check, so a plan may be saved with a blank description.
        /// </summary>
        protected string _Description;
        [PXDBString(50, IsUnicode = true)]
        [PXDefault("", PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Description")]
        public virtual string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }
        #endregion
        #region AfterLast

        /// <summary>
        /// Backing store for afterLast. PXDefault keeps its default persisting check here, so a row
        /// whose value has been cleared to null is rejected on save, even though new rows start
        /// with the stop constant.
        /// </summary>
        protected string _AfterLast;
        /// <summary>
        /// Defaults to the stop constant of TALNEMEXPlanAfterLast. The value is stored as Unicode text
        /// of up to 10 characters.
        /// </summary>
        [TALNEMEXPlanAfterLast]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "After Last Executed Step")]
        [PXDefault(typeof(TALNEMEXPlanAfterLast.stop))]
        public virtual string afterLast
        {
            get
            {
                return this._AfterLast;
            }
            set
            {
                this._AfterLast = value;
            }
        }

         #endregion
        #region OwnAsgnLineLevel
        /// <summary>
        /// When set, each step's ActivityNOwnerAssignCd picks the activity owner; otherwise
        /// OwnerAssignCd applies to every step.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Owner Assignment at Step Level")]
        public virtual bool? OwnAsgnLineLevel { get; set; }
        /// <summary>
        /// Typed BQL token for OwnAsgnLineLevel. It is declared beside its property, unlike most
        /// tokens in this class, which are grouped together after the audit fields.
        /// </summary>
        public abstract class ownAsgnLineLevel : PX.Data.BQL.BqlBool.Field<ownAsgnLineLevel> { }
        #endregion
        #region OwnerAssignCd
        /// <summary>
        /// Plan-wide owner code of up to 10 Unicode characters, starting as the RunAsUser constant
        /// of TALNEMEXOwnerAssignCd. The default persisting check stays on, so a plan cannot be
        /// saved with this cleared, even when owner assignment is set per step.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string OwnerAssignCd { get; set; }
        /// <summary>
        /// Typed BQL token for OwnerAssignCd, used wherever a query or attribute names this column.
        /// </summary>
        public abstract class ownerAssignCd : PX.Data.BQL.BqlString.Field<ownerAssignCd> { }
        #endregion
        #region Activity1

        #region Activity1Days

        /// <summary>
        /// First of eight step blocks, each repeating the same columns with its step number in the
        /// name. An attribute change made to one block has to be copied to the other seven to keep
        /// the steps alike. Days Overdue has no PXDefault, so on a new row it stays null and may be
        /// saved that way.
        /// </summary>
        protected int? _Activity1Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity1Days
        {
            get
            {
                return this._Activity1Days;
            }
            set
            {
                this._Activity1Days = value;
            }
        }
        #endregion
        #region Activity1DaysMax

        /// <summary>
        /// Max Days for step 1, a nullable integer with no default and no required check. This
        /// class sets no relation between it and activity1Days.
        /// </summary>
        protected int? _Activity1DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity1DaysMax
        {
            get
            {
                return this._Activity1DaysMax;
            }
            set
            {
                this._Activity1DaysMax = value;
            }
        }
        #endregion
        #region Activity1Type

        /// <summary>
        /// Unlike the template and FUP-days fields, the action keeps PXDefault's default persisting
        /// check, so clearing it blocks saving, even on a step that is not active.
        /// </summary>
        protected string _Activity1Type;
        /// <summary>
        /// New rows default to the email constant of TALNEMEXPlanActionClass, so every step starts with
        /// that action whether or not it is active.
        /// </summary>
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity1Type
        {
            get
            {
                return this._Activity1Type;
            }
            set
            {
                this._Activity1Type = value;
            }
        }
        #endregion
        #region Activity1Template

        /// <summary>
        /// Step 1 template of up to 255 Unicode characters, picked from the name column of
        /// Notification. PXDefault gives no value and PersistingCheck.Nothing removes the required
        /// check, so it starts null and the plan saves without one, even when the action is left at
        /// its email default.
        /// </summary>
        protected string _Activity1Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity1Template
        {
            get
            {
                return this._Activity1Template;
            }
            set
            {
                this._Activity1Template = value;
            }
        }
        #endregion
        #region Activity1Report

        /// <summary>
        /// Report screen ID for step 1: up to 20 characters, not Unicode, typed through the
        /// CC.CC.CC.CC input mask. The selector lists SiteMap entries whose URL matches urlReports
        /// and whose screen ID matches the PXModule.ar_, so_ or cr_ pattern. The list is sorted by
        /// screen ID, shows the Report ID and Report Name headers, and displays the title beside
        /// the chosen ID. No default is set, so the value stays null until a report is picked.
        /// </summary>
        protected string _Activity1Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXUIField(DisplayName = "Report")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        public virtual string activity1Report
        {
            get
            {
                return this._Activity1Report;
            }
            set
            {
                this._Activity1Report = value;
            }
        }
        #endregion
        #region Activity1Note

        /// <summary>
        /// Step 1 note of up to 1000 Unicode characters. It has no default and no required check,
        /// so it may stay null.
        /// </summary>
        protected string _Activity1Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity1Note
        {
            get
            {
                return this._Activity1Note;
            }
            set
            {
                this._Activity1Note = value;
            }
        }
        #endregion
        #region Activity1FUPDays

        /// <summary>
        /// FUP days for step 1. New rows start at 0, but PersistingCheck.Nothing lets a cleared
        /// value be saved as null, so code that reads it has to handle null as well as 0.
        /// </summary>
        protected int? _Activity1FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity1FUPDays
        {
            get
            {
                return this._Activity1FUPDays;
            }
            set
            {
                this._Activity1FUPDays = value;
            }
        }
        #endregion
        #region Activity1Grace
        /// <summary>
        /// Grace period for step 1, starting at 0. This PXDefault keeps the default persisting
        /// check, unlike FUP days. A user who clears FUP Days can still save the row with null, but
        /// clearing Grace Period makes the save fail with a required-field error.
        /// </summary>
        protected int? _Activity1Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity1Grace
        {
            get
            {
                return this._Activity1Grace;
            }
            set
            {
                this._Activity1Grace = value;
            }
        }
        #endregion
        #region activeStep1

        /// <summary>
        /// Step 1 on/off flag with no separate backing field. It starts false, so a new plan has
        /// every step switched off until a user ticks Active. The step's other defaults, such as
        /// the email action, report type C and the owner code, are filled in regardless.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep1 { get; set; }
        #endregion
        #region reportType1

        /// <summary>
        /// One fixed-length character choosing the step 1 report kind: C is Customer Report, A is
        /// Invoice Report - All Open, and S is Invoice Report - This Step. New rows start at C, and
        /// PersistingCheck.Nothing lets the value be saved empty.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType1 { get; set; }
        #endregion
        #region Activity1OwnerAssignCd
        /// <summary>
        /// Step 1 owner code, starting as the RunAsUser constant of TALNEMEXOwnerAssignCd. Each
        /// step's owner code keeps the default persisting check, so all eight must be non-null for
        /// the plan to save, whether or not a step is active.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity1OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity1OwnerAssignCd, declared beside its property like the plan-level
        /// owner tokens.
        /// </summary>
        public abstract class activity1OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity1OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity2
        #region Activity2Days

        /// <summary>
        /// Step 2 block, laid out like step 1. Days Overdue has no default and no required check,
        /// so it is null until a user enters a value.
        /// </summary>
        protected int? _Activity2Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity2Days
        {
            get
            {
                return this._Activity2Days;
            }
            set
            {
                this._Activity2Days = value;
            }
        }
        #endregion
        #region Activity2DaysMax

        /// <summary>
        /// Step 2 Max Days: nullable, with no default and no rule in this class linking it to
        /// activity2Days.
        /// </summary>
        protected int? _Activity2DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity2DaysMax
        {
            get
            {
                return this._Activity2DaysMax;
            }
            set
            {
                this._Activity2DaysMax = value;
            }
        }
        #endregion
        #region Activity2Type

        /// <summary>
        /// Step 2 action. New rows get the email constant of TALNEMEXPlanActionClass, and the
        /// default persisting check makes the action required on save.
        /// </summary>
        protected string _Activity2Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity2Type
        {
            get
            {
                return this._Activity2Type;
            }
            set
            {
                this._Activity2Type = value;
            }
        }
        #endregion
        #region Activity2Template

        /// <summary>
        /// Step 2 template, a Notification name of up to 255 Unicode characters. It starts null and
        /// the plan may be saved without it.
        /// </summary>
        protected string _Activity2Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity2Template
        {
            get
            {
                return this._Activity2Template;
            }
            set
            {
                this._Activity2Template = value;
            }
        }
        #endregion
        #region Activity2Report

        /// <summary>
        /// Step 2 report screen ID, using the same selector query as step 1: report URLs matching
        /// urlReports, limited to the PXModule.ar_, so_ or cr_ screen ID patterns, ordered by ID,
        /// with the title as description. It has no default, so it is null until a report is
        /// chosen.
        /// </summary>
        protected string _Activity2Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity2Report
        {
            get
            {
                return this._Activity2Report;
            }
            set
            {
                this._Activity2Report = value;
            }
        }
        #endregion
        #region Activity2Note

        /// <summary>
        /// Optional step 2 note of up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity2Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity2Note
        {
            get
            {
                return this._Activity2Note;
            }
            set
            {
                this._Activity2Note = value;
            }
        }
        #endregion
        #region Activity2FUPDays

        /// <summary>
        /// Step 2 FUP days: 0 on new rows, but it can be saved as null because its required check
        /// is off.
        /// </summary>
        protected int? _Activity2FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity2FUPDays
        {
            get
            {
                return this._Activity2FUPDays;
            }
            set
            {
                this._Activity2FUPDays = value;
            }
        }
        #endregion
        #region Activity2Grace
        /// <summary>
        /// Step 2 grace period: 0 on new rows and required on save, so a cleared value stops the
        /// whole plan from saving.
        /// </summary>
        protected int? _Activity2Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity2Grace
        {
            get
            {
                return this._Activity2Grace;
            }
            set
            {
                this._Activity2Grace = value;
            }
        }
        #endregion
        #region activeStep2

        /// <summary>
        /// Step 2 Active flag, false on new rows and not required on save.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep2 { get; set; }
        #endregion
        #region reportType2

        /// <summary>
        /// Step 2 report type: one fixed character from C, A or S, starting at C, and allowed to be
        /// saved empty.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName ="Report Type")]
        public virtual string ReportType2 { get; set; }
        #endregion
        #region Activity2OwnerAssignCd
        /// <summary>
        /// Step 2 owner code, starting as the RunAsUser constant and required on save.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity2OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity2OwnerAssignCd.
        /// </summary>
        public abstract class activity2OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity2OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity3
        #region Activity3Days

        /// <summary>
        /// Step 3 block. Days Overdue is a nullable integer with no default, so a new row leaves it
        /// empty.
        /// </summary>
        protected int? _Activity3Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity3Days
        {
            get
            {
                return this._Activity3Days;
            }
            set
            {
                this._Activity3Days = value;
            }
        }
        #endregion
        #region Activity3DaysMax

        /// <summary>
        /// Step 3 Max Days, nullable and without a default. Any value, including one below
        /// activity3Days, is accepted by this class.
        /// </summary>
        protected int? _Activity3DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity3DaysMax
        {
            get
            {
                return this._Activity3DaysMax;
            }
            set
            {
                this._Activity3DaysMax = value;
            }
        }
        #endregion
        #region Activity3Type

        /// <summary>
        /// Step 3 action, defaulting to the email constant. Its persisting check is on, so a null
        /// action blocks saving.
        /// </summary>
        protected string _Activity3Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity3Type
        {
            get
            {
                return this._Activity3Type;
            }
            set
            {
                this._Activity3Type = value;
            }
        }
        #endregion
        #region Activity3Template

        /// <summary>
        /// Step 3 template chosen from Notification names, up to 255 Unicode characters. It is
        /// optional on save and starts null.
        /// </summary>
        protected string _Activity3Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity3Template
        {
            get
            {
                return this._Activity3Template;
            }
            set
            {
                this._Activity3Template = value;
            }
        }
        #endregion
        #region Activity3Report

        /// <summary>
        /// Step 3 report, restricted by the shared selector to SiteMap report entries under the
        /// PXModule.ar_, so_ and cr_ screen ID patterns. The CC.CC.CC.CC mask shapes the
        /// 20-character ID, and there is no default value.
        /// </summary>
        protected string _Activity3Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity3Report
        {
            get
            {
                return this._Activity3Report;
            }
            set
            {
                this._Activity3Report = value;
            }
        }
        #endregion
        #region Activity3Note

        /// <summary>
        /// Step 3 note, optional, up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity3Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity3Note
        {
            get
            {
                return this._Activity3Note;
            }
            set
            {
                this._Activity3Note = value;
            }
        }
        #endregion
        #region Activity3FUPDays

        /// <summary>
        /// Step 3 FUP days: starts at 0, but a null value still saves.
        /// </summary>
        protected int? _Activity3FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity3FUPDays
        {
            get
            {
                return this._Activity3FUPDays;
            }
            set
            {
                this._Activity3FUPDays = value;
            }
        }
        #endregion
        #region Activity3Grace
        /// <summary>
        /// Step 3 grace period. It starts at 0, and because the persisting check is kept, null is
        /// refused on save.
        /// </summary>
        protected int? _Activity3Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity3Grace
        {
            get
            {
                return this._Activity3Grace;
            }
            set
            {
                this._Activity3Grace = value;
            }
        }
        #endregion
        #region activeStep3

        /// <summary>
        /// Step 3 Active flag, off by default.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep3 { get; set; }
        #endregion
        #region reportType3

        /// <summary>
        /// Step 3 report type: C, A or S in a single fixed character, C by default.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType3 { get; set; }
        #endregion
        #region Activity3OwnerAssignCd
        /// <summary>
        /// Step 3 owner code, starting as the RunAsUser constant. The plan cannot be saved while it
        /// is null.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity3OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity3OwnerAssignCd.
        /// </summary>
        public abstract class activity3OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity3OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity4
        #region Activity4Days

        /// <summary>
        /// Step 4 block. Days Overdue has no default and is not required, so it may be saved as
        /// null.
        /// </summary>
        protected int? _Activity4Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity4Days
        {
            get
            {
                return this._Activity4Days;
            }
            set
            {
                this._Activity4Days = value;
            }
        }
        #endregion
        #region Activity4DaysMax

        /// <summary>
        /// Step 4 Max Days: nullable, no default, and not checked against activity4Days here.
        /// </summary>
        protected int? _Activity4DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity4DaysMax
        {
            get
            {
                return this._Activity4DaysMax;
            }
            set
            {
                this._Activity4DaysMax = value;
            }
        }
        #endregion
        #region Activity4Type

        /// <summary>
        /// Step 4 action: email constant on new rows, required on save.
        /// </summary>
        protected string _Activity4Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity4Type
        {
            get
            {
                return this._Activity4Type;
            }
            set
            {
                this._Activity4Type = value;
            }
        }
        #endregion
        #region Activity4Template

        /// <summary>
        /// Step 4 template from Notification names, up to 255 Unicode characters, optional and null
        /// at first.
        /// </summary>
        protected string _Activity4Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity4Template
        {
            get
            {
                return this._Activity4Template;
            }
            set
            {
                this._Activity4Template = value;
            }
        }
        #endregion
        #region Activity4Report

        /// <summary>
        /// Step 4 report screen ID with the same masked input and SiteMap report selector as the
        /// earlier steps. It stays null until chosen.
        /// </summary>
        protected string _Activity4Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity4Report
        {
            get
            {
                return this._Activity4Report;
            }
            set
            {
                this._Activity4Report = value;
            }
        }
        #endregion
        #region Activity4Note

        /// <summary>
        /// Step 4 note, optional, up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity4Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity4Note
        {
            get
            {
                return this._Activity4Note;
            }
            set
            {
                this._Activity4Note = value;
            }
        }
        #endregion
        #region Activity4FUPDays

        /// <summary>
        /// Step 4 FUP days: 0 at first, and null is allowed on save.
        /// </summary>
        protected int? _Activity4FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity4FUPDays
        {
            get
            {
                return this._Activity4FUPDays;
            }
            set
            {
                this._Activity4FUPDays = value;
            }
        }
        #endregion
        #region Activity4Grace
        /// <summary>
        /// Step 4 grace period: 0 at first, and a non-null value is needed to save.
        /// </summary>
        protected int? _Activity4Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity4Grace
        {
            get
            {
                return this._Activity4Grace;
            }
            set
            {
                this._Activity4Grace = value;
            }
        }
        #endregion
        #region activeStep4

        /// <summary>
        /// Step 4 Active flag, false for new plans.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep4 { get; set; }
        #endregion
        #region reportType4

        /// <summary>
        /// Step 4 report type code, one of C, A or S, starting at C.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType4 { get; set; }
        #endregion
        #region Activity4OwnerAssignCd
        /// <summary>
        /// Step 4 owner code, starting as the RunAsUser constant and required on save.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity4OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity4OwnerAssignCd.
        /// </summary>
        public abstract class activity4OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity4OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity5
        #region Activity5Days

        /// <summary>
        /// Step 5 block, matching the earlier steps. Days Overdue starts null and may stay null.
        /// </summary>
        protected int? _Activity5Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity5Days
        {
            get
            {
                return this._Activity5Days;
            }
            set
            {
                this._Activity5Days = value;
            }
        }
        #endregion
        #region Activity5DaysMax

        /// <summary>
        /// Step 5 Max Days, nullable and without a default. No comparison with activity5Days is
        /// made here.
        /// </summary>
        protected int? _Activity5DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity5DaysMax
        {
            get
            {
                return this._Activity5DaysMax;
            }
            set
            {
                this._Activity5DaysMax = value;
            }
        }
        #endregion
        #region Activity5Type

        /// <summary>
        /// Step 5 action: email constant by default, and a null value blocks the save.
        /// </summary>
        protected string _Activity5Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity5Type
        {
            get
            {
                return this._Activity5Type;
            }
            set
            {
                this._Activity5Type = value;
            }
        }
        #endregion
        #region Activity5Template

        /// <summary>
        /// Step 5 template, a Notification name. It is optional on save and starts null.
        /// </summary>
        protected string _Activity5Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity5Template
        {
            get
            {
                return this._Activity5Template;
            }
            set
            {
                this._Activity5Template = value;
            }
        }
        #endregion
        #region Activity5Report

        /// <summary>
        /// Step 5 report: a masked 20-character screen ID picked from the same filtered, ID-ordered
        /// SiteMap report list, with no default.
        /// </summary>
        protected string _Activity5Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity5Report
        {
            get
            {
                return this._Activity5Report;
            }
            set
            {
                this._Activity5Report = value;
            }
        }
        #endregion
        #region Activity5Note

        /// <summary>
        /// Step 5 note, optional free text of up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity5Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity5Note
        {
            get
            {
                return this._Activity5Note;
            }
            set
            {
                this._Activity5Note = value;
            }
        }
        #endregion
        #region Activity5FUPDays

        /// <summary>
        /// Step 5 FUP days: defaults to 0 and tolerates null on save.
        /// </summary>
        protected int? _Activity5FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity5FUPDays
        {
            get
            {
                return this._Activity5FUPDays;
            }
            set
            {
                this._Activity5FUPDays = value;
            }
        }
        #endregion
        #region Activity5Grace
        /// <summary>
        /// Step 5 grace period: defaults to 0 and must not be null on save.
        /// </summary>
        protected int? _Activity5Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity5Grace
        {
            get
            {
                return this._Activity5Grace;
            }
            set
            {
                this._Activity5Grace = value;
            }
        }
        #endregion
        #region activeStep5

        /// <summary>
        /// Step 5 Active flag, starting false.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep5 { get; set; }
        #endregion
        #region reportType5

        /// <summary>
        /// Step 5 report type, C, A or S, starting at C.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType5 { get; set; }
        #endregion
        #region Activity5OwnerAssignCd
        /// <summary>
        /// Step 5 owner code, starting as the RunAsUser constant. Saving fails if it is null.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity5OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity5OwnerAssignCd.
        /// </summary>
        public abstract class activity5OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity5OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity6
        #region Activity6Days

        /// <summary>
        /// Step 6 block. Days Overdue is nullable with no default value.
        /// </summary>
        protected int? _Activity6Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity6Days
        {
            get
            {
                return this._Activity6Days;
            }
            set
            {
                this._Activity6Days = value;
            }
        }
        #endregion
        #region Activity6DaysMax

        /// <summary>
        /// Step 6 Max Days, nullable with no default. This class sets no relation between it and
        /// activity6Days.
        /// </summary>
        protected int? _Activity6DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity6DaysMax
        {
            get
            {
                return this._Activity6DaysMax;
            }
            set
            {
                this._Activity6DaysMax = value;
            }
        }
        #endregion
        #region Activity6Type

        /// <summary>
        /// Step 6 action: the email constant on insert, with the required check kept.
        /// </summary>
        protected string _Activity6Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity6Type
        {
            get
            {
                return this._Activity6Type;
            }
            set
            {
                this._Activity6Type = value;
            }
        }
        #endregion
        #region Activity6Template

        /// <summary>
        /// Step 6 template from Notification names, up to 255 Unicode characters, with no required
        /// check.
        /// </summary>
        protected string _Activity6Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity6Template
        {
            get
            {
                return this._Activity6Template;
            }
            set
            {
                this._Activity6Template = value;
            }
        }
        #endregion
        #region Activity6Report

        /// <summary>
        /// Step 6 report screen ID, using the same masked input and SiteMap report selector as the
        /// other steps and no default.
        /// </summary>
        protected string _Activity6Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity6Report
        {
            get
            {
                return this._Activity6Report;
            }
            set
            {
                this._Activity6Report = value;
            }
        }
        #endregion
        #region Activity6Note

        /// <summary>
        /// Step 6 note, optional, up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity6Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity6Note
        {
            get
            {
                return this._Activity6Note;
            }
            set
            {
                this._Activity6Note = value;
            }
        }
        #endregion
        #region Activity6FUPDays

        /// <summary>
        /// Step 6 FUP days: 0 when inserted, and null is accepted when saved.
        /// </summary>
        protected int? _Activity6FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity6FUPDays
        {
            get
            {
                return this._Activity6FUPDays;
            }
            set
            {
                this._Activity6FUPDays = value;
            }
        }
        #endregion
        #region Activity6Grace
        /// <summary>
        /// Step 6 grace period: 0 when inserted, and null is rejected when saved.
        /// </summary>
        protected int? _Activity6Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity6Grace
        {
            get
            {
                return this._Activity6Grace;
            }
            set
            {
                this._Activity6Grace = value;
            }
        }
        #endregion
        #region activeStep6

        /// <summary>
        /// Step 6 Active flag, false by default.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep6 { get; set; }
        #endregion
        #region reportType6

        /// <summary>
        /// Step 6 report type, one of C, A or S, defaulting to C.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType6 { get; set; }
        #endregion
        #region Activity6OwnerAssignCd
        /// <summary>
        /// Step 6 owner code, starting as the RunAsUser constant and required on save.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity6OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity6OwnerAssignCd.
        /// </summary>
        public abstract class activity6OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity6OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity7
        #region Activity7Days

        /// <summary>
        /// Step 7 block. Days Overdue has no default, so new rows leave it null.
        /// </summary>
        protected int? _Activity7Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity7Days
        {
            get
            {
                return this._Activity7Days;
            }
            set
            {
                this._Activity7Days = value;
            }
        }
        #endregion
        #region Activity7DaysMax

        /// <summary>
        /// Step 7 Max Days: nullable, no default, and no link to activity7Days in this class.
        /// </summary>
        protected int? _Activity7DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity7DaysMax
        {
            get
            {
                return this._Activity7DaysMax;
            }
            set
            {
                this._Activity7DaysMax = value;
            }
        }
        #endregion
        #region Activity7Type

        /// <summary>
        /// Step 7 action, defaulting to the email constant and required on save.
        /// </summary>
        protected string _Activity7Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity7Type
        {
            get
            {
                return this._Activity7Type;
            }
            set
            {
                this._Activity7Type = value;
            }
        }
        #endregion
        #region Activity7Template

        /// <summary>
        /// Step 7 template, picked from Notification names, optional and null at first.
        /// </summary>
        protected string _Activity7Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity7Template
        {
            get
            {
                return this._Activity7Template;
            }
            set
            {
                this._Activity7Template = value;
            }
        }
        #endregion
        #region Activity7Report

        /// <summary>
        /// Step 7 report screen ID, drawn from the same filtered SiteMap report list as the other
        /// steps, with no default.
        /// </summary>
        protected string _Activity7Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity7Report
        {
            get
            {
                return this._Activity7Report;
            }
            set
            {
                this._Activity7Report = value;
            }
        }
        #endregion
        #region Activity7Note

        /// <summary>
        /// Step 7 note, optional, up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity7Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity7Note
        {
            get
            {
                return this._Activity7Note;
            }
            set
            {
                this._Activity7Note = value;
            }
        }
        #endregion
        #region Activity7FUPDays

        /// <summary>
        /// Step 7 FUP days: 0 at insert, and nullable on save.
        /// </summary>
        protected int? _Activity7FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity7FUPDays
        {
            get
            {
                return this._Activity7FUPDays;
            }
            set
            {
                this._Activity7FUPDays = value;
            }
        }
        #endregion
        #region Activity7Grace
        /// <summary>
        /// Step 7 grace period: 0 at insert, and it must hold a value for the save to succeed.
        /// </summary>
        protected int? _Activity7Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity7Grace
        {
            get
            {
                return this._Activity7Grace;
            }
            set
            {
                this._Activity7Grace = value;
            }
        }
        #endregion
        #region activeStep7

        /// <summary>
        /// Step 7 Active flag, off until a user ticks it.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep7 { get; set; }
        #endregion
        #region reportType7

        /// <summary>
        /// Step 7 report type, C, A or S, starting at C.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType7 { get; set; }
        #endregion
        #region Activity7OwnerAssignCd
        /// <summary>
        /// Step 7 owner code, starting as the RunAsUser constant. A null value blocks the save.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity7OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity7OwnerAssignCd.
        /// </summary>
        public abstract class activity7OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity7OwnerAssignCd> { }
        #endregion
        #endregion
        #region Activity8
        #region Activity8Days

        /// <summary>
        /// Step 8, the last step block. Days Overdue is nullable with no default.
        /// </summary>
        protected int? _Activity8Days;
        [PXDBInt]
        [PXUIField(DisplayName = "Days Overdue")]
        public virtual int? activity8Days
        {
            get
            {
                return this._Activity8Days;
            }
            set
            {
                this._Activity8Days = value;
            }
        }
        #endregion
        #region Activity8DaysMax

        /// <summary>
        /// Step 8 Max Days, nullable with no default. This class does not check it against
        /// activity8Days.
        /// </summary>
        protected int? _Activity8DaysMax;
        [PXDBInt]
        [PXUIField(DisplayName = "Max Days")]
        public virtual int? activity8DaysMax
        {
            get
            {
                return this._Activity8DaysMax;
            }
            set
            {
                this._Activity8DaysMax = value;
            }
        }
        #endregion
        #region Activity8Type

        /// <summary>
        /// Step 8 action: the email constant by default, required on save.
        /// </summary>
        protected string _Activity8Type;
        [TALNEMEXPlanActionClass]
        [PXDBString(10, IsUnicode = true)]
        [PXUIField(DisplayName = "Action")]
        [PXDefault(typeof(TALNEMEXPlanActionClass.email))]
        public virtual string activity8Type
        {
            get
            {
                return this._Activity8Type;
            }
            set
            {
                this._Activity8Type = value;
            }
        }
        #endregion
        #region Activity8Template

        /// <summary>
        /// Step 8 template, a Notification name of up to 255 Unicode characters, optional and null
        /// at first.
        /// </summary>
        protected string _Activity8Template;
        [PXSelector(typeof(Search<Notification.name>))]
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string activity8Template
        {
            get
            {
                return this._Activity8Template;
            }
            set
            {
                this._Activity8Template = value;
            }
        }
        #endregion
        #region Activity8Report

        /// <summary>
        /// Step 8 report screen ID, using the same masked, filtered SiteMap report selector as
        /// steps 1 to 7, with no default.
        /// </summary>
        protected string _Activity8Report;
        [PXDBString(20, InputMask = "CC.CC.CC.CC")]
        [PXSelector(typeof(Search<SiteMap.screenID,
                               Where<SiteMap.url, Like<urlReports>,
                            And<Where<SiteMap.screenID, Like<PXModule.ar_>,
                                Or<SiteMap.screenID, Like<PXModule.so_>,
                            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>,
                   OrderBy<Asc<SiteMap.screenID>>>),
                    typeof(SiteMap.screenID),
                    typeof(SiteMap.title),
                    Headers = new string[] { "Report ID", "Report Name" },
                    DescriptionField = typeof(SiteMap.title))]
        [PXUIField(DisplayName = "Report")]
        public virtual string activity8Report
        {
            get
            {
                return this._Activity8Report;
            }
            set
            {
                this._Activity8Report = value;
            }
        }
        #endregion
        #region Activity8Note

        /// <summary>
        /// Step 8 note, optional, up to 1000 Unicode characters.
        /// </summary>
        protected string _Activity8Note;
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string activity8Note
        {
            get
            {
                return this._Activity8Note;
            }
            set
            {
                this._Activity8Note = value;
            }
        }
        #endregion
        #region Activity8FUPDays

        /// <summary>
        /// Step 8 FUP days: 0 on new rows, and null is still allowed on save.
        /// </summary>
        protected int? _Activity8FUPDays;
        [PXDBInt]
        [PXDefault(0, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? activity8FUPDays
        {
            get
            {
                return this._Activity8FUPDays;
            }
            set
            {
                this._Activity8FUPDays = value;
            }
        }
        #endregion
        #region Activity8Grace
        /// <summary>
        /// Step 8 grace period: 0 on new rows. Because the persisting check is kept, a null value
        /// blocks saving.
        /// </summary>
        protected int? _Activity8Grace;
        [PXDefault(0)]
        [PXDBInt]
        [PXUIField(DisplayName = "Grace Period")]
        public virtual int? activity8Grace
        {
            get
            {
                return this._Activity8Grace;
            }
            set
            {
                this._Activity8Grace = value;
            }
        }
        #endregion
        #region activeStep8

        /// <summary>
        /// Step 8 Active flag, false by default.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? ActiveStep8 { get; set; }
        #endregion
        #region reportType8

        /// <summary>
        /// Step 8 report type, one fixed character from C, A or S, starting at C.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [PXDefault("C",PersistingCheck = PXPersistingCheck.Nothing)]
        [PXStringList(new string[3] {"C", "A", "S"},
                  new string[3] { "Customer Report", "Invoice Report - All Open", "Invoice Report - This Step"})]
        [PXUIField(DisplayName = "Report Type")]
        public virtual string ReportType8 { get; set; }
        #endregion
        #region Activity8OwnerAssignCd
        /// <summary>
        /// Step 8 owner code, starting as the RunAsUser constant and required on save.
        /// </summary>
        [TALNEMEXOwnerAssignCd]
        [PXDBString(10, IsUnicode = true)]
        [PXDefault(TALNEMEXOwnerAssignCd.RunAsUser)]
        [PXUIField(DisplayName = "Owner")]
        public virtual string Activity8OwnerAssignCd { get; set; }
        /// <summary>
        /// BQL token for Activity8OwnerAssignCd.
        /// </summary>
        public abstract class activity8OwnerAssignCd : PX.Data.BQL.BqlString.Field<activity8OwnerAssignCd> { }
        #endregion
        #endregion

        #region RunAs
        /// <summary>
        /// Unbound Guid: PXGuid rather than a DB attribute, so it is never read from or written to
        /// the table and lives only on the cached row. It is hidden and disabled on screen, so a
        /// user cannot set it there.
        /// </summary>
        [PXGuid]
        [PXUIField(DisplayName = "Run As User", Visible = false, Enabled = false)]
        public Guid? RunAsUser { get; set; }
        #endregion

        #region Selected
        /// <summary>
        /// Unbound selection flag. It has no column, and PXUnboundDefault starts it at false on
        /// each row, so a tick is kept only on the cached row and is lost once that row leaves the
        /// cache.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "Selected")]
        public bool? Selected { get; set; }
        #endregion
        #region CreatedByID
        /// <summary>
        /// PXDBCreatedByID, PXDBCreatedByScreenID and PXDBCreatedDateTime are filled by the
        /// framework when the row is first inserted, recording the user, the screen and the time,
        /// so code does not need to set them.
        /// </summary>
        protected Guid? _CreatedByID;
        [PXDBCreatedByID()]
        public virtual Guid? CreatedByID
        {
            get
            {
                return this._CreatedByID;
            }
            set
            {
                this._CreatedByID = value;
            }
        }
        #endregion
        #region CreatedByScreenID
        protected String _CreatedByScreenID;
        [PXDBCreatedByScreenID()]
        public virtual String CreatedByScreenID
        {
            get
            {
                return this._CreatedByScreenID;
            }
            set
            {
                this._CreatedByScreenID = value;
            }
        }
        #endregion
        #region CreatedDateTime
        protected DateTime? _CreatedDateTime;
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedDateTime
        {
            get
            {
                return this._CreatedDateTime;
            }
            set
            {
                this._CreatedDateTime = value;
            }
        }
        #endregion
        #region LastModifiedByID
        /// <summary>
        /// The LastModified columns are refreshed by the framework each time the row is saved, in
        /// the same way as the Created columns.
        /// </summary>
        protected Guid? _LastModifiedByID;
        [PXDBLastModifiedByID()]
        public virtual Guid? LastModifiedByID
        {
            get
            {
                return this._LastModifiedByID;
            }
            set
            {
                this._LastModifiedByID = value;
            }
        }

        #endregion
        #region LastModifiedByScreenID
        protected string _LastModifiedByScreenID;
        [PXDBLastModifiedByScreenID()]
        public virtual string LastModifiedByScreenID
        {
            get
            {
                return this._LastModifiedByScreenID;
            }
            set
            {
                this._LastModifiedByScreenID = value;
            }
        }

        #endregion
        #region LastModifiedDateTime
        protected DateTime? _LastModifiedDateTime;
        [PXDBLastModifiedDateTime()]
        public virtual DateTime? LastModifiedDateTime
        {
            get
            {
                return this._LastModifiedDateTime;
            }
            set
            {
                this._LastModifiedDateTime = value;
            }
        }

        #endregion
        #region Tstamp
        /// <summary>
        /// Row version column. The framework compares it on update, so a save made from a stale
        /// copy of the plan fails instead of overwriting another user's change.
        /// </summary>
        [PXDBTimestamp]
        public virtual byte[] tstamp { get; set; }
        #endregion
        #region NoteID
        /// <summary>
        /// PXNote gives the row a NoteID Guid that links it to its notes and attached files.
        /// </summary>
        [PXNote]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        #endregion
        #region CMPlanID
        /// <summary>
        /// Typed BQL tokens for the plan-level columns. Queries and attributes name a column
        /// through these types, as the CMPlanID selector does with cMPlanID.
        /// </summary>
        public abstract class cMPlanID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<cMPlanID>
        {
        }
        #endregion
        #region PlanFloor
        /// <summary>
        /// Decimal token used to refer to PlanFloor in BQL.
        /// </summary>
        public abstract class planFloor : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<planFloor>
        {
        }
        #endregion
        /// <summary>
        /// String token for Description.
        /// </summary>
        public abstract class description : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<description>
        {
        }
        #region AfterLast
        /// <summary>
        /// String token for the after-last-step column.
        /// </summary>
        public abstract class AfterLast : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<AfterLast>
        {
        }
        #endregion
        /// <summary>
        /// Step 1 tokens begin here, one per stored column of the step. Steps 2 to 8 follow the
        /// same pattern, and the owner-code tokens are declared beside their properties above.
        /// </summary>
        public abstract class Activity1Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity1Days>
        {
        }
        public abstract class Activity1DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity1DaysMax>
        {
        }
        public abstract class Activity1Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity1Type>
        {
        }
        public abstract class Activity1Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity1Template>
        {
        }
        public abstract class Activity1Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity1Report>
        {
        }
        public abstract class Activity1Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity1Note>
        {
        }
        public abstract class Activity1FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity1FUPDays>
        {
        }
        #region DaysGrace
        /// <summary>
        /// Integer token for the step 1 grace period, typed like the other day counts.
        /// </summary>
        public abstract class Activity1Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity1Grace>
        {
        }

        #region Activity1 Bool
        /// <summary>
        /// Bool token for ActiveStep1, letting a query filter plans by whether step 1 is switched
        /// on.
        /// </summary>
        public abstract class activeStep1 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep1>
        {
        }
        #endregion
        #region Activity1 Report
        /// <summary>
        /// String token for ReportType1.
        /// </summary>
        public abstract class reportType1 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType1>
        { }
        #endregion
        #region selectorInt
        /// <summary>
        /// Implements IBqlField and IBqlOperand directly instead of deriving from a typed BqlType
        /// field base, so it carries no declared data type.
        /// </summary>
        public abstract class selectorInt : IBqlField, IBqlOperand
        {
        }
        #endregion
        #endregion
        /// <summary>
        /// Step 2 tokens, mirroring the step 1 set.
        /// </summary>
        public abstract class Activity2Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity2Days>
        {
        }
        public abstract class Activity2DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity2DaysMax>
        {
        }
        public abstract class Activity2Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity2Type>
        {
        }
        public abstract class Activity2Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity2Template>
        {
        }
        public abstract class Activity2Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity2Report>
        {
        }
        public abstract class Activity2Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity2Note>
        {
        }
        public abstract class Activity2FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity2FUPDays>
        {
        }
        public abstract class Activity2Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity2Grace>
        {
        }
        public abstract class activeStep2 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep2>
        {
        }
        public abstract class reportType2 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType2>
        { }
        /// <summary>
        /// Step 3 tokens, with the same types as the other steps.
        /// </summary>
        public abstract class Activity3Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity3Days>
        {
        }
        public abstract class Activity3DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity3DaysMax>
        {
        }
        public abstract class Activity3Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity3Type>
        {
        }
        public abstract class Activity3Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity3Template>
        {
        }
        public abstract class Activity3Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity3Report>
        {
        }
        public abstract class Activity3Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity3Note>
        {
        }
        public abstract class Activity3FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity3FUPDays>
        {
        }
        public abstract class Activity3Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity3Grace>
        {
        }
        public abstract class activeStep3 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep3>
        {
        }
        public abstract class reportType3 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType3>
        { }
        /// <summary>
        /// Step 4 tokens.
        /// </summary>
        public abstract class Activity4Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity4Days>
        {
        }
        public abstract class Activity4DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity4DaysMax>
        {
        }
        public abstract class Activity4Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity4Type>
        {
        }
        public abstract class Activity4Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity4Template>
        {
        }
        public abstract class Activity4Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity4Report>
        {
        }
        public abstract class Activity4Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity4Note>
        {
        }
        public abstract class Activity4FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity4FUPDays>
        {
        }
        public abstract class Activity4Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity4Grace>
        {
        }
        public abstract class activeStep4 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep4>
        {
        }
        public abstract class reportType4 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType4>
        { }
        /// <summary>
        /// Step 5 tokens.
        /// </summary>
        public abstract class Activity5Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity5Days>
        {
        }
        public abstract class Activity5DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity5DaysMax>
        {
        }
        public abstract class Activity5Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity5Type>
        {
        }
        public abstract class Activity5Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity5Template>
        {
        }
        public abstract class Activity5Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity5Report>
        {
        }
        public abstract class Activity5Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity5Note>
        {
        }
        public abstract class Activity5FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity5FUPDays>
        {
        }
        public abstract class Activity5Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity5Grace>
        {
        }
        public abstract class activeStep5 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep5>
        {
        }
        public abstract class reportType5 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType5>
        { }
        /// <summary>
        /// Step 6 tokens.
        /// </summary>
        public abstract class Activity6Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity6Days>
        {
        }
        public abstract class Activity6DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity6DaysMax>
        {
        }
        public abstract class Activity6Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity6Type>
        {
        }
        public abstract class Activity6Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity6Template>
        {
        }
        public abstract class Activity6Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity6Report>
        {
        }
        public abstract class Activity6Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity6Note>
        {
        }
        public abstract class Activity6FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity6FUPDays>
        {
        }
        public abstract class Activity6Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity6Grace>
        {
        }
        public abstract class activeStep6 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep6>
        {
        }
        #region Activity6 Report
        public abstract class reportType6 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType6>
        { }
        #endregion
        /// <summary>
        /// Step 7 tokens.
        /// </summary>
        public abstract class Activity7Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity7Days>
        {
        }
        public abstract class Activity7DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity7DaysMax>
        {
        }
        public abstract class Activity7Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity7Type>
        {
        }
        public abstract class Activity7Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity7Template>
        {
        }
        public abstract class Activity7Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity7Report>
        {
        }
        public abstract class Activity7Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity7Note>
        {
        }
        public abstract class Activity7FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity7FUPDays>
        {
        }
        public abstract class Activity7Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity7Grace>
        {
        }
        public abstract class activeStep7 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep7>
        {
        }
        public abstract class reportType7 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType7>
        { }
        /// <summary>
        /// Step 8 tokens, the last of the step sets.
        /// </summary>
        public abstract class Activity8Days : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity8Days>
        {
        }
        public abstract class Activity8DaysMax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity8DaysMax>
        {
        }
        public abstract class Activity8Type : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity8Type>
        {
        }
        public abstract class Activity8Template : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity8Template>
        {
        }
        public abstract class Activity8Report : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity8Report>
        {
        }
        public abstract class Activity8Note : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<Activity8Note>
        {
        }
        public abstract class Activity8FUPDays : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity8FUPDays>
        {
        }
        public abstract class Activity8Grace : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<Activity8Grace>
        {
        }
        public abstract class activeStep8 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<activeStep8>
        {
        }
        public abstract class reportType8 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<reportType8>
        { }

        #region RunAs
        /// <summary>
        /// Guid token for the unbound RunAsUser field.
        /// </summary>
        public abstract class runAsUser : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlGuid, System.Guid>.Field<runAsUser>
        {
        }
        #endregion
        #region Selected
        /// <summary>
        /// Bool token for the unbound Selected flag.
        /// </summary>
        public abstract class selected : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<selected>
        {
        }
        #endregion
        #region CreatedByID
        /// <summary>
        /// Tokens for the audit columns, typed to match the Guid, string and DateTime values that
        /// the framework writes.
        /// </summary>
        public abstract class createdByID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlGuid, System.Guid>.Field<createdByID>
        {
        }
        #endregion
        #region CreatedByScreenID
        public abstract class createdByScreenID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<createdByScreenID>
        {
        }
        #endregion
        #region CreatedDateTime
        public abstract class createdDateTime : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<createdDateTime>
        {
        }
        #endregion
        #region LastModifiedByID
        public abstract class lastModifiedByID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlGuid, System.Guid>.Field<lastModifiedByID>
        {
        }
        #endregion
        #region LastModifiedByScreenID
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<lastModifiedByScreenID>
        {
        }
        #endregion
        #region LastModifiedDateTime
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<lastModifiedDateTime>
        {
        }
        #endregion
        #region Tstamp
        /// <summary>
        /// Byte-array token for the row version column.
        /// </summary>
        public abstract class Tstamp : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlByteArray, byte[]>.Field<Tstamp>
        {
        }
        #endregion
        #region NoteID
        /// <summary>
        /// Guid token for NoteID.
        /// </summary>
        public abstract class noteID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlGuid, System.Guid>.Field<noteID>
        {
        }
        #endregion

    }
}
