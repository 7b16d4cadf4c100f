/*
 * Adds three read-only fields to AR documents that are not stored in the database, for display
 * only. Two of them are day counts, one since the due date and one since the document date,
 * recalculated from the current clock on every read. The third is a plain aging bucket string kept
 * like any ordinary property.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;

namespace Alvinix.CM
{
    [PXVirtual]
    public sealed class CWCMARRegisterExt : PXCacheExtension<ARRegister>
    {
        /// <summary>
        /// Returning true keeps the extension enabled at all times, with no feature switch.
        /// </summary>
        public static bool IsActive()
        {
            return true;
        }

        #region UsrTALNEMEXPastDue
        [PXInt()]
        [PXUIField(DisplayName = "Past Due", Enabled = false)]
        public int? UsrTALNEMEXPastDue
        {
            get
            {
                // The count is whole days truncated toward zero: a document due 2.9 days ago gives
                // 2, and one due in the future gives a negative count.
                if (Base.DueDate != null)
                    return (int)(DateTime.Now - Base.DueDate)?.TotalDays;

                return null;
            }
        }

        public abstract class usrTALNEMEXPastDue : PX.Data.BQL.BqlInt.Field<usrTALNEMEXPastDue> { }
        #endregion

        #region UsrTALNEMEXDaysOld
        [PXInt()]
        [PXUIField(DisplayName = "Days Old", Enabled = false)]
        public int? UsrTALNEMEXDaysOld
        {
            get
            {
                // Only invoices get an age; credit memos, payments and other types return null, as
                // does a missing document date.
                if (Base.DocDate != null && Base.DocType == ARInvoiceType.Invoice)
                    return (int)(DateTime.Now - Base.DocDate)?.TotalDays;

                return null;
            }
        }

        public abstract class usrTALNEMEXDaysOld : PX.Data.BQL.BqlInt.Field<usrTALNEMEXDaysOld> { }

        #endregion

        #region UsrTALNEMEXAgingBucket
        [PXString()]
        [PXUIField(DisplayName="Aging Bucket", Enabled = false)]
        public string UsrTALNEMEXAgingBucket { get; set; }

        public abstract class usrTALNEMEXAgingBucket : PX.Data.BQL.BqlString.Field<usrTALNEMEXAgingBucket> { }

        #endregion
    }
}
