/*
 * Adds three read-only, unbound aging fields to AR invoices. Two are recomputed on every read from
 * the invoice's own dates against the local clock. The third only carries whatever value is
 * assigned to it.
 */
using System;
using PX.Objects.AR;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

namespace Alvinix.CM
{
    [PXVirtual]
    public sealed class CWCMARInvoiceExt : PXCacheExtension<ARInvoice>
    {

        #region IsActive
        public static bool IsActive() => true;
        #endregion
        #region UsrTALNEMEXPastDue
        [PXInt]
        [PXUIField(Enabled = false, DisplayName = "Past Due")]
        public Int32? UsrTALNEMEXPastDue
        {
            get
            {
                // Whole days since the due date, truncated toward zero by the int cast: a due date
                // 10.7 days ago gives 10, and one 3.2 days ahead gives -3. A missing due date
                // yields 0, not null.
                return Base.DueDate == null ? 0 : (Int32?)(DateTime.Now - Base.DueDate)?.TotalDays;
            }
        }
        public abstract class usrTALNEMEXPastDue : PX.Data.BQL.BqlType<IBqlInt, int>.Field<usrTALNEMEXPastDue> { }
        #endregion
        #region UsrTALNEMEXDaysOld
        [PXInt]
        [PXUIField(Enabled = false, DisplayName = "Days Old")]
        public Int32? UsrTALNEMEXDaysOld
        {
            get
            {
                // Same arithmetic from the document date; a missing document date also gives 0.
                return Base.DocDate == null ? 0 : (Int32?)(DateTime.Now - Base.DocDate)?.TotalDays;

            }
        }
        public abstract class usrTALNEMEXDaysOld : PX.Data.BQL.BqlType<IBqlInt, int>.Field<usrTALNEMEXDaysOld> { }
        #endregion
        #region UsrTALNEMEXAgingBucket
        [PXString]
        [PXUIField(Enabled = false, DisplayName = "Aging Bucket")]
        public string UsrTALNEMEXAgingBucket { get; set; }
        public abstract class usrTALNEMEXAgingBucket : PX.Data.BQL.BqlType<IBqlString, string>.Field<usrTALNEMEXAgingBucket> { }
        #endregion
    }
}
