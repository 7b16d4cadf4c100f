/*
 * Checks open payment promises in a processing screen and records whether each one is fulfilled,
 * still open or broken. When the filter holds a promise ID, only that promise is listed. Otherwise
 * every open promise is listed. For each selected promise the process delegate calls CheckPromise,
 * which compares CalculateAmtReceived with the promised amount and the business date with
 * PayByDate. It then saves the result through a separate promise entry graph. The licence check
 * runs once when the graph is built, and the delegate reuses its result, so without a licence no
 * promise is examined.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using static PX.Data.PXGraph;
using PX.Common;
using AlvinixLicensing;

namespace Alvinix.CM
{
    public class TALNEMEXPromiseChecker : PXGraph<TALNEMEXPromiseChecker>
    {
        public PXSetup<TALNEMEXSetup> SetupRecord;

        public PXFilter<TALNEMEXPromiseCheckFilter> Filter;

        public PXCancel<TALNEMEXPromiseCheckFilter> Cancel;

        /// <summary>
        /// Only promises with the open status are shown. A null promise ID in the filter lets every
        /// open promise through; otherwise only the promise with that ID matches.
        /// </summary>
        [PXFilterable()]
        public PXFilteredProcessing<TALNEMEXPromises, TALNEMEXPromiseCheckFilter, Where2<
            Where<Where2<
                Where<Current<TALNEMEXPromiseCheckFilter.promiseID>, IsNull>, 
                Or<Current<TALNEMEXPromiseCheckFilter.promiseID>, Equal<TALNEMEXPromises.promiseID>
                >>>, 
            And<Where<TALNEMEXPromises.status, Equal<TALNEMEXPromiseStatus.open>>>
            >> Promises;

        public PXAction<TALNEMEXPromises> OpenPromiseMaint;

        public TALNEMEXPromiseChecker()
        {
            // Reading Current here loads the setup record as soon as the graph is created.
            var s = SetupRecord.Current;
            var x = Filter;
            // Computed once per graph and captured by the delegate below, so the licence is not
            // checked again for each run.
            bool isLicensed = CWLicensingMaint.CheckLicense(this, "COLLMGT");
#pragma warning disable 618
            Promises.SetProcessDelegate((promises) =>
            {
                bool error = false;
                // A fresh checker graph evaluates each promise, and a fresh entry graph updates
                // and saves it.
                var graph = PXGraph.CreateInstance<TALNEMEXPromiseChecker>();
                var pmEntryGraph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
                if (!isLicensed)
                {
                    // Without a licence an error is set and the delegate returns before any
                    // promise is examined.
                    PXProcessing<TALNEMEXPromises>.SetError("No valid Collections Management license key was found, please correct.");
                    return;
                }
                string status = "BROKEN";

                foreach (var promise in promises)
                {
                    try
                    {
                        // CheckPromise returns BROKEN, OPEN or COMPLETE. Each case below sets the
                        // flags and the business date of the check, then persists that promise at
                        // once, so rows already handled stay saved if a later one fails.
                        status = graph.CheckPromise(promise);

                        switch (status)
                        {
                            // A broken promise keeps status Open and only gains the Broken flag,
                            // while a fulfilled one is set to Closed.
                            case "BROKEN":
                                PXProcessing<TALNEMEXPromises>.SetInfo(promises.IndexOf(promise), "Promise broken");
                                promise.Broken = true;
                                promise.Status = "Open";
                                promise.LastChecked = pmEntryGraph.Accessinfo.BusinessDate;
                                pmEntryGraph.Promises.Update(promise);
                                pmEntryGraph.Persist();
                                break;
                            case "OPEN":
                                PXProcessing<TALNEMEXPromises>.SetInfo(promises.IndexOf(promise), "Promise open");
                                promise.Broken = false;
                                promise.Status = "Open";
                                promise.LastChecked = pmEntryGraph.Accessinfo.BusinessDate;
                                pmEntryGraph.Promises.Update(promise);
                                pmEntryGraph.Persist();
                                break;
                            case "COMPLETE":
                                PXProcessing<TALNEMEXPromises>.SetInfo(promises.IndexOf(promise), "Promise fulfilled");
                                promise.Broken = false;
                                promise.Status = "Closed";
                                promise.LastChecked = pmEntryGraph.Accessinfo.BusinessDate;
                                pmEntryGraph.Promises.Update(promise);
                                pmEntryGraph.Persist();
                                break;
                            default:
                                //this should never happen but if it does we need to be aware;
                                PXProcessing<TALNEMEXPromises>.SetInfo(promises.IndexOf(promise), "Promise Check had Errors");
                                break;
                        }

                    }
                    catch (Exception e)
                    {
                        // The failure is remembered so that, after every row has been tried, a
                        // single PXException marks the whole run as failed.
                        error = true;
                        PXProcessing<TALNEMEXPromises>.SetError(promises.IndexOf(promise), "Promise Check had Errors" + e.Message);
                        // The failed row is dropped, so the next promise's save does not retry it.
                        pmEntryGraph.Clear();
                    }
                }

                if (error)
                    throw new PXException("Promise Check had Errors");
            });
#pragma warning restore 618
        }

        [PXButton]
        [PXUIField(DisplayName = "Open Promise Maintenence")]
        protected virtual void openPromiseMaint()
        {
            // With no promise selected nothing happens. Otherwise the entry graph is positioned on
            // the same PromiseID and opened in a new window.
            if (Promises.Current == null) return;
            var graph = CreateInstance<TALNEMEXPromiseEntry>();
            graph.Promises.Current = graph.Promises.Search<TALNEMEXPromises.promiseID>(Promises.Current.PromiseID);
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        /// <summary>
        /// Worked cases for a promise of 500: receiving 500 or more gives COMPLETE. Receiving 300
        /// with a business date after PayByDate gives BROKEN. Receiving 300 on or before PayByDate
        /// gives OPEN. When PayAmount is null, or PayByDate is null and the amount falls short,
        /// both comparisons are false and the result is OPEN.
        /// </summary>
        private string CheckPromise(TALNEMEXPromises promise)
        {
            //Status complete = Amt received => promise amt
            //else broken = current date > paybyDate and amt received < promise amt
            //else open;
            string status = "BROKEN";

            decimal? amtReceived = 0;
            amtReceived = CalculateAmtReceived(promise);
            if (amtReceived >= promise.PayAmount)
                status = "COMPLETE";
            else if (this.Accessinfo.BusinessDate > promise.PayByDate && amtReceived < promise.PayAmount)
                status = "BROKEN";
            else
                status = "OPEN";

            return status;
        }

        /// <summary>
        /// Sums payments dated from the promise creation date up to PayByDate inclusive. PM counts
        /// all payments for the customer, and other types count only payments applied to the
        /// promised document.
        /// </summary>
        public decimal CalculateAmtReceived(TALNEMEXPromises promise)
        {
            decimal amtReceived = 0;

            bool isPM = promise.Type == "PM";

            if (isPM)
            {
                // Parameters bind in order: the customer, PayByDate as the upper bound, then the
                // date part of CreatedByDateTime as the lower bound. The Sum aggregate folds all
                // matching payments into one row, so the loop adds their total once.
                foreach (ARRegister docPayment in SelectFrom<ARRegister>
                        .Where<Brackets<ARRegister.status.IsEqual<ARDocStatus.closed>
                                .Or<ARRegister.status.IsEqual<ARDocStatus.open>>>
                            .And<ARRegister.customerID.IsEqual<@P.AsInt>
                            .And<ARRegister.docType.IsEqual<ARDocType.payment>
                            .And<ARRegister.docDate.IsLessEqual<@P.AsDateTime>
                            .And<ARRegister.docDate.IsGreaterEqual<@P.AsDateTime>
                            .And<ARRegister.voided.IsEqual<False>>>>>>>
                        .Aggregate<To<Sum<ARRegister.curyOrigDocAmt>>>
                        .View
                        .Select(this, promise.CustomerID, promise.PayByDate, promise.CreatedByDateTime?.Date))
                {
                    amtReceived += docPayment?.CuryOrigDocAmt ?? 0m;
                }
            }
            else
            {
                // Only open or closed payments that are not voided are counted, as above. Only the
                // amount applied to the promise's DocType and RefNbr is added.
                foreach (ARPayment payment in SelectFrom<ARPayment>
                        .Where<Brackets<ARPayment.status.IsEqual<ARDocStatus.closed>
                                .Or<ARPayment.status.IsEqual<ARDocStatus.open>>>
                            .And<ARPayment.customerID.IsEqual<@P.AsInt>
                            .And<ARPayment.docType.IsEqual<ARDocType.payment>
                            .And<ARPayment.docDate.IsLessEqual<@P.AsDateTime>
                            .And<ARPayment.docDate.IsGreaterEqual<@P.AsDateTime>
                            .And<ARPayment.voided.IsEqual<False>>>>>>>
                        .View
                        .Select(this, promise.CustomerID, promise.PayByDate, promise.CreatedByDateTime?.Date))
                {
                    // For each qualifying payment, this sums the applied amounts of the
                    // adjustments that link the payment to the promised document. For example, a
                    // payment of 1000 that applied 400 to that document adds 400, not 1000.
                    ARAdjust adjust = SelectFrom<ARAdjust>
                        .Where<ARAdjust.adjdDocType.IsEqual<@P.AsString>
                            .And<ARAdjust.adjdRefNbr.IsEqual<@P.AsString>>
                            .And<ARAdjust.adjgRefNbr.IsEqual<@P.AsString>>
                            .And<ARAdjust.adjgDocType.IsEqual<@P.AsString>>>
                        .Aggregate<To<Sum<ARAdjust.curyAdjdAmt>>>
                        .View
                        .Select(this, promise.DocType, promise.RefNbr, payment.RefNbr, payment.DocType);

                    if (adjust != null)
                        amtReceived += adjust?.CuryAdjdAmt ?? 0m;
                }
            }

            return amtReceived;
        }
    }
}
