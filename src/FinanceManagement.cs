/*
 * Computes Days Sales Outstanding (DSO) for the whole company and for each active branch, and
 * stores each run as history rows. It also provides a maintenance graph for customer plan
 * execution records that blocks inserts and deletes on one screen. The processing graph's
 * constructor reads the setup periods and registers a delegate. The delegate demotes the previous
 * "latest" history rows and inserts new ones inside a single transaction. GetDSO divides the open
 * invoice and debit memo balance by the amount of such documents released within the period, then
 * multiplies by the period's length in days.
 */
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.GL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace Alvinix.CM
{
    /// <summary>
    /// Maintenance graph over customer plan execution records, with the standard save and cancel
    /// actions bound to that record type.
    /// </summary>
    public class TALNEMEXCustomerPlanExecutionMaint : PXGraph<TALNEMEXCustomerPlanExecutionMaint, TALNEMEXCustomerPlanExecution>
    {
        /// <summary>
        /// Compared with Accessinfo.ScreenID in the RowSelected handler, so the insert and delete
        /// restriction applies only when the graph runs under this screen.
        /// </summary>
        public const string pageID = "CW.CM.20.05";
        public PXSelect<TALNEMEXCustomerPlanExecution> CustomerPlanExecution;

        /// <summary>
        /// Runs whenever a record is selected; nothing changes when no row is current or the graph
        /// is opened from another screen.
        /// </summary>
        protected virtual void _(PX.Data.Events.RowSelected<TALNEMEXCustomerPlanExecution> args)
        {
            if (args.Row != null)
            {
                if (this.Accessinfo.ScreenID == pageID)
                {
                    CustomerPlanExecution.AllowInsert = false;
                    CustomerPlanExecution.AllowDelete = false;
                }
            }
        }
    }

    /// <summary>
    /// Graph used to calculate the Days Sales Outstanding(DSO) metric on a company level and by a branch level
    /// </summary>
    public class TALNEMEXCalculateCompanyDSOProcess : PXGraph<TALNEMEXCalculateCompanyDSOProcess>
    {
        /// <summary>
        /// Holds the three DSO period lengths, in days, that the processing delegate passes to
        /// GetDSO.
        /// </summary>
        public PXSetup<TALNEMEXSetup> Setup;

        /// <summary>
        /// Its rows come from the companies() delegate below, and the selected flag decides which
        /// rows the user sends to processing.
        /// </summary>
        public FbqlSelect<SelectFromBase<TALNEMEXCompanyInquiry, TypeArrayOf<IFbqlJoin>.Empty>, TALNEMEXCompanyInquiry>.ProcessingView Companies;
        /// <summary>
        /// Starts as null, and the delegate stops only when it is false, so null lets processing
        /// continue.
        /// </summary>
        private bool? IsLicensed = null;

        public TALNEMEXCalculateCompanyDSOProcess()
        {
            // Read once here and captured by the delegate, so every run in this graph instance
            // uses these setup values.
            TALNEMEXSetup setup = Setup.Current;

            // The delegate below never reads companyList; each run calculates the company and all
            // active branches once, whichever rows were selected.
            Companies.SetSelected<TALNEMEXCompanyInquiry.selected>();
            Companies.SetProcessDelegate(
                delegate (List<TALNEMEXCompanyInquiry> companyList)
                {
                    // if the user is not licensed, don't do anything and alert the user
                    if (this.IsLicensed == false)
                    {
                        PXProcessing<TALNEMEXCompanyInquiry>.SetError("No valid Collections Management license key was found, please correct.");
                        return;
                    }

                    // Every update and insert below commits together; if any Persist throws,
                    // Complete is not reached and the whole run rolls back.
                    using (PXTransactionScope ts = new PXTransactionScope())
                    {
                        // Get the latest calculation stored
                        PXCache<TALNEMEXCompanyDSOCalculatioHistory> company_DSOCalculationHistoryCache = new PXCache<TALNEMEXCompanyDSOCalculatioHistory>(this);
                        // Only the newest row still flagged as latest is demoted here; ordering by
                        // creation time picks that row.
                        TALNEMEXCompanyDSOCalculatioHistory lastCalculation = SelectFrom<TALNEMEXCompanyDSOCalculatioHistory>.
                            Where<TALNEMEXCompanyDSOCalculatioHistory.isTheLatestCalculation.IsEqual<True>>.
                            OrderBy<TALNEMEXCompanyDSOCalculatioHistory.createdDateTime.Desc>.
                            View.Select(this).FirstOrDefault();

                        // if there was a saved last calculation, update it and now set the current calculation(Company or Branch) is the latest calculation
                        if (lastCalculation != null)
                        {
                            lastCalculation.IsTheLatestCalculation = false;
                            company_DSOCalculationHistoryCache.Update(lastCalculation);
                            // The update is persisted on its own before the insert, so the
                            // Persist(Insert) that follows writes only the new row.
                            company_DSOCalculationHistoryCache.Persist(PXDBOperation.Update);
                        }

                        // Save the new calculation
                        company_DSOCalculationHistoryCache.Insert(new TALNEMEXCompanyDSOCalculatioHistory
                        {
                            Period1DSO = GetDSO(setup.DSOPeriod1),
                            Period2DSO = GetDSO(setup.DSOPeriod2),
                            Period3DSO = GetDSO(setup.DSOPeriod3)
                        });

                        company_DSOCalculationHistoryCache.Persist(PXDBOperation.Insert);

                        // Store the branch based DSO calculation 
                        PXCache<TALNEMEXBranchDSOCalculatioHistory> branch_DSOCalculationHistoryCache = new PXCache<TALNEMEXBranchDSOCalculatioHistory>(this);

                        // The left join pairs each active branch with its current latest history
                        // row, or with an empty history record when the branch has none yet.
                        foreach (PXResult<PX.Objects.GL.Branch, TALNEMEXBranchDSOCalculatioHistory> branchResult in
                            SelectFrom<Branch>.
                            LeftJoin<TALNEMEXBranchDSOCalculatioHistory>.On<Branch.branchID.IsEqual<TALNEMEXBranchDSOCalculatioHistory.branchID>.
                            And<TALNEMEXBranchDSOCalculatioHistory.isTheLatestCalculation.IsEqual<True>>>.
                            Where<Branch.active.IsEqual<True>>.
                            View.Select(this))
                        {
                            PX.Objects.GL.Branch branch = branchResult;
                            // The implicit casts split the joined result into the branch and its
                            // history record; for an unmatched branch, the history fields are
                            // null.
                            TALNEMEXBranchDSOCalculatioHistory dsoLastCalculation = branchResult;

                            // if there was a saved last calculation, update it and now set the current calculation as the latest calculation
                            if (dsoLastCalculation.CalculationHistoryID != null)
                            {
                                // A non-null CalculationHistoryID means a real earlier row was
                                // joined, not the empty side of the left join.
                                dsoLastCalculation.IsTheLatestCalculation = false;
                                branch_DSOCalculationHistoryCache.Update(dsoLastCalculation);
                            }

                            // Save the new calculation
                            branch_DSOCalculationHistoryCache.Insert(new TALNEMEXBranchDSOCalculatioHistory
                            {
                                BranchID = branch.BranchID,
                                Period1DSO = GetDSO(setup.DSOPeriod1, branch.BranchID),
                                Period2DSO = GetDSO(setup.DSOPeriod2, branch.BranchID),
                                Period3DSO = GetDSO(setup.DSOPeriod3, branch.BranchID)
                            });
                        }

                        // persist updated latest calculation and new calculation
                        branch_DSOCalculationHistoryCache.Persist(PXDBOperation.Update);
                        // Updates are persisted first, so the old rows lose the latest flag before
                        // the new rows are written.
                        branch_DSOCalculationHistoryCache.Persist(PXDBOperation.Insert);

                        ts.Complete();
                    }
                });
        }

        /// <summary>
        /// View delegate for Companies that returns at most one row, built from the first Company
        /// record, or an empty list when there is none.
        /// </summary>
        public IEnumerable companies()
        {
            List<TALNEMEXCompanyInquiry> results = new List<TALNEMEXCompanyInquiry>();
            Company defaultCompany = PXSelectBase<Company, PXSelect<Company>.Config>.Select(this);
            // LastOrDefault takes the last row of an unordered select over all history rows, so
            // the date shown depends on query order rather than on the latest flag.
            TALNEMEXCompanyDSOCalculatioHistory lastCalculation = PXSelectBase<TALNEMEXCompanyDSOCalculatioHistory, PXSelect<TALNEMEXCompanyDSOCalculatioHistory>.Config>.Select(this).LastOrDefault();

            if (defaultCompany != null)
            {
                results.Add(new TALNEMEXCompanyInquiry()
                {
                    Selected = false,
                    CompanyCD = defaultCompany.CompanyCD,
                    DSOLastCalculationDate = lastCalculation?.CreatedDateTime
                });
            }

            return results;
        }
 
        /// <summary>
        /// Calculates the Days Sales Outstanding (DSO) given a period
        /// </summary>
        /// <param name="dSOPeriod">Number of days (IN THE PAST AND DO NOT ADD NEGATIVE SIGN) used to calculate DSO</param>
        public decimal? GetDSO(int? dSOPeriod, int? branchID = null)
        {
            // A period missing from setup gives a DSO of zero rather than an error.
            if (dSOPeriod == null)
                return decimal.Zero;

            // Throws if the business date is not set.
            DateTime maxDate = this.Accessinfo.BusinessDate.Value;
            // For example, a business date of June 30 and a 30-day period give a window that
            // starts on May 31.
            DateTime minDate = maxDate.AddDays(-dSOPeriod.Value);

            ARRegister? openAR = _GetGroupedOpenARRegisterBalance(maxDate, minDate, branchID);
            ARRegister? openedOrClosedAR = _GetGroupedOpenOrClosedARRegisterAmount(maxDate, minDate, branchID);

            // Any missing or zero sum yields zero. This avoids dividing by zero, and it also
            // reports zero when nothing is open.
            if (openedOrClosedAR == null || openAR == null || openedOrClosedAR?.OrigDocAmt == decimal.Zero || openedOrClosedAR?.OrigDocAmt == null || openAR?.DocBal == null || openAR?.DocBal == decimal.Zero)
            {
                return decimal.Zero;
            }

            // For example, an open balance of 50,000 against 150,000 released over 90 days gives
            // 0.3333 × 90 = 30 days.
            decimal quotient = (decimal)openAR.DocBal / (decimal)openedOrClosedAR.OrigDocAmt;
            return quotient * dSOPeriod;
        }

        /// <summary>
        /// Get the grouped open AR register Balance of the documents dated up to the given date
        /// </summary>
        /// <param name="maxDate">Latest document date included</param>
        /// <param name="minDate">Start date of the period, not used to limit the results.</param>
        private ARRegister? _GetGroupedOpenARRegisterBalance(DateTime maxDate, DateTime minDate, int? branchID = null)
        {
            // Both branches return one aggregate ARRegister whose DocBal holds the summed balance
            // of open, released invoices and debit memos dated up to maxDate.
            if (branchID.HasValue)
            {
                // Positional @P values bind in order, so branchID comes before maxDate here.
                return SelectFrom<ARRegister>.
                       Where<
                               ARRegister.branchID.IsEqual<@P.AsInt>.And<
                               ARRegister.status.IsEqual<ARDocStatus.open>.And<
                               ARRegister.released.IsEqual<True>.And<
                               ARRegister.docDate.IsLessEqual<@P.AsDateTime>>>>.
                               And<ARRegister.docType.IsEqual<ARDocType.invoice>.
                               Or<ARRegister.docType.IsEqual<ARDocType.debitMemo>>>>.
                       AggregateTo<Sum<ARRegister.docBal>>.View.Select(this, branchID, maxDate);
            }

            // Same query without the branch filter. minDate is accepted but not used in either
            // query.
            return SelectFrom<ARRegister>.
                    Where<
                        ARRegister.status.IsEqual<ARDocStatus.open>.And<
                        ARRegister.released.IsEqual<True>.And<
                        ARRegister.docDate.IsLessEqual<@P.AsDateTime>>>.
                        And<ARRegister.docType.IsEqual<ARDocType.invoice>.
                        Or<ARRegister.docType.IsEqual<ARDocType.debitMemo>>>>.
                    AggregateTo<Sum<ARRegister.docBal>>.View.Select(this, maxDate);
        }

        /// <summary>
        ///  Get the grouped amount of the open or closed AR registers dated within the given period
        /// </summary>
        /// <param name="maxDate">Latest document date included</param>
        /// <param name="minDate">Earliest document date included, this limits the results.</param>
        private ARRegister? _GetGroupedOpenOrClosedARRegisterAmount(DateTime maxDate, DateTime minDate, int? branchID = null)
        {
            // With a branch, the sum is limited to that branch; otherwise it covers every branch.
            if (branchID != null)
            {
                // Sums the original amounts of released invoices and debit memos, open or closed,
                // dated between minDate and maxDate inclusive. The arguments bind in the order
                // branchID, maxDate, then minDate.
                return SelectFrom<ARRegister>.
                    Where<ARRegister.branchID.IsEqual<@P.AsInt>.
                        And<ARRegister.released.IsEqual<True>.
                        And<ARRegister.docDate.IsLessEqual<@P.AsDateTime>.
                        And<ARRegister.docDate.IsGreaterEqual<@P.AsDateTime>.
                        And<ARRegister.docType.IsEqual<ARDocType.invoice>.
                        Or<ARRegister.docType.IsEqual<ARDocType.debitMemo>>>>>>.
                        And<ARRegister.status.IsEqual<ARDocStatus.closed>.
                        Or<ARRegister.status.IsEqual<ARDocStatus.open>>>>.AggregateTo<Sum<ARRegister.origDocAmt>>.View.Select(this, branchID, maxDate, minDate);
            }

            // Company-wide form. maxDate is bound before minDate to match the upper-bound
            // placeholder, which comes first.
            return SelectFrom<ARRegister>.
                Where<ARRegister.released.IsEqual<True>.
                    And<ARRegister.docDate.IsLessEqual<@P.AsDateTime>.
                    And<ARRegister.docDate.IsGreaterEqual<@P.AsDateTime>.
                    And<ARRegister.docType.IsEqual<ARDocType.invoice>.
                    Or<ARRegister.docType.IsEqual<ARDocType.debitMemo>>>>>.
                    And<ARRegister.status.IsEqual<ARDocStatus.closed>.
                    Or<ARRegister.status.IsEqual<ARDocStatus.open>>>>.AggregateTo<Sum<ARRegister.origDocAmt>>.View.Select(this, maxDate, minDate);
        }
    }
}
